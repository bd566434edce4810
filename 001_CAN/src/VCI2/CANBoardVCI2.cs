using System;
using System.Collections.Generic;
using CAN;
using System.Threading;

namespace CAN.VCI2
{
	internal class NamespaceDoc
	{ }

	/// <summary>
	/// Exception that indicates an VCI-Driver error, while handle an vci-can-board.
	/// </summary>
	class VCIException : Exception
	{
		public VCIException(String m)
			: base(m)
		{ }
	}


	/// <summary>
	/// Contains an vci32-can-board. Supports VCI-Boards of type IPC_Backplane and IPC_SJA1000.
	/// </summary>
	public partial class CANBoardVCI2 : CANBoard
	{
		/// <summary>
		/// Contains all CanBoards, which uses queues in interrupt-mode.
		/// Collection is necesary, because we have to determine the current formular in our inter-
		/// ruptcallback function.
		/// Collection is static, because this object are shared between all CANBoardVCI2-instances
		/// </summary>
		static CANBoardVCI2[] boardsFromQue = new CANBoardVCI2[65536];

		/// <summary>
		/// The callback delegates are kept in fields so the garbage collector does not collect them
		/// while the native driver still holds pointers to them.
		/// </summary>
		private CallbackMessage mPointer;
		private CallbackInterrupt iPointer;
		private CallbackException ePointer;
		private Baudrate currentBaudrate;
		private ushort boardHandleNr;
		private bool allowRXQueueProcessing;
		private uint timestampResolution;
		private int queueLength;
		private int maxInterruptTime;
		private bool started;
        private ushort handle;
        private ushort hTxQue;
        private ushort hRxQue;
        private byte channel;

        private static unsafe void message(sbyte* c)
        {
            Console.WriteLine("VCI-Driver MESSAGE: {0}", new string(c));
        }

        private static unsafe void exception(uint func_num, Int32 err_code, ushort ext_err, sbyte* s)
        {
            Console.WriteLine("VCI-Driver EXCEPTION: {0}", new string(s));
        }

        /// <summary>
        /// Called by the driver for the RX queue with handle que_hdl. boardsFromQue must be filled
        /// for that handle before any interrupt can arrive; start() fills it right after the queue
        /// is created.
        /// </summary>
        private static unsafe void interrupt(ushort que_hdl, ushort count, VCI_CAN_OBJ* p_obj)
        {
            CANBoardVCI2 board = boardsFromQue[que_hdl];
            // With queueLength set to 20 in the constructor, this check always passes, so every
            // interrupt wakes the worker.
            if (board.queueLength > 13)
            {
                board.dataInRXQueue();
                return;
            }
        }

        /// <summary>
        /// Constructs new vci2-canboard-object. If the selected board is no free vci-can-board, an exception will be thrown
        /// </summary>
        /// <param name="boardNr">Number of the selected board (is on the list of all boards)</param>
        /// <param name="boardType"> Type number of the selected board (is on the list of all boards)</param>
        /// <param name="channel">Channel, which shuld be controlled (0 or 1)</param>
        public unsafe CANBoardVCI2(UInt16 boardNr, UInt32 boardType, int channel)
            : base()
        {
            boardHandleNr = boardNr;
            mPointer = new CallbackMessage(message);
            iPointer = new CallbackInterrupt(interrupt);
            ePointer = new CallbackException(exception);
            // A negative result from VCI2_PrepareBoard means the board could not be selected.
            // Otherwise it is the board handle.
            startTimer();
            Int32 res = VCIDriver.VCI2_PrepareBoard(boardType, boardNr, null, (byte)0, mPointer, iPointer, ePointer);
            if (res < 0)
                throw new VCIException("error on select the CAN board");
            handle = (ushort)res;
            this.channel = (byte)channel;
            started = false;
            allowRXQueueProcessing = true;
            // Each timestamp tick is 10 us. createFromVCI multiplies by 1000 to get nanoseconds.
            timestampResolution = 10; //10 us
            // queueLength is passed to VCI_ConfigQueue as the interrupt limit (int_limit).
            queueLength = 20;
            maxInterruptTime = 1;
            thread = new WorkerThread(this);
        } // end-constructor

        /// <summary>
        /// Starts the can-board with the specefic baudrate.
        /// </summary>
        /// <param name="baudrate"></param>
        public override unsafe void start(CAN.Baudrate baudrate)
        {
            Baudrate oldBaudrate = currentBaudrate;
            currentBaudrate = new Baudrate(baudrate);

            // getT1 and getT2 are passed as the BT0 and BT1 register bytes of the controller.
            int t0 = baudrate.getT1();
            int t1 = baudrate.getT2();
            int res;
            // On a restart the controller is reset before it is initialised again. The result of
            // the reset is overwritten by VCI_InitCan.
            if (started) 
                res = VCIDriver.VCI_ResetCan(handle, channel);

            res = VCIDriver.VCI_InitCan(handle, channel, (byte)t0, (byte)t1, 0);

            if (res <= 0)
                throw new VCIException("Error on start CAN ("+res+")");

            // Queues, the filter and the worker thread are set up only on the first start. A
            // Thread can be started only once.
            if (!started) 
            {
                fixed (UInt16* ptr = &hRxQue)
                {
                    res = VCIDriver.VCI_ConfigQueue(handle, channel, 1, 1000,
                        (ushort)queueLength, (ushort)maxInterruptTime, (ushort)timestampResolution, ptr);
                }
                if (res != 1)
                    throw new VCIException("Error on start CAN (" + res + ")");

                // Registered before the filter is assigned and the CAN line is started, so the
                // interrupt callback can already find this board.
                boardsFromQue[hRxQue] = this;

                fixed (UInt16* ptr = &hTxQue)
                {
                    // A queue type of 0 creates the transmit queue, with no interrupt limit, time
                    // or timestamp resolution.
                    res = VCIDriver.VCI_ConfigQueue(handle, channel, 0, 1000,
                        0, 0, 0, ptr);
                }
                if (res != 1)
                    throw new VCIException("Error on start CAN (" + res + ")");

                // Mode 1 with id 0 and mask 0 assigns the receive queue to the channel's messages.
                res = VCIDriver.VCI_AssignRxQueObj(handle, hRxQue, 1, 0, 0);

                if (res != 1)
                    throw new VCIException("Error on start CAN (" + res + ")");

                thread.start();
            } // if(!started)
            // Set before the CAN line is started, so a start that fails there is not set up twice.
            started = true;

            res = VCIDriver.VCI_StartCan(handle, channel);

            if (res <= 0)
                throw new VCIException("Error on start CAN (" + res + ")");
            
            // The copy stored in currentBaudrate is passed on, so listeners do not share the
            // caller's object.
            fireOnBaudrateChange(currentBaudrate, oldBaudrate);
        } // end method

        /// <summary>
        /// Resets the can board and stops the read-cycle. 
        /// </summary>
        public override void free()
        {
            if (started)
            {
                // Only a started board is reset. The board is always cancelled.
                VCIDriver.VCI_ResetBoard(handle);
            }
            thread.terminate();
            thread.waitForTermination();
            VCIDriver.VCI_CancelBoard(handle);
            // The handle may go to the next board, which a second free() would cancel.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer calls free() on the finalizer thread for a board that was not freed. A
        /// board whose constructor threw has no handle and no worker to free.
        /// </summary>
        ~CANBoardVCI2()
        {
            if (thread != null) free();
        }

        /// <summary>
        /// Sends the specied Data over the CAN-Bus
        /// </summary>
        /// <param name="data"></param>
        public unsafe override void sendObject(CANFrame data, object sender, bool callRXListeners)
        {
            // Fixed at 8 bytes. A data.length above 8 would index past the end of this array.
            byte[] d = new byte[8];
            for (int i = 0; i < data.length; i++)
            {
                d[i] = data.data[i];
            }
            byte length = (byte)data.length;
            uint id = (uint)data.cobId;
            // The TX timestamp is taken from the local clock, because this driver reports no
            // transmit time.
            data.timestamp = getTime();
            if (callRXListeners)
            {
                // TX listeners are told before the frame is queued, so they are notified even if
                // the send then throws.
                fireOnTXCan(data, sender);
            }

            if (data.rtr)
            {
                if (VCIDriver.VCI_RequestObj(handle, hTxQue, (UInt32)id, length) != 1)
                    throw new VCIException("Failed To Send Message");
            }
            else
            {
                fixed (byte* ptr = d)
                {
                    if (VCIDriver.VCI_TransmitObj(handle, hTxQue, (uint)id, length, ptr) != 1)
                        throw new VCIException("Failed To Send Message");
                }
            }

        }
         
        #region READ-Thread-stuff
		private CANBoardVCI2.WorkerThread thread;

#endregion

        /// <summary>
        /// Returns a short description.
        /// </summary>
        public override string getBoardDescription()
        {
            return "VCI2 Device (Handle:" + boardHandleNr + " / Channel:"+channel+")";
		}

        /// <summary>
        /// Returns a unique id for the board. If the user selects a board, the id will be saved.
        /// If the program will be restarted, the user should automaticly selects this board.
        /// If another board is invalid, a new select is required.
        /// </summary>
        /// <returns></returns>
        public override string getUniqueId()
        {
            return "vci2." + boardHandleNr;
        }

        /// <summary>
        /// Returns a list with every can board.
        /// Internal use only.
        /// </summary>
        /// <returns></returns>
        internal static LinkedList<BoardInfo> getAllBoards()
        {
            return XAT.getInfos();
        }

        /// <summary>
        /// Called from the driver's interrupt callback. It only signals the worker and does no
        /// reading there.
        /// </summary>
        private void dataInRXQueue()
        {
            if (allowRXQueueProcessing)
            {
                thread.wakeUp();
            }
        } // end method

        /// <summary>
        /// Returns the current Baudrate.
        /// </summary>
        /// <returns></returns>
        public override Baudrate getCurrentBaudrate()
        {
            return currentBaudrate;
        }


        #region Inner-Class: WorkerThread
        private partial class WorkerThread
        {
            private CANBoardVCI2 board;
            private System.Threading.Semaphore sem;
            private Thread thread;
            private bool terminated;

            public WorkerThread(CANBoardVCI2 board)
            {
                this.board = board;
                this.terminated = false;
                this.sem = new System.Threading.Semaphore(0, 1);
                this.thread = new Thread(new ThreadStart(execute));
            }

            /// <summary>
            /// Transformates the internal VCI2-struct-type into a CANFrame-type
            /// </summary>
            private unsafe CANFrame createFromVCI(ref VCI_CAN_OBJ obj)
            {
                CANFrame ret = new CANFrame();
                if (obj.sts != 0)
                {
                    Console.Error.WriteLine("obj.sts != 0");
                    Console.Error.WriteLine("DUMP of VCI_CAN_OBJ:");
                    Console.Error.WriteLine("Timestamp: 0x" + obj.time_stamp.ToString("X"));
                    Console.Error.WriteLine("MulitData: 0x" + obj.multiData.ToString("X"));
                    Console.Error.WriteLine("Status: 0x" + obj.sts.ToString("X"));
                    Console.WriteLine("obj.sts != 0");
                    Console.WriteLine("DUMP of VCI_CAN_OBJ:");
                    Console.WriteLine("Timestamp: 0x" + obj.time_stamp.ToString("X"));
                    Console.WriteLine("MulitData: 0x" + obj.multiData.ToString("X"));
                    Console.WriteLine("Status: 0x" + obj.sts.ToString("X"));
                }
                // The low four bits of multiData hold the length. Bit 0x10 is the RTR flag. A
                // length above 8 is clamped to 8.
                ret.length = (int)(obj.multiData % (1 << 4));
                if (ret.length > 8)
                {
                    ret.length = 8;
                    Console.Error.WriteLine("ret.Lenght > 8");
                    Console.Error.WriteLine("DUMP of VCI_CAN_OBJ:");
                    Console.Error.WriteLine("Timestamp: 0x" + obj.time_stamp.ToString("X"));
                    Console.Error.WriteLine("MulitData: 0x" + obj.multiData.ToString("X"));
                    Console.WriteLine("ret.Lenght > 8");
                    Console.WriteLine("DUMP of VCI_CAN_OBJ:");
                    Console.WriteLine("Timestamp: 0x" + obj.time_stamp.ToString("X"));
                    Console.WriteLine("MulitData: 0x" + obj.multiData.ToString("X"));
                }
                ret.rtr = (obj.multiData & 0x10) != 0;
                if (!ret.rtr)
                {
                    // RTR frames carry no data, so the data bytes are left untouched for them.
                    fixed (byte* ptr = &obj.a_data.FixedElementField)
                    {
                        for (int i = 0; i < ret.length; ++i)
                        {
                            ret.data[i] = ptr[i];
                        }
                        for (int i = ret.length; i < 8; i++)
                        {
                            ret.data[i] = 0;
                        }
                    }
                }
                ret.cobId = (int)obj.id;
                // Converts 10-us ticks to nanoseconds. For example, 5 ticks gives 1000 * 5 * 10 =
                // 50000 ns.
                ret.timestamp = 1000UL * obj.time_stamp * board.timestampResolution;
                return ret;
            } // end method

            /// <summary>
            /// Wake-up the thread
            /// </summary>
            public void wakeUp()
            {
                try
                {
                    // The semaphore has a maximum of 1, so repeated wake-ups before the worker
                    // runs fold into one. The full exception is expected when that happens.
                    sem.Release();
                }
                catch (System.Threading.SemaphoreFullException)
                {
                    /* ignore exception here. do anything*/
                }
            } // end method

            /// <summary>
            /// Stops the thread. It'll return in the next cycle.
            /// </summary>
            public void terminate()
            {
                // The flag is set before waking, so the worker leaves at its next check.
                terminated = true;
                wakeUp();
            }
            /// <summary>
            /// Starts the thread
            /// </summary>
            public void start()
            {
                thread.Start();
            }
            /// <summary>
            /// Waits until the thread is terminated
            /// </summary>
            public void waitForTermination()
            {
                // Join has no timeout. If the worker is blocked, free() blocks too. A worker that
                // was never started has nothing to wait for.
                if (thread.IsAlive) thread.Join();
            }
        } // end class - WorkerThread
        #endregion
    }
}
