/*
 * Sends CANopen NMT commands on COB-ID 0 and can wait for a node's bootup message after a reset.
 * Each command is a two-byte frame, the command byte followed by the node id, handed to the
 * board's sendObject. resetAndWaitForBootup listens on the board's receive event while its reset
 * goes out, then blocks until the matching bootup frame arrives or the timeout ends.
 */
using System.Threading;

namespace CAN.CANOpen
{
    /// <summary>
    /// (Basic) NMT Commands
    /// </summary>
    public class NMT
    {
        public const byte NMT_START = 0x01;
        public const byte NMT_STOP = 0x02;
        public const byte NMT_PREOP = 0x80;
        public const byte NMT_RESET_NODE = 0x81;
        public const byte NMT_RESET_COMM = 0x82;
        private CANBoard board;
        private int detectingNodeId;
        private Semaphore semaphore;

        public NMT(CANBoard board)
        {
            this.board = board;
        }

        /// <summary>
        /// The node id is cast to byte, so only its low 8 bits are sent; for example, 300 becomes
        /// 44. In CANopen, id 0 addresses all nodes.
        /// </summary>
        public void start(int node)
        {
            CANFrame obj = new CANFrame();
            obj.length = 2;
            obj.data[0] = NMT_START;
            obj.data[1] = (byte)node;
            obj.cobId = 0x00;
            board.sendObject(obj);
        }

        public void stop(int node)
        {
            CANFrame obj = new CANFrame();
            obj.length = 2;
            obj.data[0] = NMT_STOP;
            obj.data[1] = (byte)node;
            obj.cobId = 0x00;
            board.sendObject(obj);
        }

        public void preOperational(int node)
        {
            CANFrame obj = new CANFrame();
            obj.length = 2;
            obj.data[0] = NMT_PREOP;
            obj.data[1] = (byte)node;
            obj.cobId = 0x00;
            board.sendObject(obj);
        }

        public void reset(int node)
        {
            CANFrame obj = new CANFrame();
            obj.length = 2;
            obj.data[0] = NMT_RESET_NODE;
            obj.data[1] = (byte)node;
            obj.cobId = 0x00;
            board.sendObject(obj);
        }

        public void resetC(int node)
        {
            CANFrame obj = new CANFrame();
            obj.length = 2;
            obj.data[0] = NMT_RESET_COMM;
            obj.data[1] = (byte)node;
            obj.cobId = 0x00;
            board.sendObject(obj);
        }

        /// <summary>
        /// Subscribes before sending the reset so an early bootup frame is not missed. Returns true
        /// if the handler released the semaphore within timeoutMs and false on timeout. The finally
        /// block unsubscribes and closes the semaphore either way.
        /// </summary>
        public bool resetAndWaitForBootup(int nodeId, int timeoutMs)
        {
            try
            {
                detectingNodeId = nodeId;
                semaphore = new Semaphore(0, 1);
                board.onRXCan += new CANBoard.onRXCanHandler(board_onRXCan);
                reset(nodeId);
                bool retVal = semaphore.WaitOne(timeoutMs, true);
                return retVal;
            }
            finally
            {
                board.onRXCan -= new CANBoard.onRXCanHandler(board_onRXCan);
                semaphore.Close();
                semaphore = null;
            }
        }

        /// <summary>
        /// Matches a bootup frame: COB-ID 0x700 plus the node id, with data byte 0 equal to 0. For
        /// node 5, 0x705 = 1797, 1797 / 128 = 14 and 1797 % 128 = 5.
        /// </summary>
        private void board_onRXCan(CANFrame data, object sender)
        {
            if(data.cobId/128 == 14 && (data.cobId%128  == detectingNodeId) && data.data[0] == 0x00)
            {
                semaphore.Release();
            }

        }
    }
}
