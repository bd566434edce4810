using CAN;
using System;
using System.Windows.Forms;
using System.Threading;

namespace CAN.CANOpen.Tools
{
    /// <summary>
    /// Connecting and the boot check go over SDOoverJ1939 with 0xEF00. Erase, start, checksum and
    /// download use the inherited plain SDO.
    /// </summary>
    public class BootloaderStm32J1939 : BootloaderStm32
    {
        private CANBoard board;
        private int node;


        public BootloaderStm32J1939(CANBoard board, int node)
            : base(board, node)
        {
            this.board = board;
            this.node = node;
        }

        /// <summary>
        /// [unstable] tries to set into boot loader mode when needed and set all parameters so a firmware download  is possible
        /// </summary>
        /// <param name="bootloaderIsActive">give if it's set to bootloader</param>
        /// <returns>true if connection seams valid</returns>
        public override bool tryConnectTarget(bool bootloaderIsActive, String password)
        {
            if (!bootloaderIsActive)
            {
                try
                {
                    // Only the 0x2200 password slot is tried; any exception returns false.
                    SDOoverJ1939 sdo = new SDOoverJ1939(board, 0xEF00);
                    sdo.putData(node, 0x2200, 1, new SDOData(password));
                    sdo.putData(node, 0x1F51, 1, (Byte)0x80);
                    
                    // Waits 500 ms after the control write before returning true.
                    System.Threading.Thread.Sleep(500);
                }
                catch
                {
                    return false;
                }
               
            }
            return true;
        }
        /// <summary>
        /// Check if the target is in boot loader mode
        /// </summary>
        /// <returns>true if bootloader is active</returns>
        public override bool checkIfActive()
        {
            SDOoverJ1939 sdo = new SDOoverJ1939(board, 0xEF00);
            if (sdo.getData(node, 0x1008, 0).getString() == "Boot")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
