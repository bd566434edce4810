// Stand-in for the vendor's VCI3 .NET API (namespace Ixxat.Vci3): only the members that
// 001_CAN/src/VCI3 calls. The device list holds one virtual device whose channels share the
// in-process VirtualBus (VirtualBus.cs).
using System;
using System.Collections;

namespace Ixxat.Vci3
{
    public static class VciServer
    {
        private static VciDeviceManager manager;

        public static VciDeviceManager GetDeviceManager()
        {
            lock (typeof(VciServer))
            {
                if (manager == null) manager = new VciDeviceManager();
                return manager;
            }
        }
    }

    public class VciDeviceManager
    {
        private IVciDevice[] devices = new IVciDevice[] { VirtualDevice.getDevice() };

        public IEnumerable GetDeviceList()
        {
            return devices;
        }
    }

    public interface IVciDevice
    {
        /// <summary>One entry per CAN controller; callers use only its length.</summary>
        string[] Equipment { get; }
        string Description { get; }
        object UniqueHardwareId { get; }
        IBalObject OpenBusAccessLayer();
    }

    public interface IBalObject
    {
        /// <summary>Opens an ICanChannel or ICanControl socket on controller portNo.</summary>
        object OpenSocket(byte portNo, Type socketType);
    }
}
