// Stand-in for a CANopen device on the virtual bus of the VCI3 stand-in (placeholder, filled in next).
namespace Ixxat.Vci3
{
    internal class SimulatedNode
    {
        public static void attachTo(VirtualBus bus)
        {
        }
    }
}
