using System;

namespace CANMaster
{
    /// <summary>
    /// The snap grid in pixels used for placing, moving, resizing and duplicating objects. It starts
    /// at 10 because the Grid menu item starts checked; unchecked gives 5. It is a divisor, so it is
    /// never 0.
    /// </summary>
    public static class Grid
    {
        private static int globalGrid = 10;

        public static int GlobalGrid
        {
            get { return globalGrid; }
            set { globalGrid = value; }
        }
    }
}
