// Stand-in side, in C#, of the picture control that stubs/libole32.dll.so plays: the imports of its
// exports, and the events object that the .NET runtime on Windows makes for a COM object and Mono
// does not. Linked into the example and the tests; not part of the library.
namespace GxPictureLib.StandIn
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    public static class GxPictureStandIn
    {
        /// <summary>
        /// Makes a picture control and returns its IUnknown, with one reference for the caller.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern IntPtr CreatePictureControl();

        /// <summary>
        /// Makes the events object of a COM object as the runtime does: from the provider that
        /// the ComEventInterface attribute of _IGxPictureEvents_Event names.
        /// </summary>
        public static _IGxPictureEvents_Event Events(object control)
        {
            ComEventInterfaceAttribute attribute = ((ComEventInterfaceAttribute)(Attribute.GetCustomAttribute(typeof(_IGxPictureEvents_Event), typeof(ComEventInterfaceAttribute))));
            return ((_IGxPictureEvents_Event)(Activator.CreateInstance(attribute.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { control }, null)));
        }

        [DllImport("ole32.dll")]
        public static extern void RaiseImageReady(IntPtr control, short index, int width, int height);

        [DllImport("ole32.dll")]
        public static extern void RaiseErrorDetected(IntPtr control, int errorCode);

        [DllImport("ole32.dll")]
        public static extern void RaiseCarouselDetected(IntPtr control, short carousel);

        [DllImport("ole32.dll")]
        public static extern void RaiseStartNewImageSet(IntPtr control, int imageCount);

        [DllImport("ole32.dll")]
        public static extern void RaiseEndNewImageSet(IntPtr control);

        [DllImport("ole32.dll")]
        public static extern void RaiseControlStateChange(IntPtr control, short state);

        [DllImport("ole32.dll")]
        public static extern void RaiseStartingScan(IntPtr control);

        [DllImport("ole32.dll")]
        public static extern void RaiseEndingScan(IntPtr control);

        /// <summary>
        /// The strings go as UTF-8, from which the stand-in makes the BSTRs of the call.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern void RaiseImageReadyFile(IntPtr control, [MarshalAs(UnmanagedType.LPUTF8Str)] string fileName, [MarshalAs(UnmanagedType.LPUTF8Str)] string fileFormat, short index, int size);
    }
}
