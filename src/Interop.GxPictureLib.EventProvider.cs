namespace GxPictureLib
{
    using System;

    internal sealed partial class _IGxPictureEvents_EventProvider
    {
        /// <summary>
        /// Dispose runs this too. Every listed sink is unadvised with its cookie and the connection
        /// point is released, as the last remove does, so a later add calls Init again. As a
        /// finalizer it lets no exception escape.
        /// </summary>
        ~_IGxPictureEvents_EventProvider()
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if (this.m_ConnectionPoint != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            _IGxPictureEvents_SinkHelper helper = ((_IGxPictureEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            return;
        }
    }
}
