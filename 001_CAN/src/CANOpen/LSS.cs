/*
 * Drives CANopen layer setting services as master: requests go out on COB-ID 0x7E5 and replies are
 * read from 0x7E4. Most requests share one pattern: replace the semaphore, set the expected first
 * reply byte and hook the board's receive event. Each then sends, waits up to timeout for
 * board_onRXCan to release the semaphore, copies the stored reply under its lock and unhooks in
 * finally. The semaphore, filter byte and stored reply are instance fields, so requests on one
 * instance must not overlap. inquireXXXAll gathers every reply through a temporary FrameBuffer
 * instead, and the global switch and activate commands send without waiting.
 */
using System;
using System.Threading;

namespace CAN.CANOpen {
	public class LSS {
		public enum SwitchMode { Waiting=0, Configuration=1 };
		CANBoard board;
		/// <summary>
		/// Counts matching replies for the current request; each request method swaps in a fresh
		/// zero-count semaphore so replies to earlier requests cannot satisfy the new wait.
		/// </summary>
		Semaphore responseCounter;

		private object responseLock = new object();
		/// <summary>
		/// Copy of the last matching reply, written by board_onRXCan and read by the request
		/// methods, both under responseLock.
		/// </summary>
		CANData responseFrame;
		
		/// <summary>
		/// First data byte a reply must carry to be accepted, set by each request to that command's
		/// reply code.
		/// </summary>
		byte firstByteFilter;

		/// <summary>
		/// Milliseconds: each reply wait is bounded by this (250), and inquireXXXAll sleeps four
		/// times this.
		/// </summary>
		int timeout;
		/// <summary>
		/// Pause in milliseconds (100) after each frame of a multi-frame command.
		/// </summary>
		int waitTime;

		public LSS(CANBoard board) {
			this.board = board;
			this.responseCounter = new Semaphore(0, 256);
			this.timeout = 250;
            this.waitTime = 100;
		}

    	/// <summary>
    	/// Sends command 0x04 with 0 for Waiting and 1 for any other mode, and waits for no reply.
    	/// </summary>
    	public void switchModeGlobal(SwitchMode mode) {
			CANFrame frame=new CANFrame();
			frame.data[0]=0x04;
			if(mode==SwitchMode.Waiting) frame.data[1]=0x00;
			else frame.data[1]=0x01;

			frame.length=8;
			frame.cobId=0x7E5;

			board.sendObject(frame);
		}

		/// <summary>
		/// Sends the four identity values as commands 0x40 to 0x43 and succeeds on the first 0x44
		/// reply. It throws LSSException if none arrives within timeout after the last sleep, so
		/// the call takes at least 4 x waitTime = 400 ms.
		/// </summary>
		public void switchModeSelectiv(uint vendorId, uint productCode, uint revision, uint serialNr) {
			// Reset before subscribing so a reply arriving right after a send is counted on this
			// request's semaphore and checked against this filter.
			responseCounter = new Semaphore(0, 256);
            firstByteFilter = 68;	//0x44

            board.onRXCan+=new CAN.CANBoard.onRXCanHandler(board_onRXCan);

            try {
                byte[] functionCodes = new byte[4] { 0x40, 0x41, 0x42, 0x43 };
                uint[] values = new uint[4] { vendorId, productCode, revision, serialNr };


                for (int i = 0; i < 4; i++) {
                    CANFrame frame = new CANFrame();
                    frame.data[0] = functionCodes[i];
                    frame.setInt(values[i], 1);

                    frame.length = 8;
                    frame.cobId = 0x7E5;

                    board.sendObject(frame);

                    //Es fehlt im Standard eine wartezeit
                    Thread.Sleep(waitTime);
                }

                // A reply that arrived during the sleeps is already counted, so this wait then
                // returns at once.
                if (!responseCounter.WaitOne(timeout, true)) {
                    throw new LSSException("LSS: Timeout");
                }
            }
            finally {
                // Runs on success, timeout and send failure alike, so no handler stays attached to
                // the board.
                board.onRXCan -= new CAN.CANBoard.onRXCanHandler(board_onRXCan);
            }
		}

		/// <summary>
		/// Command 0x11 with the id cast to byte, so e.g. 300 is sent as 44. Reply byte 1 is the
		/// error code: 0 returns, 1 means out of range, and anything else is reported with bytes 1
		/// and 2.
		/// </summary>
		public void setNodeId(int nodeId) {
			responseCounter = new Semaphore(0, 256);
            firstByteFilter = 0x11;
            
            board.onRXCan+=new CAN.CANBoard.onRXCanHandler(board_onRXCan);

            try {
                CANFrame frame = new CANFrame();
                frame.data[0] = 0x11;
                frame.setChar((byte)nodeId, 1);
                frame.length = 8;
                frame.cobId = 0x7E5;
                board.sendObject(frame);

                if (!responseCounter.WaitOne(timeout, true)) {
                    throw new LSSException("LSS: Timeout");
                }

                CANData response;
                lock (responseLock) {
                    // Copied under the lock because board_onRXCan may replace responseFrame with a
                    // later matching reply at any time.
                    response = new CANData(responseFrame);
                }

                byte error = response.data[1];
                switch (error) {
                    case 0:
                        return;
                    case 1:
                        throw new LSSException("LSS: NodeId Out Of Range");
                    default:
                        throw new LSSException("LSS: ErrorCode: " + response.data[1] + "/" + response.data[2]);
                }
            }
            finally {
                board.onRXCan -= new CAN.CANBoard.onRXCanHandler(board_onRXCan);
            }
        }

		public void setBaudrate(Baudrate baudrate) {
			responseCounter = new Semaphore(0, 256);
			firstByteFilter = 0x13;

            board.onRXCan+=new CAN.CANBoard.onRXCanHandler(board_onRXCan);

            try {
                byte tableSelector = 0;	//nicht wirklich klar, was das soll

                // The table entry is inverted before sending, e.g. entry 3 is sent as 5 and entry
                // 8 as 0.
                byte encodedBaudrate = (byte)(8 - baudrate.getTableEntry());

                CANFrame frame = new CANFrame();
                frame.data[0] = 0x13;
                frame.data[1] = tableSelector;
                // Byte 1 holds the table selector and the encoded rate goes in through setChar at
                // position 2.
                frame.setChar(encodedBaudrate, 2);
                frame.length = 8;
                frame.cobId = 0x7E5;
                board.sendObject(frame);

                if (!responseCounter.WaitOne(timeout, true)) {
                    throw new LSSException("LSS: Timeout");
                }

                CANData response;
                lock (responseLock) {
                    response = new CANData(responseFrame);
                }

                byte error = response.data[1];
                switch (error) {
                    case 0:
                        return;
                    case 1:
                        throw new LSSException("LSS: Baudrate Out Of Range");
                    default:
                        throw new LSSException("LSS: ErrorCode: " + response.data[1] + "/" + response.data[2]);
                }
            }
            finally {
                board.onRXCan -= new CAN.CANBoard.onRXCanHandler(board_onRXCan);
            }
		}


        /// <summary>
        /// Command 0x17 asks the node to store its configuration; reply code 1 means storing is not
        /// supported.
        /// </summary>
        public void saveConfiguration() {
            responseCounter = new Semaphore(0, 256);
            firstByteFilter = 0x17;

            board.onRXCan+=new CAN.CANBoard.onRXCanHandler(board_onRXCan);

            try {
                CANFrame frame = new CANFrame();
                frame.data[0] = 0x17;
                frame.length = 8;
                frame.cobId = 0x7E5;
                board.sendObject(frame);

                if (!responseCounter.WaitOne(timeout, true)) {
                    throw new LSSException("LSS: Timeout");
                }

                CANData response;
                lock (responseLock) {
                    response = new CANData(responseFrame);
                }

                byte error = response.data[1];
                switch (error) {
                    case 0:
                        return;
                    case 1:
                        throw new LSSException("LSS: Save Parameters Not Supported");
                    default:
                        throw new LSSException("LSS: ErrorCode: " + response.data[1] + "/" + response.data[2]);
                }
            }
            finally {
                board.onRXCan -= new CAN.CANBoard.onRXCanHandler(board_onRXCan);
            }
        }


		public void activateConfiguration(int delayMs) {

			CANFrame frame=new CANFrame();
			frame.data[0]=0x15;
			frame.length=8;
			// Writes the delay as 16 bits from position 1, so values above 65535 wrap, e.g. 70000
			// is sent as 4464; no reply is awaited for this command.
			frame.setShort((ushort)delayMs,1);
			frame.cobId=0x7E5;

			board.sendObject(frame);
		}

        /// <summary>
        /// Each inquire pair uses one command byte: the single form waits for one reply, the plural
        /// form collects every reply.
        /// </summary>
        public uint inquireVendorId() {
            return inquireXXX(0x5A);
        }

        public uint[] inquireVendorIds() {
            return inquireXXXAll(0x5A);
        }

        public uint inquireProductCode() {
            return inquireXXX(0x5B);
        }

        public uint[] inquireProductCodes() {
            return inquireXXXAll(0x5B);
        }

        public uint inquireRevisionNr() {
            return inquireXXX(0x5C);
        }

        public uint[] inquireRevisionNrs() {
            return inquireXXXAll(0x5C);
        }

        public uint inquireSerialNr() {
            return inquireXXX(0x5D);
        }

        public uint[] inquireSerialNrs() {
            return inquireXXXAll(0x5D);
        }

        public byte inquireNodeId() {
            // The 32-bit reply value is cast to byte, keeping only its low eight bits.
            return (byte)inquireXXX(0x5E);
        }

        public uint[] inquireNodeIds() {
            return inquireXXXAll (0x5E);
        }


        /// <summary>
        /// The reply must start with the command byte itself, and the value is getValue(1, 4) of
        /// the copied reply; a missing reply throws LSSException.
        /// </summary>
        private uint inquireXXX(byte command) {
			responseCounter = new Semaphore(0, 256);
			firstByteFilter = command;

            board.onRXCan+=new CAN.CANBoard.onRXCanHandler(board_onRXCan);

            try {
                CANFrame frame = new CANFrame();
                frame.data[0] = command;
                frame.length = 8;
                frame.cobId = 0x7E5;

                board.sendObject(frame);

                if (!responseCounter.WaitOne(timeout, true)) {
                    throw new LSSException("LSS: Timeout");
                }

                CANData response;
                lock (responseLock) {
                    response = new CANData(responseFrame);
                }

                return (uint)response.getValue(1, 4);
            }
            finally {
                board.onRXCan -= new CAN.CANBoard.onRXCanHandler(board_onRXCan);
            }
		}

        private uint[] inquireXXXAll(byte command) {
            // Selection int.MaxValue with value 0x7E4 accepts only COB-ID 0x7E4. The buffer is
            // RXOnly and unbounded, and it subscribes in its constructor, so it is already
            // listening when the command goes out.
            FrameBuffer frameBuffer = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, int.MaxValue, 0x7E4);
            CANFrame[] responses;
            try {
                // The buffer filters on COB-ID alone, so this byte does not narrow what PopAll
                // returns; every 0x7E4 frame in the window is included.
                firstByteFilter = command;

                CANFrame frame = new CANFrame();
                frame.data[0] = command;
                frame.length = 8;
                frame.cobId = 0x7E5;

                board.sendObject(frame);

                //es wird einge Zeit gebraucht, bis alle Nodes geantwortet haben.
                Thread.Sleep(this.timeout*4);

                // Replies that arrive after the fixed 4 x timeout wait (1000 ms by default) are
                // not collected.
                responses = frameBuffer.PopAll();
            }
            finally {
                // Dispose unhooks the buffer from the board even when sending throws.
                frameBuffer.Dispose();
            }

            // Values keep arrival order, one per reply; with no answers the result is an empty
            // array, not an exception.
            uint[] result = new uint[responses.Length];
            for (int i = 0; i < responses.Length; i++) {
                result[i] = (uint)responses[i].getValue(1, 4);
            }

            return result;
        }

        /// <summary>
        /// Sends identify commands 0x46 to 0x4B with vendor, product, revision range and serial
        /// range, then reports whether any node answered 0x4F within timeout. Unlike the other
        /// requests, a timeout here returns false instead of throwing.
        /// </summary>
        public bool identify(uint vendorId, uint productCode, uint revisionLow, uint revisionHigh, uint serialLow, uint serialHigh) {
			responseCounter = new Semaphore(0, 256);

            board.onRXCan+=new CAN.CANBoard.onRXCanHandler(board_onRXCan);
            firstByteFilter = 0x4F;	//0x4F

            try {
                byte[] functionCodes = new byte[6] { 0x46, 0x47, 0x48, 0x49, 0x4A, 0x4B };
                uint[] values = new uint[6] { vendorId, productCode, revisionLow, revisionHigh, serialLow, serialHigh };


                for (int i = 0; i < 6; i++) {
                    CANFrame frame = new CANFrame();
                    frame.data[0] = functionCodes[i];
                    frame.setInt(values[i], 1);

                    frame.length = 8;
                    frame.cobId = 0x7E5;

                    board.sendObject(frame);

                    //Es fehlt im Standard eine wartezeit
                    Thread.Sleep(waitTime);
                }

                if (!responseCounter.WaitOne(timeout, true)) {
                    return false;
                }

                return true;
            }
            finally {
                board.onRXCan -= new CAN.CANBoard.onRXCanHandler(board_onRXCan);
            }
        }

		private void board_onRXCan(CANFrame data, object sender) {
            // Accepts only 0x7E4 frames whose first byte equals firstByteFilter; each later match
            // overwrites the stored reply.
            if (data.cobId != 0x7E4)
                return;

            if (data.data[0] != firstByteFilter)
                return;

            lock(responseLock)
			    responseFrame = new CANData((CAN.CANData)data);

            try {
                // Each match adds one count while a request consumes at most one, so surplus
                // replies stay on this semaphore until the next request replaces it.
                responseCounter.Release();
            }
            catch (Exception) {
                //es kann sein, das der release aus folgendem Grund scheitert
                //bei mehreren Antworten und zu wenig Zeit konnen mehrere Threads diesen Release ausführen
                //das führt dazu, das bei dem 2. Release die Exception ausgeworfen wird
            }
		}

	}
}
