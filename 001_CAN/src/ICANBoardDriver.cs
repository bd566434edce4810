using System;
using System.Collections.Generic;

namespace CAN
{
    /// <summary>
    /// A board driver plug-in. SelectBoxDialog.getBoards creates every implementation with a
    /// public parameterless constructor it finds in the startup folder.
    /// </summary>
    public interface ICANBoardDriver
    {
        List<ICANBoardDescription> listBoards();

        String getDriverName();

        String getDescription();

        /// <summary>
        /// Drivers with a higher priority are searched and listed first.
        /// </summary>
        double getDriverPriority();
    }
}
