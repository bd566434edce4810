/*
 * Acts as a CAN tool factory that builds FirmwareMaster tools for a board and reports their name
 * and priority.
 */
namespace FirmwareMaster
{
    public class FirmwareMasterFactory : CAN.IToolFactory, CAN.IToolInformation
    {
        #region IToolFactory Members

        /// <summary>
        /// Each call builds a new tool bound to the given board.
        /// </summary>
        public CAN.ITool create(CAN.CANBoard board) { return new FirmwareMaster(board); }

        #endregion

        #region IToolInformation Members

        public string getName() { return "FirmwareMaster"; }
        public double getPriority() { return 0.55; }
        #endregion
    }
}
