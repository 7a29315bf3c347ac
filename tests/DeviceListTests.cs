/*
 * Checks that the device list reads each entry by index, through both the class and the coclass
 * interface, and throws for an index past the end.
 */
namespace GxPictureLib.Tests
{
    using System;
    using System.IO;
    using Xunit;

    public class DeviceListTests
    {
        [Fact]
        public void ListsTheDevicesByIndexAndThrowsForAnIndexPastTheEnd()
        {
            string path = Path.GetTempFileName();
            // Each line gives name, modality and friendly name separated by semicolons, in getter
            // order.
            File.WriteAllText(path, "Sensor-A;IO;Sensor A\nScanner-B;PX;Scanner B\n");
            // Set before either list is created, pointing the component at the temporary file.
            Environment.SetEnvironmentVariable("GXPICTURE_DEVICES", path);

            DeviceListClass byClass = new DeviceListClass();
            DeviceList byCoClass = new DeviceList();

            Assert.Equal(new[] { "Sensor-A", "IO", "Sensor A" }, new[] { byClass.get_DeviceName(0), byClass.get_Modality(0), byClass.get_FriendlyName(0) });
            Assert.Equal(new[] { "Scanner-B", "PX", "Scanner B" }, new[] { byClass.get_DeviceName(1), byClass.get_Modality(1), byClass.get_FriendlyName(1) });
            Assert.Equal(new[] { "Scanner-B", "PX", "Scanner B" }, new[] { byCoClass.get_DeviceName(1), byCoClass.get_Modality(1), byCoClass.get_FriendlyName(1) });
            // Two entries make 2 the first index past the end.
            Assert.Throws<ArgumentException>(() => byClass.get_DeviceName(2));
            Assert.Throws<ArgumentException>(() => byCoClass.get_FriendlyName(2));
        }
    }
}
