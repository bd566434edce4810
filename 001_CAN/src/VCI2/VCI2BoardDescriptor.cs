using System;
using System.Collections.Generic;

namespace CAN.VCI2
{
    /// <summary>
    /// Describes one VCI2 board from the registry scan. It probes no channels.
    /// </summary>
    public class VCI2BoardDescriptor: ICANBoardDescription
    {
        private BoardInfo info;

        /// <summary>
        /// Returns a list with every can board. VCI2 only - scans every Xt-Board-Card-Entry within the registry.
        /// </summary>
        /// <returns>LinkedList With ICANBoardDescription</returns>
        public static List<ICANBoardDescription> scanForBoards()
        {
            List<ICANBoardDescription> ret = new List<ICANBoardDescription>();
            foreach(BoardInfo info in XAT.getInfos())
            {
                ret.Add(new VCI2BoardDescriptor(info));
            }
            return ret;
        }

        private VCI2BoardDescriptor(BoardInfo info)
        {
            this.info = info;
        }

        /// <summary>
        /// Returns the states of every CAN-Controllerchannel. If this Channel can be used by createBoard(), it returns true.
        /// </summary>
        /// <returns>bool[]</returns>
        public bool[] getChannelStates()
        {
            // Every channel is reported as free without being checked, so createBoard can still
            // fail in the CANBoardVCI2 constructor.
            bool[] ret = new bool[info.totalChannelCount];
            for (int i = 0; i < info.totalChannelCount; ++i)
            {
                ret[i] = true;
            }
            return ret;
        }

        /// <summary>
        /// returns amount of free can-channels. 
        /// </summary>
        /// <returns>free can-channels</returns>
        public int getFreeChannels()
        {
            // Equals the total channel count. A board that could not be prepared during the scan
            // reports 0.
            return info.totalChannelCount;
        }

        /// <summary>
        /// See: CANBoardDescription.getDescription()
        /// </summary>
        /// <returns></returns>
        public string getDescription()
        {
            return info.name;
        }

        /// <summary>
        /// See: CANBoardDescription.getUniqueId()
        /// </summary>
        /// <returns></returns>
        public string getUniqueId()
        {
            // Built from the board number, as in CANBoardVCI2.getUniqueId, so saved ids match.
            return "vci2." + info.nr;
        }

        /// <summary>
        /// See: CANBoardDescription.createBoard(int channel)
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public CANBoard createBoard(int channel)
        {
            return new CANBoardVCI2(info.nr, info.type, channel);
        }

        /// <summary>
        /// Returns short description.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return getDescription()+"(Install VCI3.2 Drivers!) "+getFreeChannels() + " Channels free";
        }

    }
}
