/*
 * Builds a new NetscanWindow bound to the given CANBoard on each create call, and describes the
 * tool by the name "Netscan" and priority 0.9.
 */
using CAN;

namespace CANMaster
{
    public class NetscanWindowFactory : IToolFactory, IToolInformation
    {
        #region IToolFactory Members

        public ITool create(CANBoard board)
        {
            return new NetscanWindow(board);
        }

        #endregion

        #region IToolInformation Members

        public string getName()
        {
            return "Netscan";
        }

        public double getPriority()
        {
            return 0.9;
        }

        #endregion
    }
}
