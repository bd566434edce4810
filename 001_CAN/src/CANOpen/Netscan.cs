using System;
using System.Threading;

namespace CAN.CANOpen
{
    /// <summary>
    /// Class to detect CAN devices in a bus. This works for CANOpen Protocol devices
    /// and J1939 protocol devices.
    /// 
    /// *To scan CANOpen:*
    /// A read SDO is sent to every node id, then the answers (SDO responses or bootup/heartbeat
    /// messages) are collected. Every answering node is marked as active.
    /// 
    /// *NMT mode:*
    /// Instead of the SDO requests a broadcast NMT reset is issued and the bootup messages
    /// of the restarted devices are collected.
    /// 
    /// *To scan J1939:*
    /// The bus is listened to for a given time and the senders of extended frames are marked as active.
    /// </summary>
    public class Netscan
    {
        private CANBoard board;
        private int scanForIndex;
        private int scanForSubIndex;
        private int scanForCommand;
        private int timeOut;
        private int maxBootupTime;
        private bool[] active;
        private bool[] activeJ1939Nodes;
        private bool recived;
        private bool nmtMode;

        /// <summary>
        /// The defaults apply only until the preferences store holds other values, and each Netscan
        /// constructor reads them.
        /// </summary>
        static Netscan()
        {
            Preferences.inst().registerDefaultValue("netscanTimout", "500");
            Preferences.inst().registerDefaultValue("netscanScanningIndex", "0x1000");
            Preferences.inst().registerDefaultValue("netscanScanningSubIndex", "0");
            Preferences.inst().registerDefaultValue("maxBootupTime", "2000");
            Preferences.inst().registerDefaultValue("netscanNMTMode", "0");
        }


        /// <summary>
        /// Set to true to activate NmtMode, which will issue a broadcast reset and wait for
        /// maxBootupTime before the scan ends.
        /// </summary>
        public bool NmtMode
        {
            get { return nmtMode; }
            set { nmtMode = value; }
        }


        public Netscan(CANBoard board)
        {
            active = new bool[128];
            activeJ1939Nodes = new bool[254];
            timeOut = Preferences.inst().getInt("netscanTimout");
            scanForIndex = Preferences.inst().getInt("netscanScanningIndex");
            scanForSubIndex = Preferences.inst().getInt("netscanScanningSubIndex");
            maxBootupTime = Preferences.inst().getInt("maxBootupTime");
            this.board = board;
            nmtMode = Preferences.inst().getInt("netscanNMTMode") != 0 ? true : false;
        }

        /// <summary>
        /// Start scanning blocking.
        /// </summary>
        /// <param name="preventBusOff">If this is true, the board will be restartet after every message to prevent bus off. The board will be reset to its current baudrate.</param>
        public void scan(bool preventBusOff)
        {
            //Scan
            for(int i = 0; i < 128; i++)
            {
                active[i] = false;
            }
            board.onRXCan += new CANBoard.onRXCanHandler(onRXCan);
            if (nmtMode)
            {
                NMT nmt = new NMT(board);
                nmt.reset(0);
                Thread.Sleep(maxBootupTime);
            }
            else
            {
                for (int i = 0; i < 128; i++)
                {
                    CANFrame obj = new CANFrame();
                    obj.length = 8;
                    // Only command 0x2F is passed through. Any other setScanForCommand value sends
                    // 0x40, which is an SDO upload request.
                    if (scanForCommand == 0x2F)
                    {
                        obj.data[0] = 0x2F;
                    }
                    else
                    {
                        obj.data[0] = 0x40;
                    }
                    // The index is little endian. For example, 0x1000 gives data[1] = 0x00 and
                    // data[2] = 0x10.
                    obj.data[1] = (byte)(scanForIndex % 256);
                    obj.data[2] = (byte)(scanForIndex / 256);
                    obj.data[3] = (byte)scanForSubIndex;
                    // The SDO request goes to COB-ID 0x600 + node. Node 0 is also probed here.
                    obj.cobId = (i + 0x600);
                    board.sendObject(obj);
                    if (preventBusOff)
                    {
                        Thread.Sleep(20);
                        // Restarting the board at its own rate clears error counters that are
                        // driven up by requests nobody acknowledged.
                        board.start(board.getCurrentBaudrate());
                    }
                }
                double bitTime;
                try
                {
                    // This is the time for 100 bits, roughly one frame. At 125000 baud it is
                    // 0.0008 s, so the sleep is 0.0008 × 1000 × 128 + 100 ≈ 202 ms.
                    bitTime = (100.0 / board.getCurrentBaudrate().getRateInBaud());
                }
                catch (Exception)
                {
                    bitTime = 0.01;
                }
                Thread.Sleep((int)(bitTime * 1000.0 * 128.0) + 100);
            }
            // Keeps waiting while answers are still arriving. The scan only ends after one full
            // timeOut period with no new node.
            do
            {
                recived = false;
                Thread.Sleep(timeOut);
            } while (recived == true);
            board.onRXCan -= new CANBoard.onRXCanHandler(onRXCan);
        }

        /// <summary>
        /// Scan for J1939 Devices on bus for listenTimeMs.
        /// @return TRUE if J1939 messages where detected, not necessarily about a J1939 node.
        /// </summary>
        /// <param name="listenTimeMs"> Time in which any J1939 message is captured.</param>
        /// <returns> TRUE if J1939 messages where detected, not necessarily about a J1939 node.</returns>
        public bool scanJ1939(int listenTimeMs)
        {
            bool anyJ1939 = false;
            Array.Clear(activeJ1939Nodes, 0, activeJ1939Nodes.Length);

            //Scan for j1939 by just listening
            FrameBuffer buff = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly);
            buff.Clear();
            Thread.Sleep(listenTimeMs);
            CANFrame[] data = buff.PopAll();
            buff.Dispose();
            foreach (CANFrame obj in data)
            {
                // Frames with IDs above 0x7FF do not fit an 11-bit ID, so they are counted as
                // extended J1939 frames.
                if (obj.cobId > 0x7FF)
                {
                    anyJ1939 = true;
                    //the lowest byte of the ID is the source address of the sender
                    int activeNode = (0xFF & obj.cobId);
                    // Source address 254 and 255 (null and global) fall outside the 254-entry
                    // array and are ignored.
                    if (activeNode < activeJ1939Nodes.Length)
                    {
                        activeJ1939Nodes[activeNode] = true;
                    }
                }
            }
            return anyJ1939;
        }

        /// <summary>
        /// Return whether a J1939 device was detected by the last J1939 scan.
        /// </summary>
        public bool isOnJ1939Bus(int node)
        {
            if (node < 0 || node >= 254)
            {
                return false;
            }
            return activeJ1939Nodes[node];
        }

        public bool isOnBus(int node)
        {
            if (node < 0 || node >= 128)
            {
                return false;
            }
            return active[node];
        }

        private void onRXCan(CANFrame data, Object sender)
        {
            //CANOpen
            //SDO
            if (data.cobId / 0x80 == 0xB)
            {
                if (active[data.cobId % 0x80])
                {
                    //allready handled
                    return;
                }
                active[data.cobId % 0x80] = true;
                recived = true;
            }
            //Heartbeat / Bootup
            if (data.cobId / 0x80 == 0xE)
            {
                if (active[data.cobId % 0x80])
                {
                    //allready handled
                    return;
                }
                active[data.cobId % 0x80] = true;
                recived = true;
            }
        }

        public void setWaitTime(int waitTime)
        {
            this.timeOut = waitTime;
        }


        public void setScanForIndex(int scanForIndex)
        {
            this.scanForIndex = scanForIndex;
        }


        public void setScanForSubIndex(int scanForSubIndex)
        {
            this.scanForSubIndex = scanForSubIndex;
        }

        public void setScanForCommand(int scanForCommand)
        {
            this.scanForCommand = scanForCommand;
        }
    }
}
