/*
 * Derives from Bootloader without overriding anything, so each operation runs the base protocol
 * for the given board and node.
 */
using CAN;
using System.Windows.Forms;

namespace CAN.CANOpen.Tools
{
    public class BootloaderObtenix : Bootloader
    {
        private CANBoard board;
        private int node;


        public BootloaderObtenix(CANBoard board, int node)
            : base(board, node)
        {
            this.board = board;
            this.node = node;
        }
    }
}
