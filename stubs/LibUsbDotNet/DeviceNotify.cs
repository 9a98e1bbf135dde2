// Stand-in for the LibUsbDotNet USB library (device arrival notices), with only the members
// Quavelio calls (ViewModel_DetailInputView). It is a device stand-in: no USB device is watched
// here, so no device ever arrives and the notifier raises nothing.
using System;

namespace LibUsbDotNet.DeviceNotify
{
    /// <summary>
    /// Opens the USB arrival listener.
    /// </summary>
    public static class DeviceNotifier
    {
        public static IDeviceNotifier OpenDeviceNotifier()
        {
            return new StandInDeviceNotifier();
        }
    }

    /// <summary>
    /// USB arrival listener; OnDeviceNotify is raised only while Enabled.
    /// </summary>
    public interface IDeviceNotifier
    {
        bool Enabled { get; set; }

        event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
    }

    public enum DeviceEventType
    {
        DeviceArrival,
        DeviceRemoveComplete
    }

    /// <summary>
    /// The USB device of a notice: vendor and product ids and serial number.
    /// </summary>
    public class UsbDeviceInfo
    {
        public int IdVendor { get; set; }
        public int IdProduct { get; set; }
        public string SerialNumber { get; set; }
    }

    public class DeviceNotifyEventArgs : EventArgs
    {
        public DeviceNotifyEventArgs(DeviceEventType eventType, UsbDeviceInfo device)
        {
            EventType = eventType;
            Device = device;
        }

        public DeviceEventType EventType { get; }
        public UsbDeviceInfo Device { get; }
    }

    /// <summary>
    /// No device arrives on this stand-in, so OnDeviceNotify is never raised.
    /// </summary>
    internal class StandInDeviceNotifier : IDeviceNotifier
    {
        public bool Enabled { get; set; } = true;

#pragma warning disable CS0067 // never raised: no device arrives here
        public event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
#pragma warning restore CS0067
    }
}
