using System;

namespace CAN
{
    /// <summary>
    /// One interface found by a driver, as listed by SelectBoxDialog. ToString() is the list text.
    /// </summary>
    public interface ICANBoardDescription
    {
        /// <summary>
        /// One entry per channel; true means the channel is free and createBoard may use it.
        /// </summary>
        bool[] getChannelStates();

        int getFreeChannels();

        string getDescription();

        string getUniqueId();

        /// <summary>
        /// Returns a board for the channel that is not started yet, or null.
        /// </summary>
        CANBoard createBoard(int channel);
    }
}
