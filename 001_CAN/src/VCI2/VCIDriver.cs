using System;
using System.Runtime.InteropServices;

namespace CAN.VCI2
{
    // Form Ref-Page - http://www.vector-informatik.de/fileadmin/site_informatik/Support/Handbuecher/VCI_32/VCI_32_Dot_NET_Developers_Guide.pdf
    internal class VCIDriver
    {

        /// <summary>
        /// Initialize a special VCI-board and select it
        /// </summary>
        /// <param name="board_type"></param>
        /// <param name="board_index"></param>
        /// <param name="s_addinfo"></param>
        /// <param name="b_addLength"></param>
        /// <param name="mPointer"></param>
        /// <param name="iPointer"></param>
        /// <param name="ePointer"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI2_PrepareBoard")]
        unsafe public static extern Int32 VCI2_PrepareBoard(
            UInt32 board_type,
            ushort board_index,
            sbyte* s_addinfo,
            byte b_addLength,
            CallbackMessage mPointer,
            CallbackInterrupt iPointer,
            CallbackException ePointer);

        /// <summary>
        /// Deinitializes a special VCI-boards and also releases all its system-specific sources
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_CancelBoard")]
        unsafe public static extern Int32 VCI_CancelBoard(ushort board_hdl);

        /// <summary>
        /// Reads the information about the current status of a selected VCI board.
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <param name="p_info"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_ReadBoardInfo")]
        public static extern Int32 VCI_ReadBoardInfo(
            ushort board_hdl,
            ref VCI_BOARD_INFO p_info);

        /// <summary>
        /// Resets the board to its initial state. CAN controller will be killed and queue-ressources releases.
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_ResetBoard")]
        public static extern Int32 VCI_ResetBoard(ushort board_hdl);

        /// <summary>
        /// Sets the operation mode, bit rate and acceptance filtering of a CAN controller by loading these settings
        /// to the CAN controller. The CAN controller remains in the operation mode defined here; it also remains14
        /// activated even if other VCI DLL functions are called.
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <param name="can_num"></param>
        /// <param name="bt0"></param>
        /// <param name="bt1"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_InitCan")]
        public static extern Int32 VCI_InitCan(
            ushort board_hdl,
            byte can_num,
            byte bt0,
            byte bt1,
            byte mode);

        /// <summary>
        /// Stops the operation of a CAN controller. The controller switches to sleep mode, therefore it does not
        /// transmit or receive CAN messages. Besides, all setting of rx-queues get lost.
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <param name="can_num"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_ResetCan")]
        public static extern Int32 VCI_ResetCan(
            ushort board_hdl,
            byte can_num);

        /// <summary>
        /// Activates the CAN controller by switching it from the sleep mode to the operating mode.
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <param name="can_num"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_StartCan")]
        public static extern Int32 VCI_StartCan(
            ushort board_hdl,
            byte can_num);

        /// <summary>
        /// Creates a queue object in the VCI driver and generates a handle for access.
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <param name="can_num"></param>
        /// <param name="que_type"></param>
        /// <param name="que_size"></param>
        /// <param name="que_hdl"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_ConfigQueue")]
        unsafe public static extern Int32 VCI_ConfigQueue(
            ushort board_hdl,
            byte can_num,
            byte que_type,
            ushort que_size,
            ushort int_limit,
            ushort int_time,
            ushort ts_res,
            ushort* p_que_hdl);


        /// <summary>
        /// Defines for rx-queues the CAN ID of CAN messages, which should be received by this queue object.
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <param name="que_hdl"></param>
        /// <param name="mode"></param>
        /// <param name="id"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_AssignRxQueObj")]
        public static extern Int32 VCI_AssignRxQueObj(
            ushort board_hdl,
            ushort que_hdl,
            byte mode,
            uint id,
            uint mask);

        /// <summary>
        /// Reads the first CAN message (COB) contained in the queue object
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <param name="que_hdl"></param>
        /// <param name="count"></param>
        /// <param name="p_obj"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_ReadQueObj")]
        unsafe public static extern Int32 VCI_ReadQueObj(
            ushort board_hdl,
            ushort que_hdl,
            ushort count,
            VCI_CAN_OBJ* p_obj);

        /// <summary>
        /// Puts a CAN message into the transmit queue for sending.
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <param name="que_hdl"></param>
        /// <param name="id"></param>
        /// <param name="len"></param>
        /// <param name="p_data"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_TransmitObj")]
        unsafe public static extern Int32 VCI_TransmitObj(
            ushort board_hdl,
            ushort que_hdl,
            uint id,
            byte len,
            byte* p_data);


        /// <summary>
        /// Puts a remote CAN message into the transmit queue for sending it.
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <param name="que_hdl"></param>
        /// <param name="id"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_RequestObj")]
        public static extern Int32 VCI_RequestObj(
            ushort board_hdl,
            ushort que_hdl,
            uint id,
            byte len);

        /// <summary>
        /// Returns the function return value and an extended error information.
        /// </summary>
        /// <param name="board_hdl"></param>
        /// <param name="p_sts"></param>
        /// <returns></returns>
        [DllImport("Vci11un6.dll", EntryPoint = "VCI_ReadBoardStatus")]
        public static extern Int32 VCI_ReadBoardStatus(
            ushort board_hdl,
            ref VCI_BRD_STS p_sts);

    }
}
