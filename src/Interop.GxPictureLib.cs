/*
 * Bridges COM connection-point events from the picture component to .NET delegates. The event
 * provider wraps a COM object's IConnectionPointContainer. The first subscription to any of its
 * nine events looks up one connection point; each subscription then creates its own sink helper,
 * advises it to that point and keeps it in a list together with the returned cookie. When the COM
 * object raises an event, it calls the matching method on every advised helper, and each helper
 * forwards the arguments to the one delegate it holds, if it holds one for that event.
 * Unsubscribing unadvises the matching helper; when that helper was the last one, the connection
 * point is released so the next subscription looks it up again.
 */
namespace GxPictureLib
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    /// <summary>
    /// Hidden from the type library and given no class interface, so the COM object reaches it only
    /// through the _IGxPictureEvents interface it implements. The provider's add accessors create
    /// one helper per subscription and set exactly one of its delegate fields. Every other callback
    /// on that helper finds a null delegate and returns without doing anything.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IGxPictureEvents_SinkHelper: _IGxPictureEvents
    {
        /// <summary>
        /// Set by the provider's ImageReady add accessor. It stays null on helpers created for any
        /// other event, so ImageReady callbacks reaching those helpers are dropped.
        /// </summary>
        public _IGxPictureEvents_ImageReadyEventHandler m_ImageReadyDelegate;

        /// <summary>
        /// Set only on helpers created for an ErrorDetected subscription; null on all others.
        /// </summary>
        public _IGxPictureEvents_ErrorDetectedEventHandler m_ErrorDetectedDelegate;

        /// <summary>
        /// Set only on helpers created for a CarouselDetected subscription; null on all others.
        /// </summary>
        public _IGxPictureEvents_CarouselDetectedEventHandler m_CarouselDetectedDelegate;

        /// <summary>
        /// Set only on helpers created for a StartNewImageSet subscription; null on all others.
        /// </summary>
        public _IGxPictureEvents_StartNewImageSetEventHandler m_StartNewImageSetDelegate;

        /// <summary>
        /// Set only on helpers created for an EndNewImageSet subscription; null on all others.
        /// </summary>
        public _IGxPictureEvents_EndNewImageSetEventHandler m_EndNewImageSetDelegate;

        /// <summary>
        /// Set only on helpers created for a ControlStateChange subscription; null on all others.
        /// </summary>
        public _IGxPictureEvents_ControlStateChangeEventHandler m_ControlStateChangeDelegate;

        /// <summary>
        /// Set only on helpers created for a StartingScan subscription; null on all others.
        /// </summary>
        public _IGxPictureEvents_StartingScanEventHandler m_StartingScanDelegate;

        /// <summary>
        /// Set only on helpers created for an EndingScan subscription; null on all others.
        /// </summary>
        public _IGxPictureEvents_EndingScanEventHandler m_EndingScanDelegate;

        /// <summary>
        /// Set only on helpers created for an ImageReadyFile subscription; null on all others.
        /// </summary>
        public _IGxPictureEvents_ImageReadyFileEventHandler m_ImageReadyFileDelegate;

        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this helper. The remove accessors pass it
        /// to Unadvise so that only this helper's connection is cut. It holds 0 until the add
        /// accessor copies the cookie in after Advise returns.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Invoked by the COM object through the events interface. It passes the picture, index,
        /// width and height on unchanged. When this helper was made for another event, the null
        /// check turns the call into a no-op.
        /// </summary>
        public void ImageReady(stdole.IPictureDisp picture, short index, int width, int height)
        {
            if (this.m_ImageReadyDelegate != null)
            {
                this.m_ImageReadyDelegate(picture, index, width, height);
                return;
            }
            return;
        }

        /// <summary>
        /// Forwards the error code as received; the meaning of its values is defined by the COM
        /// object, not here.
        /// </summary>
        public void ErrorDetected(int errorCode)
        {
            if (this.m_ErrorDetectedDelegate != null)
            {
                this.m_ErrorDetectedDelegate(errorCode);
                return;
            }
            return;
        }

        /// <summary>
        /// Forwards the short carousel value unchanged to the CarouselDetected delegate, or does
        /// nothing if this helper carries none.
        /// </summary>
        public void CarouselDetected(short carousel)
        {
            if (this.m_CarouselDetectedDelegate != null)
            {
                this.m_CarouselDetectedDelegate(carousel);
                return;
            }
            return;
        }

        /// <summary>
        /// Forwards the image count unchanged; no range check is made, so zero or negative counts
        /// reach the handler as sent.
        /// </summary>
        public void StartNewImageSet(int imageCount)
        {
            if (this.m_StartNewImageSetDelegate != null)
            {
                this.m_StartNewImageSetDelegate(imageCount);
                return;
            }
            return;
        }

        /// <summary>
        /// Takes no arguments and only invokes the EndNewImageSet delegate when one is set on this
        /// helper.
        /// </summary>
        public void EndNewImageSet()
        {
            if (this.m_EndNewImageSetDelegate != null)
            {
                this.m_EndNewImageSetDelegate();
                return;
            }
            return;
        }

        /// <summary>
        /// Forwards the short state code unchanged; how the values are read is left to the
        /// subscribed handler.
        /// </summary>
        public void ControlStateChange(short state)
        {
            if (this.m_ControlStateChangeDelegate != null)
            {
                this.m_ControlStateChangeDelegate(state);
                return;
            }
            return;
        }

        /// <summary>
        /// Parameterless callback that invokes the StartingScan delegate when this helper carries
        /// one.
        /// </summary>
        public void StartingScan()
        {
            if (this.m_StartingScanDelegate != null)
            {
                this.m_StartingScanDelegate();
                return;
            }
            return;
        }

        /// <summary>
        /// Parameterless callback that invokes the EndingScan delegate when this helper carries
        /// one.
        /// </summary>
        public void EndingScan()
        {
            if (this.m_EndingScanDelegate != null)
            {
                this.m_EndingScanDelegate();
                return;
            }
            return;
        }

        /// <summary>
        /// Receives the file name and format as strings marshaled from COM, plus an index and a
        /// size, and forwards all four unchanged.
        /// </summary>
        public void ImageReadyFile(string fileName, string fileFormat, short index, int size)
        {
            if (this.m_ImageReadyFileDelegate != null)
            {
                this.m_ImageReadyFileDelegate(fileName, fileFormat, index, size);
                return;
            }
            return;
        }

        /// <summary>
        /// Internal, so only code in this assembly creates helpers; the add accessors create one
        /// per subscription. Every delegate starts null and the cookie starts at 0 until the caller
        /// fills them in.
        /// </summary>
        internal _IGxPictureEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ImageReadyDelegate = null;
            this.m_ErrorDetectedDelegate = null;
            this.m_CarouselDetectedDelegate = null;
            this.m_StartNewImageSetDelegate = null;
            this.m_EndNewImageSetDelegate = null;
            this.m_ControlStateChangeDelegate = null;
            this.m_StartingScanDelegate = null;
            this.m_EndingScanDelegate = null;
            this.m_ImageReadyFileDelegate = null;
            return;
        }
    }

    internal sealed partial class _IGxPictureEvents_EventProvider: _IGxPictureEvents_Event, IDisposable
    {
        /// <summary>
        /// COM object passed to the constructor, cast to IConnectionPointContainer; Init asks it
        /// for the events connection point. The provider implements the managed event interface by
        /// turning each += into an Advise and each -= into an Unadvise on that point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds one sink helper per active subscription, in subscription order. It is null before
        /// the first subscription and again after the last one is removed. Like the connection
        /// point, it is read and changed only while the lock on this provider is held.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null until Init finds the connection point, and null again once the last subscription
        /// releases it. The add accessors test it for null to decide whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only from the add accessors, with the lock held and m_ConnectionPoint null. It
        /// asks the container for the connection point of the events interface identified by the
        /// GUID built below, then starts a new, empty helper list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            // The Guid(byte[]) constructor requires exactly 16 bytes and throws for any other
            // length.
            System.Guid eventsGuid = new System.Guid(new byte[]
            {
                178, 
                124, 
                78, 
                206, 
                215, 
                136, 
                136, 
                69, 
                173, 
                96, 
                216, 
                234, 
                130, 
                126, 
                153, 
                228
            });
            // A failure HRESULT from FindConnectionPoint surfaces as an exception. In that case
            // m_ConnectionPoint stays null, the list is not created, and the caller's finally
            // still releases the lock.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
            // The list is created only here and nulled only together with the connection point, so
            // the two are always set or cleared as a pair.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
            return;
        }

        /// <summary>
        /// Each += builds one sink helper carrying this delegate and advises it separately; each -=
        /// removes the first helper whose ImageReady delegate equals the one given.
        /// </summary>
        public event _IGxPictureEvents_ImageReadyEventHandler ImageReady
        {
            add
            {
                _IGxPictureEvents_SinkHelper helper = null;
                int cookie = 0;
                bool lockTaken = false;
                try
                {
                    // Locks on the provider itself, the same lock used by every add and remove of
                    // all nine events, so the lazy Init, the list and the connection point are
                    // never changed by two threads at once. The ref lockTaken overload lets the
                    // finally exit the monitor only if it was actually entered.
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    // Lazy lookup: the first subscription, and the first one after the last
                    // unsubscription, finds the connection point and creates the list.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IGxPictureEvents_SinkHelper();
                    // Advise registers the new helper as a sink and returns its cookie. If Advise
                    // throws, the helper is never added to the list, so no later remove can find
                    // it.
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // The delegate is stored only after Advise returns, so a callback arriving in
                    // between reaches a helper whose delegate is still null and is dropped by its
                    // null check.
                    helper.m_ImageReadyDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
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
            remove
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    // Null when nothing has been subscribed yet or the last subscription was
                    // already removed; removing then does nothing.
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // count is read once, before the loop. Because the loop breaks right after
                        // RemoveAt, the indexes shifted by the removal are never visited.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IGxPictureEvents_SinkHelper helper = ((_IGxPictureEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Delegate.Equals matches the same target and method, so -= with a
                                // freshly created delegate to the same handler still finds its
                                // helper. Only the first match is removed, so a handler added
                                // twice needs two removes. A null value matches nothing.
                                if ((helper.m_ImageReadyDelegate != null)
                                            && helper.m_ImageReadyDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    // count still holds the size before RemoveAt. Example: with
                                    // helpers for ImageReady and ErrorDetected, removing the
                                    // ImageReady handler sees count 2, unadvises its cookie and
                                    // keeps the connection point. Removing the ErrorDetected
                                    // handler afterwards sees count 1 and falls through to the
                                    // release.
                                    if ((count > 1))
                                    {
                                        break;
                                    }
                                    // Releases the runtime callable wrapper's reference to the
                                    // connection point and nulls both fields, so the next add for
                                    // any event runs Init again and builds a new list.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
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

        /// <summary>
        /// Follows the same pattern as ImageReady: each += creates one helper whose only non-null
        /// delegate is m_ErrorDetectedDelegate, and each -= removes the first helper holding an
        /// equal delegate.
        /// </summary>
        public event _IGxPictureEvents_ErrorDetectedEventHandler ErrorDetected
        {
            add
            {
                _IGxPictureEvents_SinkHelper helper = null;
                int cookie = 0;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IGxPictureEvents_SinkHelper();
                    // Each subscription costs its own Advise. Three ErrorDetected handlers mean
                    // three sinks on the connection point, and the COM object calls all three
                    // helpers for each error it raises.
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_ErrorDetectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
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
            remove
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IGxPictureEvents_SinkHelper helper = ((_IGxPictureEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Only helpers created for ErrorDetected can match here; helpers
                                // made for other events have this field null and are skipped.
                                if ((helper.m_ErrorDetectedDelegate != null)
                                            && helper.m_ErrorDetectedDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if ((count > 1))
                                    {
                                        break;
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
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

        /// <summary>
        /// CarouselDetected shares the provider's single connection point and helper list with the
        /// other eight events.
        /// </summary>
        public event _IGxPictureEvents_CarouselDetectedEventHandler CarouselDetected
        {
            add
            {
                _IGxPictureEvents_SinkHelper helper = null;
                int cookie = 0;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IGxPictureEvents_SinkHelper();
                    // The cookie from Advise is the only handle later used to unadvise this
                    // helper, which is why it is stored on the helper before it is added to the
                    // list.
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_CarouselDetectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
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
            remove
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IGxPictureEvents_SinkHelper helper = ((_IGxPictureEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                if ((helper.m_CarouselDetectedDelegate != null)
                                            && helper.m_CarouselDetectedDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if ((count > 1))
                                    {
                                        break;
                                    }
                                    // Reached only when the helper just removed was the sole
                                    // entry, regardless of which event it served; the connection
                                    // point is then released for all nine events at once.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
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

        /// <summary>
        /// StartNewImageSet subscriptions are added and removed the same way; the subscriber gets
        /// the image count unchanged through the helper.
        /// </summary>
        public event _IGxPictureEvents_StartNewImageSetEventHandler StartNewImageSet
        {
            add
            {
                _IGxPictureEvents_SinkHelper helper = null;
                int cookie = 0;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IGxPictureEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // The helper stores the caller's delegate object itself, so the same instance
                    // is later compared by Equals in the remove accessor.
                    helper.m_StartNewImageSetDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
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
            remove
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IGxPictureEvents_SinkHelper helper = ((_IGxPictureEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                if ((helper.m_StartNewImageSetDelegate != null)
                                            && helper.m_StartNewImageSetDelegate.Equals(value))
                                {
                                    // RemoveAt runs before Unadvise. If Unadvise throws, the
                                    // helper is already gone from the list, and the finally still
                                    // releases the lock.
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if ((count > 1))
                                    {
                                        break;
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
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

        /// <summary>
        /// EndNewImageSet subscriptions are added and removed like the other events; the helper
        /// forwards a callback without arguments.
        /// </summary>
        public event _IGxPictureEvents_EndNewImageSetEventHandler EndNewImageSet
        {
            add
            {
                _IGxPictureEvents_SinkHelper helper = null;
                int cookie = 0;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IGxPictureEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_EndNewImageSetDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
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
            remove
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IGxPictureEvents_SinkHelper helper = ((_IGxPictureEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                if ((helper.m_EndNewImageSetDelegate != null)
                                            && helper.m_EndNewImageSetDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // Unadvise uses the cookie saved when this helper was advised;
                                    // the other helpers' cookies and connections are untouched.
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if ((count > 1))
                                    {
                                        break;
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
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

        /// <summary>
        /// ControlStateChange subscriptions are added and removed like the other events; the short
        /// state code is forwarded unchanged.
        /// </summary>
        public event _IGxPictureEvents_ControlStateChangeEventHandler ControlStateChange
        {
            add
            {
                _IGxPictureEvents_SinkHelper helper = null;
                int cookie = 0;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IGxPictureEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_ControlStateChangeDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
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
            remove
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IGxPictureEvents_SinkHelper helper = ((_IGxPictureEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                if ((helper.m_ControlStateChangeDelegate != null)
                                            && helper.m_ControlStateChangeDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    // Example: with three helpers in the list, count is 3, so the
                                    // loop breaks here and the list keeps two helpers while the
                                    // connection point stays held.
                                    if ((count > 1))
                                    {
                                        break;
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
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

        /// <summary>
        /// StartingScan subscriptions are added and removed like the other events; the helper
        /// forwards a callback without arguments.
        /// </summary>
        public event _IGxPictureEvents_StartingScanEventHandler StartingScan
        {
            add
            {
                _IGxPictureEvents_SinkHelper helper = null;
                int cookie = 0;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IGxPictureEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_StartingScanDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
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
            remove
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IGxPictureEvents_SinkHelper helper = ((_IGxPictureEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                if ((helper.m_StartingScanDelegate != null)
                                            && helper.m_StartingScanDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if ((count > 1))
                                    {
                                        break;
                                    }
                                    // Example: with a single StartingScan helper, count is 1. The
                                    // helper is removed and unadvised, then the connection point
                                    // is released and both fields are nulled.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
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

        /// <summary>
        /// EndingScan subscriptions are added and removed like the other events; the helper
        /// forwards a callback without arguments.
        /// </summary>
        public event _IGxPictureEvents_EndingScanEventHandler EndingScan
        {
            add
            {
                _IGxPictureEvents_SinkHelper helper = null;
                int cookie = 0;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IGxPictureEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_EndingScanDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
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
            remove
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IGxPictureEvents_SinkHelper helper = ((_IGxPictureEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                if ((helper.m_EndingScanDelegate != null)
                                            && helper.m_EndingScanDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if ((count > 1))
                                    {
                                        break;
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    // After this, m_aEventSinkHelpers is null, so a further remove
                                    // of any event returns at the null check without touching COM.
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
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

        /// <summary>
        /// ImageReadyFile subscriptions are added and removed like the other events; the file name,
        /// format, index and size are forwarded unchanged.
        /// </summary>
        public event _IGxPictureEvents_ImageReadyFileEventHandler ImageReadyFile
        {
            add
            {
                _IGxPictureEvents_SinkHelper helper = null;
                int cookie = 0;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IGxPictureEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // As with every event, the delegate is set on a helper that is already advised
                    // and only then added to the list.
                    helper.m_ImageReadyFileDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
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
            remove
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IGxPictureEvents_SinkHelper helper = ((_IGxPictureEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                if ((helper.m_ImageReadyFileDelegate != null)
                                            && helper.m_ImageReadyFileDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if ((count > 1))
                                    {
                                        break;
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    // Nulling the list ends this removal pass; a later add
                                    // rebuilds both the list and the connection point through
                                    // Init.
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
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

        /// <summary>
        /// Casting the object to IConnectionPointContainer fails with InvalidCastException if it
        /// does not support that interface. No connection point is looked up until the first
        /// subscription.
        /// </summary>
        public _IGxPictureEvents_EventProvider(object connectionPointContainer)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(connectionPointContainer));
            return;
        }

        /// <summary>
        /// Invokes Finalize on this instance through reflection, then suppresses finalization so
        /// the garbage collector does not run the finalizer again later.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
            return;
        }
    }

    /// <summary>
    /// Managed declaration of a creatable COM class. ComImport with this CLSID makes new
    /// DeviceListClass() create the COM object, and interop routes the extern members below to it,
    /// so they have no managed bodies.
    /// </summary>
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("260266B0-8A45-4151-ACDD-F5DF9FF0573E")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class DeviceListClass: _IGxDeviceList, DeviceList
    {
        /// <summary>
        /// Dispatch member 3. It takes a short index and returns a BSTR marshaled to a .NET string;
        /// the valid index range is set by the COM object, not here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_DeviceName([In()] short Index);

        /// <summary>
        /// Dispatch member 4, indexed the same way as get_DeviceName and also returning a BSTR
        /// marshaled to a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Modality([In()] short Index);

        /// <summary>
        /// Dispatch member 5, indexed the same way as the two members above and also returning a
        /// BSTR marshaled to a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_FriendlyName([In()] short Index);
    }

    /// <summary>
    /// Acquisition source codes with explicit values 0 to 20, where 0 is the unknown member.
    /// Because every value is given explicitly, reordering the members does not change any code.
    /// </summary>
    public enum GxAcqusitionSource
    {

        GXIMAGE_ACQUSITION_UNKNOWN = 0,

        GXIMAGE_ACQUSITION_DENOPTIX = 1,

        GXIMAGE_ACQUSITION_VISUALIX = 2,

        GXIMAGE_ACQUSITION_FWT = 3,

        GXIMAGE_ACQUSITION_DDE = 4,

        GXIMAGE_ACQUSITION_DPI = 5,

        GXIMAGE_ACQUSITION_DUMMY = 6,

        GXIMAGE_ACQUSITION_EHD = 7,

        GXIMAGE_ACQUSITION_DIGEXAM = 8,

        GXIMAGE_ACQUSITION_QUADSCANNER = 9,

        GXIMAGE_ACQUSITION_GXS700 = 10,

        GXIMAGE_ACQUSITION_GXPS500 = 11,

        GXIMAGE_ACQUSITION_GXDP300 = 12,

        GXIMAGE_ACQUSITION_GXDP700 = 13,

        GXIMAGE_ACQUSITION_KAVOSE = 14,

        GXIMAGE_ACQUSITION_INSTRUOPTIME = 15,

        /// <summary>
        /// From 16 upward the names use a different prefix spelling than members 1 to 15, so each
        /// name must be written exactly as declared.
        /// </summary>
        GXIMAGE_ACQUISITION_DIGORA_OPTIME = 16,

        GXIMAGE_ACQUISITION_OP30 = 17,

        GXIMAGE_ACQUISITION_KAVOSEONE = 18,

        GXIMAGE_ACQUISITION_INSTRU_ORIGO = 19,

        GXIMAGE_ACQUISITION_OP300 = 20,
    }
}
