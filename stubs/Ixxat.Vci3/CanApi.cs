// Stand-in for the vendor's VCI3 .NET API (namespace Ixxat.Vci3.Bal.Can): only the members that
// 001_CAN/src/VCI3 calls. The sockets behind these interfaces are in VirtualBus.cs.
using System;
using System.Threading;

namespace Ixxat.Vci3.Bal.Can
{
    public interface ICanChannel : IDisposable
    {
        void Initialize(ushort receiveFifoSize, ushort transmitFifoSize, bool exclusive);
        void Activate();
        void Deactivate();
        ICanMessageWriter GetMessageWriter();
        ICanMessageReader GetMessageReader();
        uint ClockFrequency { get; }
        uint TimeStampCounterDivisor { get; }
    }

    public interface ICanControl : IDisposable
    {
        void InitLine(CanOperatingModes operatingMode, CanBitrate bitrate);
        void StartLine();
        void StopLine();
    }

    public interface ICanMessageWriter : IDisposable
    {
        bool SendMessage(CanMessage message);
    }

    public interface ICanMessageReader : IDisposable
    {
        ushort Threshold { get; set; }
        void AssignEvent(AutoResetEvent autoResetEvent);
        int ReadMessages(CanMessage[] messages);
    }

    public enum CanMsgFrameType : byte
    {
        Data = 0,
        Info = 1,
        Error = 2,
        Status = 3
    }

    public enum CanMsgInfoValue : byte
    {
        Start = 1,
        Stop = 2,
        Reset = 3
    }

    [Flags]
    public enum CanOperatingModes : byte
    {
        Standard = 0x01,
        Extended = 0x02,
        ErrFrame = 0x04,
        ListOnly = 0x08
    }

    public struct CanBitrate
    {
        private byte btr0;
        private byte btr1;

        public CanBitrate(byte btr0, byte btr1)
        {
            this.btr0 = btr0;
            this.btr1 = btr1;
        }

        public override string ToString()
        {
            return "BTR0=0x" + btr0.ToString("X2") + " BTR1=0x" + btr1.ToString("X2");
        }
    }

    public struct CanMessage
    {
        private ulong data;

        public uint Identifier { get; set; }
        public byte DataLength { get; set; }
        public bool RemoteTransmissionRequest { get; set; }
        public bool ExtendedFrameFormat { get; set; }
        public bool SelfReceptionRequest { get; set; }
        public CanMsgFrameType FrameType { get; internal set; }
        /// <summary>Ticks of ClockFrequency / TimeStampCounterDivisor since the line started.</summary>
        public uint TimeStamp { get; internal set; }

        public byte this[int index]
        {
            get
            {
                if (index < 0 || index > 7) throw new IndexOutOfRangeException();
                return (byte)(data >> (index * 8));
            }
            set
            {
                if (index < 0 || index > 7) throw new IndexOutOfRangeException();
                data = (data & ~(0xFFUL << (index * 8))) | ((ulong)value << (index * 8));
            }
        }

        public override string ToString()
        {
            string s = FrameType + " ID=0x" + Identifier.ToString("X") + (ExtendedFrameFormat ? "x" : "") + (RemoteTransmissionRequest ? " RTR" : "") + " DLC=" + DataLength + " :";
            for (int i = 0; i < DataLength && i < 8; i++) s += " " + this[i].ToString("X2");
            return s + " @" + TimeStamp;
        }
    }
}
