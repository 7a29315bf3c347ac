/*
 * Declares the COM interop types for a picture control and a device list. The control's connection
 * point invokes _IGxPictureEvents by dispatch ID on each advised sink. The provider type named on
 * _IGxPictureEvents_Event turns adding and removing the .NET events into advising and unadvising
 * sinks on that connection point. Each event uses the delegate whose parameters copy the matching
 * interface method. The device list is read through _IGxDeviceList, and the DeviceList interface
 * lets callers create it with new.
 */
namespace GxPictureLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The picture control's event interface, called by its connection point on every advised sink.
    /// </summary>
    [ComImport()]
    [Guid("CE4E7CB2-88D7-4588-AD60-D8EA827E99E4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IGxPictureEvents
    {
        /// <summary>
        /// Calls arrive by dispatch ID, not by name or declaration order, so each ID here must stay
        /// the one the control fires for that event: ImageReady is 1, and so on up to
        /// ImageReadyFile at 9.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void ImageReady([In()] [MarshalAs(UnmanagedType.Interface)] stdole.IPictureDisp picture, [In()] short index, [In()] int width, [In()] int height);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void ErrorDetected([In()] int errorCode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void CarouselDetected([In()] short carousel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void StartNewImageSet([In()] int imageCount);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void EndNewImageSet();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void ControlStateChange([In()] short state);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void StartingScan();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void EndingScan();

        /// <summary>
        /// Both strings come in as BSTRs and reach the handler as .NET strings, as the test
        /// expecting the path and PNG shows.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void ImageReadyFile([In()] [MarshalAs(UnmanagedType.BStr)] string fileName, [In()] [MarshalAs(UnmanagedType.BStr)] string fileFormat, [In()] short index, [In()] int size);
    }

    /// <summary>
    /// Each delegate copies the parameter list of the same-named method in _IGxPictureEvents;
    /// ComVisible(false) on the delegates and on the event interface keeps them out of what COM
    /// sees.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IGxPictureEvents_ImageReadyEventHandler(stdole.IPictureDisp picture, short index, int width, int height);

    [ComVisible(false)]
    public delegate void _IGxPictureEvents_ErrorDetectedEventHandler(int errorCode);

    [ComVisible(false)]
    public delegate void _IGxPictureEvents_CarouselDetectedEventHandler(short carousel);

    [ComVisible(false)]
    public delegate void _IGxPictureEvents_StartNewImageSetEventHandler(int imageCount);

    [ComVisible(false)]
    public delegate void _IGxPictureEvents_EndNewImageSetEventHandler();

    [ComVisible(false)]
    public delegate void _IGxPictureEvents_ControlStateChangeEventHandler(short state);

    [ComVisible(false)]
    public delegate void _IGxPictureEvents_StartingScanEventHandler();

    [ComVisible(false)]
    public delegate void _IGxPictureEvents_EndingScanEventHandler();

    [ComVisible(false)]
    public delegate void _IGxPictureEvents_ImageReadyFileEventHandler(string fileName, string fileFormat, short index, int size);

    /// <summary>
    /// The .NET events of the picture control. The runtime finds their provider through the
    /// ComEventInterface attribute.
    /// </summary>
    [ComEventInterface(typeof(_IGxPictureEvents), typeof(_IGxPictureEvents_EventProvider))]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IGxPictureEvents_Event
    {
        /// <summary>
        /// Per the provider's finalizer, removing the last handler releases the connection point
        /// and a later add connects again; the event provider tests check both.
        /// </summary>
        event _IGxPictureEvents_ImageReadyEventHandler ImageReady;

        event _IGxPictureEvents_ErrorDetectedEventHandler ErrorDetected;

        event _IGxPictureEvents_CarouselDetectedEventHandler CarouselDetected;

        event _IGxPictureEvents_StartNewImageSetEventHandler StartNewImageSet;

        event _IGxPictureEvents_EndNewImageSetEventHandler EndNewImageSet;

        event _IGxPictureEvents_ControlStateChangeEventHandler ControlStateChange;

        event _IGxPictureEvents_StartingScanEventHandler StartingScan;

        event _IGxPictureEvents_EndingScanEventHandler EndingScan;

        event _IGxPictureEvents_ImageReadyFileEventHandler ImageReadyFile;
    }

    /// <summary>
    /// The device list's dual interface. Its methods take the vtable slots after IDispatch's, in
    /// this order.
    /// </summary>
    [ComImport()]
    [Guid("C9A5DFF4-09BE-49C0-97E1-39A8F339AAF9")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface _IGxDeviceList
    {
        /// <summary>
        /// Index is a 16-bit short counted from zero, and the device list test expects
        /// ArgumentException once it passes the last device; this getter returns the first field of
        /// that device's entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_DeviceName([In()] short Index);

        /// <summary>
        /// Returns the second field of the entry, IO for the first device in the test file.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Modality([In()] short Index);

        /// <summary>
        /// Returns the third field, which may contain spaces, as in Sensor A.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_FriendlyName([In()] short Index);
    }

    /// <summary>
    /// The coclass interface: `new DeviceList()` creates a DeviceListClass.
    /// </summary>
    [ComImport()]
    [Guid("C9A5DFF4-09BE-49C0-97E1-39A8F339AAF9")]
    [CoClass(typeof(DeviceListClass))]
    public interface DeviceList: _IGxDeviceList
    {
    }
}
