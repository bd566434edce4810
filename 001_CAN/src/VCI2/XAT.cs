/*
 * Builds the list of VCI2 boards from the hardware registry library. getInfos replaces the static
 * list, then starts the native enumeration with callback, which appends one BoardInfo per handled
 * entry to that shared list, so the list is complete only once the enumeration call returns. For
 * each entry the board is briefly prepared to read its CAN channel count, then cancelled. A board
 * that cannot be prepared is still listed, but with no channels.
 */
using System;
using System.Collections.Generic;
using Ixxat.Vci;
using CAN;
using System.Runtime.InteropServices;



namespace CAN.VCI2 
{
    internal class XAT
    {

        /// <summary>
        /// Marshalled as a cdecl function pointer, which is the form the native enumerator calls.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private unsafe delegate Int16 XATREG_ENUM_CALLBACK(UInt32 i_index, UInt32 hw_key, sbyte* name,
                      char* value, char* valuehex, void* vp_context);

        [DllImport("Xat11reg.dll", EntryPoint = "XAT_EnumHwEntry", ExactSpelling = true)]
        unsafe private static extern UInt32
            PF_XAT_EnumHwEntry(XATREG_ENUM_CALLBACK fp_callback, void* vp_context);

        [DllImport("Xat11reg.dll", EntryPoint = "XAT_GetConfig", ExactSpelling = true)]
        private static extern UInt32 PF_XAT_GetConfig(UInt32 dw_key, ref XAT_BoardCFG pConfig);

        /// <summary>
        /// Just for internal usage. Do not any function here.
        /// </summary>
        /// <param name="i_index"></param>
        /// <param name="hw_key"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="valuehex"></param>
        /// <param name="vp_context"></param>
        /// <returns></returns>
        private unsafe static Int16 callback(UInt32 i_index, UInt32 hw_key, sbyte* name,
                              char* value, char* valuehex, void* vp_context)
        {
            // Only entries with index 0 are turned into boards; any other index returns 0 without
            // adding anything.
            if (i_index == 0)
            {
                XAT_BoardCFG XATCfg = new XAT_BoardCFG();
                // A result of 0 from GetConfig counts as success; on any other value the entry is
                // skipped.
                if (PF_XAT_GetConfig(hw_key, ref XATCfg) == 0)
                {
                    // The board is prepared with no message, interrupt or exception callbacks,
                    // only so it can be queried; a negative result means it could not be prepared.
                    int hand = VCIDriver.VCI2_PrepareBoard(XATCfg.board_type, XATCfg.board_no, null, 0, null, null, null);
                    ushort handle = (ushort)hand;

                    if (hand < 0)
                    {
                        // Such a board is still listed, with an empty channel array and a count of
                        // 0, so VCI2BoardDescriptor reports no channels for it.
                        BoardInfo info = new BoardInfo();
                        info.nr = XATCfg.board_no;
                        info.type = XATCfg.board_type;
                        info.name = XATCfg.sz_brd_name;
                        info.freeChannelsNumbers = new int[0];
                        info.totalChannelCount = 0;
                        liste.AddLast(info);
                    }
                    else
                    {
                        VCI_BOARD_INFO vi = new VCI_BOARD_INFO();
                        hand = VCIDriver.VCI_ReadBoardInfo(handle, ref vi);
                        VCI_BRD_STS bs = new VCI_BRD_STS();
                        hand = VCIDriver.VCI_ReadBoardStatus(handle, ref bs);
                        BoardInfo info = new BoardInfo();
                        info.nr = XATCfg.board_no;
                        info.type = XATCfg.board_type;
                        info.name = XATCfg.sz_brd_name;
                        // Channels are numbered 0 to can_num-1; for example, a can_num of 2 gives
                        // [0, 1].
                        info.freeChannelsNumbers = new int[vi.can_num];
                        info.totalChannelCount = vi.can_num;
                        for (int i = 0; i < vi.can_num; i++)
                        {
                            info.freeChannelsNumbers[i] = i;
                        }
                        liste.AddLast(info);
                    }
                    // Releases the query handle before the next entry, leaving the board for
                    // CANBoardVCI2 to prepare again when a channel is opened.
                    VCIDriver.VCI_CancelBoard(handle);
                }
            }
            return 0;
        }

        /// <summary>
        /// Listet alle aktuell freien VCI-Boards auf.
        /// </summary>
        /// <returns>Enumeration über alle freien Boards (ListLnum<BoardInfo>)</returns>
        private static LinkedList<BoardInfo> liste;
        /// <summary>
        /// callback writes into the static field, so a new list must be assigned before the
        /// enumeration starts.
        /// </summary>
        public unsafe static LinkedList<BoardInfo> getInfos()
        {
            liste = new LinkedList<BoardInfo>();
            UInt32 z;
            // z only supplies a context pointer; callback never reads vp_context.
            XAT.PF_XAT_EnumHwEntry(new XAT.XATREG_ENUM_CALLBACK(callback), (void*)&z);

            return liste;
        }

    }
}
