/*
 * Node pairs a CANBoard with an integer id; CANMasterFactory creates a CANMaster tool for a given
 * board and reports the name "CANMaster" with priority 0.8.
 */
using System.IO.Ports;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;

namespace CANMaster
{
    public class Node
    {
        public int id;
        public CANBoard board;

        public Node(CANBoard board, int id)
        {
            this.board = board;
            this.id = id;
        }
    }

    public class CANMasterFactory : IToolFactory, IToolInformation  {

        public ITool create(CAN.CANBoard board) {
           return new CANMaster(board);
        }


        public string getName() {
            return "CANMaster";
        }

        public double getPriority() {
            return 0.8;
        }
    }
}
