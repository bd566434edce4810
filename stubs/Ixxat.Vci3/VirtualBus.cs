// Stand-in for the vendor's VCI3 device driver and CAN hardware: one virtual device with two CAN
// controllers on one in-process bus, shared with the simulated CANopen node (SimulatedNode.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Ixxat.Vci3.Bal.Can;

namespace Ixxat.Vci3
{
    /// <summary>Anything attached to the virtual bus: channel sockets and simulated nodes.</summary>
    internal interface IBusListener
    {
        void receive(CanMessage message);
    }

    /// <summary>The wire: every frame sent reaches every other attached listener.</summary>
    internal class VirtualBus
    {
        private List<IBusListener> listeners = new List<IBusListener>();

        public void attach(IBusListener listener)
        {
            lock (this) listeners.Add(listener);
        }

        public void detach(IBusListener listener)
        {
            lock (this) listeners.Remove(listener);
        }

        public void transmit(CanMessage message, IBusListener source)
        {
            // The wire carries a frame to each attached listener whatever bitrate or mode each
            // port holds; real CAN controllers set to different bitrates cannot exchange frames,
            // but this stub stores the bitrate given to InitLine and never compares it.
            message.FrameType = CanMsgFrameType.Data;
            message.SelfReceptionRequest = false;
            lock (this)
            {
                foreach (IBusListener l in listeners.ToArray())
                {
                    if (l != source) l.receive(message);
                }
            }
        }
    }

    /// <summary>One CAN controller of the device: line state, mode and the single control socket.</summary>
    internal class VirtualPort
    {
        public const uint CLOCK_FREQUENCY = 8000000;
        public const uint TIMESTAMP_DIVISOR = 8;
        public bool lineStarted;
        public bool controlOpen;
        public CanOperatingModes mode;
        public CanBitrate bitrate;
        public List<CanChannel> channels = new List<CanChannel>();
        private Stopwatch clock = Stopwatch.StartNew();

        public uint getTimeStamp()
        {
            return (uint)(clock.ElapsedTicks * (CLOCK_FREQUENCY / TIMESTAMP_DIVISOR) / Stopwatch.Frequency);
        }

        public void restartClock()
        {
            clock.Restart();
        }

        public void putInfo(CanMsgInfoValue info)
        {
            CanMessage msg = new CanMessage();
            msg.FrameType = CanMsgFrameType.Info;
            msg.DataLength = 1;
            msg[0] = (byte)info;
            lock (this)
            {
                foreach (CanChannel c in channels.ToArray()) c.put(msg);
            }
        }
    }

    internal class VirtualDevice : IVciDevice, IBalObject
    {
        private static VirtualDevice device;
        public VirtualBus bus = new VirtualBus();
        public VirtualPort[] ports = new VirtualPort[] { new VirtualPort(), new VirtualPort() };

        public static VirtualDevice getDevice()
        {
            lock (typeof(VirtualDevice))
            {
                if (device == null)
                {
                    device = new VirtualDevice();
                    SimulatedNode.attachTo(device.bus);
                }
                return device;
            }
        }

        public string[] Equipment
        {
            get { return new string[] { "CAN 0", "CAN 1" }; }
        }

        public string Description
        {
            get { return "Virtual CAN Interface"; }
        }

        public object UniqueHardwareId
        {
            get { return "VIRTUAL-0001"; }
        }

        public IBalObject OpenBusAccessLayer()
        {
            return this;
        }

        public object OpenSocket(byte portNo, Type socketType)
        {
            if (portNo >= ports.Length) throw new ArgumentOutOfRangeException("portNo");
            VirtualPort port = ports[portNo];
            if (socketType == typeof(ICanChannel)) return new CanChannel(this, port);
            if (socketType == typeof(ICanControl))
            {
                lock (port)
                {
                    if (port.controlOpen) throw new InvalidOperationException("The control of channel " + portNo + " is in use");
                    port.controlOpen = true;
                }
                return new CanControl(port);
            }
            throw new NotSupportedException(socketType.ToString());
        }
    }

    internal class CanControl : ICanControl
    {
        private VirtualPort port;

        public CanControl(VirtualPort port)
        {
            this.port = port;
        }

        public void InitLine(CanOperatingModes operatingMode, CanBitrate bitrate)
        {
            check();
            port.lineStarted = false;
            port.mode = operatingMode;
            port.bitrate = bitrate;
            port.putInfo(CanMsgInfoValue.Reset);
        }

        public void StartLine()
        {
            check();
            port.restartClock();
            port.lineStarted = true;
            port.putInfo(CanMsgInfoValue.Start);
        }

        public void StopLine()
        {
            check();
            port.lineStarted = false;
            port.putInfo(CanMsgInfoValue.Stop);
        }

        private void check()
        {
            if (port == null) throw new ObjectDisposedException("CanControl");
        }

        public void Dispose()
        {
            if (port == null) return;
            lock (port) port.controlOpen = false;
            port = null;
        }
    }

    /// <summary>A channel socket: receive FIFO with threshold event, writer onto the bus.</summary>
    internal class CanChannel : ICanChannel, IBusListener
    {
        private VirtualDevice device;
        private VirtualPort port;
        private Queue<CanMessage> fifo = new Queue<CanMessage>();
        private int fifoSize = 1;
        private bool active;
        private AutoResetEvent readEvent;
        private ushort threshold = 1;

        public CanChannel(VirtualDevice device, VirtualPort port)
        {
            this.device = device;
            this.port = port;
            lock (port) port.channels.Add(this);
        }

        public void Initialize(ushort receiveFifoSize, ushort transmitFifoSize, bool exclusive)
        {
            // Only the receive FIFO size is kept: transmitFifoSize and exclusive are ignored, so
            // frames go straight onto the bus with no transmit queue, and an exclusive channel
            // does not keep other channel sockets off the controller.
            fifoSize = receiveFifoSize;
        }

        public void Activate()
        {
            if (active) return;
            active = true;
            device.bus.attach(this);
        }

        public void Deactivate()
        {
            if (!active) return;
            active = false;
            device.bus.detach(this);
        }

        public uint ClockFrequency
        {
            get { return VirtualPort.CLOCK_FREQUENCY; }
        }

        public uint TimeStampCounterDivisor
        {
            get { return VirtualPort.TIMESTAMP_DIVISOR; }
        }

        public ICanMessageWriter GetMessageWriter()
        {
            return new Writer(this);
        }

        public ICanMessageReader GetMessageReader()
        {
            return new Reader(this);
        }

        private class Writer : ICanMessageWriter
        {
            private CanChannel channel;

            public Writer(CanChannel channel)
            {
                this.channel = channel;
            }

            public bool SendMessage(CanMessage message)
            {
                return channel != null && channel.send(message);
            }

            public void Dispose()
            {
                channel = null;
            }
        }

        private class Reader : ICanMessageReader
        {
            private CanChannel channel;

            public Reader(CanChannel channel)
            {
                this.channel = channel;
            }

            public ushort Threshold
            {
                get { return channel.threshold; }
                set { channel.threshold = value; }
            }

            /// <summary>Frames queued before the event is assigned signal it at once, as later ones do.</summary>
            public void AssignEvent(AutoResetEvent autoResetEvent)
            {
                lock (channel.fifo)
                {
                    channel.readEvent = autoResetEvent;
                    if (channel.fifo.Count >= channel.threshold) autoResetEvent.Set();
                }
            }

            public int ReadMessages(CanMessage[] messages)
            {
                return channel.read(messages);
            }

            public void Dispose()
            {
                lock (channel.fifo) channel.readEvent = null;
            }
        }

        /// <summary>Frames from the bus arrive only while this controller's line runs.</summary>
        public void receive(CanMessage message)
        {
            if (port.lineStarted) put(message);
        }

        /// <summary>Queues a message stamped with the port's tick count; a full FIFO drops it.</summary>
        public void put(CanMessage message)
        {
            message.TimeStamp = port.getTimeStamp();
            lock (fifo)
            {
                if (fifo.Count >= fifoSize) return;
                fifo.Enqueue(message);
                if (fifo.Count >= threshold && readEvent != null) readEvent.Set();
            }
        }

        /// <summary>
        /// Puts the frame on the bus unless the line is stopped or listen-only; a self-reception
        /// request comes back to this channel with the flag still set.
        /// </summary>
        private bool send(CanMessage message)
        {
            if (!active || !port.lineStarted || (port.mode & CanOperatingModes.ListOnly) != 0) return false;
            if (message.ExtendedFrameFormat && (port.mode & CanOperatingModes.Extended) == 0) return false;
            if (message.SelfReceptionRequest)
            {
                CanMessage echo = message;
                echo.FrameType = CanMsgFrameType.Data;
                put(echo);
            }
            device.bus.transmit(message, this);
            return true;
        }

        private int read(CanMessage[] messages)
        {
            lock (fifo)
            {
                int count = 0;
                while (count < messages.Length && fifo.Count > 0)
                {
                    messages[count++] = fifo.Dequeue();
                }
                if (fifo.Count >= threshold && readEvent != null) readEvent.Set();
                return count;
            }
        }

        public void Dispose()
        {
            Deactivate();
            lock (port) port.channels.Remove(this);
        }
    }
}
