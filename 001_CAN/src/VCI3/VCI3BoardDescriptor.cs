/*
 * Lists every device that the VCI3 device manager reports, offering each device twice: once for
 * normal use and once in listen-only mode. scanForBoards probes each channel by opening its
 * control socket and disposing it at once. A channel whose socket opens is marked free in both
 * descriptors, and one that throws stays unavailable. createBoard then opens a CANBoardVCI3 on the
 * chosen channel, passing the descriptor's listen-only flag.
 */
using System;
using System.Collections.Generic;
using Ixxat.Vci3;
using Ixxat.Vci3.Bal.Can;

namespace CAN.VCI3
{
    public class VCI3BoardDescriptor : ICANBoardDescription
    {
        private IVciDevice device;
        private bool[] channelStates;
        private bool isReadOnly;

        public static List<ICANBoardDescription> scanForBoards()
        {
            List<ICANBoardDescription> ret = new List<ICANBoardDescription>();

            foreach (IVciDevice device in VciServer.GetDeviceManager().GetDeviceList())
            {
                // Both descriptors start with every channel false; the loop below marks the usable
                // ones.
                VCI3BoardDescriptor boardAll = new VCI3BoardDescriptor(device, device.Equipment.Length, false, false);
                VCI3BoardDescriptor boardListen = new VCI3BoardDescriptor(device, device.Equipment.Length, false, true);

                for (int i = 0; i < device.Equipment.Length; ++i)
                {
                    try
                    {
                        // A channel counts as free only if its control socket can be opened right
                        // now; if opening throws, the entry stays false.
                        ICanControl controller = device.OpenBusAccessLayer().OpenSocket((byte)i, typeof(ICanControl)) as ICanControl;
                        controller.Dispose();
                        boardAll.channelStates[i] = true;
                        boardListen.channelStates[i] = true;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
                ret.Add(boardAll);
                ret.Add(boardListen);
            }

            return ret;
        }

        private VCI3BoardDescriptor(IVciDevice device, int channelCount, bool available, bool isReadOnly)
        {
            this.device = device;
            channelStates = new bool[channelCount];
            for (int i = 0; i < channelCount; ++i)
            {
                channelStates[i] = available;
            }
            this.isReadOnly = isReadOnly;
        }

        public bool[] getChannelStates()
        {
            // Returns the internal array itself, so a caller's changes show up in getFreeChannels.
            return channelStates;
        }

        public int getFreeChannels()
        {
            int count = 0;
            // Counts the true entries; for example, [true, false, true] gives 2.
            foreach (bool state in channelStates)
            {
                if (state) ++count;
            }
            return count;
        }

        public string getDescription()
        {
            return device.Description;
        }

        public string getDriverType()
        {
            return "VCI3";
        }

        public string getUniqueId()
        {
            String res = (String)device.UniqueHardwareId.ToString();
            // Leading and trailing NUL and space characters are stripped from the hardware id
            // text.
            res = res.Trim(new char[2] { '\0', ' ' });
            return "vci3." + res;
        }

        public CANBoard createBoard(int channel)
        {
            // isReadOnly becomes the board's listOnlyMode, which adds ListOnly to the operating
            // mode in start().
            return new CANBoardVCI3(device, channel, isReadOnly);
        }

        public override String ToString()
        {
             if(!isReadOnly)
                return getDescription()+", " + getFreeChannels()+" Channels free";
             else
                return getDescription() + " - listen only, " + getFreeChannels() + " Channels free";
        }
    }
}
