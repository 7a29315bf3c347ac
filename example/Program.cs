/*
 * Lists the devices that DeviceListClass reports, then attaches a handler to each of the picture
 * control's nine events and fires each one through GxPictureStandIn, so every handler prints its
 * arguments. It then removes one handler and disposes the events object, raising an event after
 * each step to show what still reaches a handler. The events object wraps the same control pointer
 * that the Raise calls take, so both refer to one control.
 */
namespace GxPictureLib.Example
{
    using System;
    using System.Runtime.InteropServices;
    using GxPictureLib.StandIn;

    public static class Program
    {
        public static void Main()
        {
            DeviceListClass devices = new DeviceListClass();
            // Reading climbs from zero until the component throws ArgumentException, so index then
            // equals the number of devices read: with two devices, indices 0 and 1 print, index 2
            // throws, and the message reports 2.
            short index = 0;
            try
            {
                while (true)
                {
                    Console.WriteLine("{0}: {1}, {2}, {3}", index, devices.get_DeviceName(index), devices.get_Modality(index), devices.get_FriendlyName(index));
                    index = ((short)(index + 1));
                }
            }
            catch (ArgumentException)
            {
                Console.WriteLine("The component refused index {0}: {0} devices found.", index);
            }

            IntPtr control = GxPictureStandIn.CreatePictureControl();
            _IGxPictureEvents_Event events = GxPictureStandIn.Events(Marshal.GetObjectForIUnknown(control));
            // Kept in a variable so the later removal passes the same delegate that was added.
            _IGxPictureEvents_ErrorDetectedEventHandler errorDetected = (errorCode) => Console.WriteLine("ErrorDetected({0})", errorCode);
            // GxPictureStandIn raises ImageReady without a picture, as the event tests expect, so
            // this prints no picture.
            events.ImageReady += (picture, imageIndex, width, height) => Console.WriteLine("ImageReady({0}, {1}, {2}, {3})", picture == null ? "no picture" : "picture", imageIndex, width, height);
            events.ErrorDetected += errorDetected;
            events.CarouselDetected += (carousel) => Console.WriteLine("CarouselDetected({0})", carousel);
            events.StartNewImageSet += (imageCount) => Console.WriteLine("StartNewImageSet({0})", imageCount);
            events.EndNewImageSet += () => Console.WriteLine("EndNewImageSet()");
            events.ControlStateChange += (state) => Console.WriteLine("ControlStateChange({0})", state);
            events.StartingScan += () => Console.WriteLine("StartingScan()");
            events.EndingScan += () => Console.WriteLine("EndingScan()");
            events.ImageReadyFile += (fileName, fileFormat, imageIndex, size) => Console.WriteLine("ImageReadyFile({0}, {1}, {2}, {3})", fileName, fileFormat, imageIndex, size);

            GxPictureStandIn.RaiseStartingScan(control);
            GxPictureStandIn.RaiseStartNewImageSet(control, 2);
            GxPictureStandIn.RaiseImageReady(control, 0, 640, 480);
            GxPictureStandIn.RaiseImageReadyFile(control, "/tmp/image0.png", "PNG", 0, 307200);
            GxPictureStandIn.RaiseCarouselDetected(control, 3);
            GxPictureStandIn.RaiseControlStateChange(control, 1);
            GxPictureStandIn.RaiseErrorDetected(control, 42);
            GxPictureStandIn.RaiseEndNewImageSet(control);
            GxPictureStandIn.RaiseEndingScan(control);

            events.ErrorDetected -= errorDetected;
            Console.WriteLine("ErrorDetected handler removed; raising ErrorDetected(43):");
            GxPictureStandIn.RaiseErrorDetected(control, 43);

            ((IDisposable)(events)).Dispose();
            // Dispose has unadvised every sink, so no StartingScan line follows this message.
            Console.WriteLine("Events object disposed; raising StartingScan:");
            GxPictureStandIn.RaiseStartingScan(control);
            return;
        }
    }
}
