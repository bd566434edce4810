/*
 * Abstract base for CAN boards. Derived drivers implement start, free, sending, the baud rate
 * query and the description and id queries. This class keeps one event channel per notification
 * kind: received frame, transmitted frame, status, error and baud rate change. Each public event's
 * add and remove go to its own WeakEvent field, and drivers raise the events through the matching
 * fire methods. It also keeps a nanosecond clock that counts from the last startTimer call, plus
 * any offset a driver adds with correctBy.
 */
using System;
using System.Diagnostics;

namespace CAN
{
    /// <summary>
    /// The Base Class Of All CAN Boards. This class cannot be instanced, 
    /// only derived and instanced derived objects via Driver Interface.
    /// </summary>
    public abstract class CANBoard
    {
        public enum BoxStatus { Start, Reset, Stop }
        public enum CanError { NoError, Stuff, Form, Acknowledge, Bit, Crc = 6, Other = 7};
        /// <summary>
        /// Flag values combine bitwise. For example, a pending transmission together with an
        /// overrun is TXPending | Overrun, numeric value 3, and OK (0) means no bit is set.
        /// </summary>
        [Flags]
        public enum CanStatus {OK = 0, TXPending = 1, Overrun = 2, ErrLimit = 4, BusOff = 8, InInit = 16};
        
        private WeakEvent _onRXCan = new WeakEvent();
        private WeakEvent _onTXCan = new WeakEvent();
        private WeakEvent _onStatusChange = new WeakEvent();
        private WeakEvent _onErrorCan = new WeakEvent();
        private WeakEvent _onBaudrateChange = new WeakEvent();
        private Stopwatch timer = new Stopwatch();
        /// <summary>
        /// Nanosecond offset added to every getTime result. correctBy accumulates into it, and
        /// nothing here resets it, not even startTimer.
        /// </summary>
        private long correction = 0;
        public abstract void start(Baudrate baudrate);
        public abstract Baudrate getCurrentBaudrate();
        public abstract void free();
        public abstract void sendObject(CANFrame data, object sender, bool callRXListeners);
        public abstract string getBoardDescription();

        public delegate void onRXCanHandler(CANFrame data, object sender);
        public delegate void onTXCanHandler(CANFrame data, object sender);
        public delegate void onStatusChangeHandler(BoxStatus boxStatus, CanStatus canStatus);
        public delegate void onErrorCanHandler(CanError errorType, ulong timeStampNs);
        public delegate void onBaudrateChangeHandler(Baudrate newBaudrate, Baudrate oldBaudrate);

        public abstract string getUniqueId();

        public event onRXCanHandler onRXCan
        {
            add { _onRXCan.add(value); }
            remove { _onRXCan.remove(value); }
        }

        public int RxHandlerCounter { get { return _onRXCan.RegisteredEvents; } }

        /// <summary>
        /// Writes the holders of all five event channels to the console, in the order transmit,
        /// receive, error, status, baud rate.
        /// </summary>
        public void PrintEventHandlers()
        {
            Console.WriteLine("TX-EVENTS");
            Console.WriteLine("=========");
            _onTXCan.PrintEventHolders();
            Console.WriteLine("RX-EVENTS");
            Console.WriteLine("=========");
            _onRXCan.PrintEventHolders();
            Console.WriteLine("ER-EVENTS");
            Console.WriteLine("=========");
            _onErrorCan.PrintEventHolders();
            Console.WriteLine("ST-EVENTS");
            Console.WriteLine("=========");
            _onStatusChange.PrintEventHolders();
            Console.WriteLine("BD-EVENTS");
            Console.WriteLine("=========");
            _onBaudrateChange.PrintEventHolders();
        }

        public event onTXCanHandler onTXCan
        {
            add { _onTXCan.add(value); }
            remove { _onTXCan.remove(value); }
        }

        public event onErrorCanHandler onErrorCan
        {
            add { _onErrorCan.add(value); }
            remove { _onErrorCan.remove(value); }
        }
        
        public event onStatusChangeHandler onStatusChange
        {
            add { _onStatusChange.add(value); }
            remove { _onStatusChange.remove(value); }
        }

        public int TxHandlerCounter { get { return _onTXCan.RegisteredEvents; } }

        public event onBaudrateChangeHandler onBaudrateChange
        {
            add { _onBaudrateChange.add(value); }
            remove { _onBaudrateChange.remove(value); }
        }
        
        public void fireOnBaudrateChange(Baudrate newBaudrate, Baudrate oldBaudrate)
        {
            _onBaudrateChange.fire(newBaudrate, oldBaudrate);
        }

        public void fireOnStatusChange(BoxStatus boxStatus, CanStatus canStatus)
        {
            _onStatusChange.fire(boxStatus, canStatus);
        }

        public void fireOnErrorCan(CanError error, ulong timeStampNs)
        {
            _onErrorCan.fire(error, timeStampNs);
        }

        public void fireOnRXCan(CANFrame data, Object sender)
        {
            _onRXCan.fire(data, sender);
        }

        public void fireOnTXCan(CANFrame data, Object sender)
        {
            _onTXCan.fire(data, sender);
        }

        /// <summary>
        /// Sends with no sender object and with callRXListeners set to true.
        /// </summary>
        public void sendObject(CANFrame data)
        {
            sendObject(data, null, true);
        }

        /// <summary>
        /// Reset before Start makes the count begin at zero; Start alone would resume from the
        /// previous elapsed time.
        /// </summary>
        public void startTimer()
        {
            timer.Reset();
            timer.Start();
        }

        /// <summary>
        /// Converts stopwatch ticks to nanoseconds in double arithmetic, adds the correction and
        /// casts to ulong. Example: with Stopwatch.Frequency 10,000,000 and 25,000 elapsed ticks,
        /// 1e9 * 25,000 / 10,000,000 = 2,500,000 ns; a correction of 1,000 gives 2,501,000. Before
        /// startTimer, only the correction is returned.
        /// </summary>
        public ulong getTime()
        {
            return (ulong)(correction + 1e9 * timer.ElapsedTicks / Stopwatch.Frequency);
        }

        /// <summary>
        /// Positive and negative shifts add up across calls.
        /// </summary>
        protected void correctBy(long cor)
        {
            correction += cor;
        }
    }
}
