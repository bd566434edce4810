using System;
using System.Collections.Generic;

namespace CAN.VCI2
{
    /// <summary>
    /// The legacy VCI2 driver. Its 0.6 priority ranks it below VCI3's 0.8.
    /// </summary>
    public class VCI2Driver: ICANBoardDriver
    {
        /// <summary>
        /// Returns a list with every can board. VCI2 only - scans every Xt-Board-Card-Entry within the registry.
        /// </summary>
        /// <returns>LinkedList With ICANBoardDescription</returns>
        public List<ICANBoardDescription> listBoards()
        {
            return VCI2BoardDescriptor.scanForBoards();
        }

        /// <summary>
        /// VCI2 driver
        /// </summary>
        /// <returns></returns>
        public String getDriverName()
        {
            return "VCI2 (Vci11un6.dll)";
        }

        /// <summary>
        /// Returns a short description of this driver
        /// </summary>
        /// <returns></returns>
        public String getDescription()
        {
            return "This driver implements a VCI2 CAN Board";
        }

        public double getDriverPriority()
        {
            return 0.6;
        }
    }
}
