using System;
using System.Runtime.InteropServices;

namespace CAN.VCI2
{
    /// <summary>
    /// Called by Vci11un6.dll with a text message.
    /// </summary>
    public unsafe delegate void CallbackMessage(sbyte* msg);

    /// <summary>
    /// Called by Vci11un6.dll when an interrupt-mode receive queue holds count objects.
    /// </summary>
    public unsafe delegate void CallbackInterrupt(ushort que_hdl, ushort count, VCI_CAN_OBJ* p_obj);

    /// <summary>
    /// Called by Vci11un6.dll when a driver function fails.
    /// </summary>
    public unsafe delegate void CallbackException(uint func_num, Int32 err_code, ushort ext_err, sbyte* s);

    /// <summary>
    /// The eight data bytes of a VCI_CAN_OBJ, reached through &amp;a_data.FixedElementField.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct VCI_CAN_DATA
    {
        public byte FixedElementField;
    }

    /// <summary>
    /// One CAN object of a queue, packed to bytes (18 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VCI_CAN_OBJ
    {
        public uint time_stamp;
        public uint id;
        /// <summary>
        /// Bits 0-3 the length, bit 4 the RTR flag.
        /// </summary>
        public byte multiData;
        public VCI_CAN_DATA a_data;
        public byte sts;
    }

    /// <summary>
    /// Board information filled by VCI_ReadBoardInfo; only the channel count is read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VCI_BOARD_INFO
    {
        public byte can_num;
    }

    /// <summary>
    /// Board status filled by VCI_ReadBoardStatus.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VCI_BRD_STS
    {
        public byte sts;
    }

    /// <summary>
    /// One VCI2 board found in the registry, with its channels.
    /// </summary>
    internal class BoardInfo
    {
        public ushort nr;
        public uint type;
        public string name;
        public int[] freeChannelsNumbers;
        public int totalChannelCount;
    }
}

namespace Ixxat.Vci
{
    /// <summary>
    /// A registry hardware entry as XAT_GetConfig returns it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct XAT_BoardCFG
    {
        public ushort board_no;
        public uint board_type;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string sz_brd_name;
    }
}
