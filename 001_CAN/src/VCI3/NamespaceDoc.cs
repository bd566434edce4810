/*
 * Declares an empty internal class in CAN.VCI3 with no members.
 */
namespace CAN.VCI3
{
    internal class NamespaceDoc
    {
    }
}
