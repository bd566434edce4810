/*
 * Exposes VCI3 boards through the board-driver interface: listBoards delegates to
 * VCI3BoardDescriptor.scanForBoards, and the priority of 0.8 ranks this driver above the VCI2
 * driver's 0.6.
 */
using System;
using System.Collections.Generic;

namespace CAN.VCI3
{
    public class VCI3Driver : ICANBoardDriver
    {
        public List<ICANBoardDescription> listBoards()
        {
            return VCI3BoardDescriptor.scanForBoards();
        }

        public String getDriverName()
        {
            return "VCI3";
        }

        public String getDescription()
        {
            return "This driver implements a VCI3 CAN Board";
        }
        
        public double getDriverPriority()
        {
            return 0.8;
        }
    }
}
