using System;

namespace CAN
{
    /// <summary>
    /// Struktur, um die CAN-Nachrichten zu speichern
    /// </summary>
    public class CANFrame : CANData
    {
        /// <summary>
        /// Wurde ein Remote-Frame übergeben?
        /// </summary>
        public Boolean rtr;

        /// <summary>
        /// Extended-Frame-Flag gesetzt?
        /// </summary>
        public Boolean extendedFrame;

        /// <summary>
        /// CAN-ID oder COB-ID des CAN-Netzwerks
        /// </summary>
        public int cobId;

        /// <summary>
        /// Zeitstempel des Frames
		/// <para>Deprecated?</para>
        /// </summary>
        public UInt64 timestamp;

        /// <summary>
        /// Overridden method for ToString to give a readable output of the content
        /// </summary>
        /// <returns>Readable output of frame content</returns>
        public override string ToString()
        {
            // RTR frames show only the DLC; the others append the hex payload.
            String res = "0x" + cobId.ToString("X");
            if (this.extendedFrame) { res += "(Ext)"; }
            if (this.rtr)
            {
                return res + "DLC: " + this.length;
            }
            return res + base.ToString();
        }

        /// <summary>
        /// Copies payload, RTR flag, id, extended flag and timestamp.
        /// </summary>
        public CANFrame(CANFrame copy)
            : base(copy)
        {
            this.rtr = copy.rtr;
            this.cobId = copy.cobId;
            this.extendedFrame = copy.extendedFrame;
            this.timestamp = copy.timestamp;
        }

        /// <summary>
        /// From plain data: id 0, both flags false, timestamp 0.
        /// </summary>
        public CANFrame(CANData copy)
            : base(copy)
        {
        }

        public CANFrame()
        {
        }
    }
}
