/*
 * Declares an empty internal class inside a region named Documentation.
 */
namespace CAN.CANOpen
{
    #region Documentation

    [System.Runtime.CompilerServices.CompilerGenerated]
    class NamespaceDoc
    {
    }

    #endregion
}
