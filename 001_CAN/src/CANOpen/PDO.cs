namespace CAN.CANOpen {
    public class PDO : FrameBufferMulipleMasks {

        public delegate bool pdoAcceptFilter(int nodeId, int pdoNr, bool tx);

        public const int PDO_DIRECTION_RX = 0;
        public const int PDO_DIRECTION_TX = 1;

        public const int PDO_1_OFFSET=0;
        public const int PDO_2_OFFSET=2;
        public const int PDO_3_OFFSET=4;
        public const int PDO_4_OFFSET=6;

        public const int PDO_COUNT=4;

        /// <summary>
        /// Creates an instance of the PDO stack. 
        /// By default, a message filter is defined for all PDOs except the NMT messages, SDO and emergency messages.
        /// </summary>
        public PDO(CANBoard board):base(board, BufferTypeEn.RXTX) {
            // Drops the accept-all mask from the base constructor before adding the PDO services.
            ClearAcceptanceMasks();
            // Eight services, 3 to 10, cover the four PDOs in both directions: COB-IDs 0x180 to
            // 0x57F.
            for (int pdo = 0; pdo < 4 * 2; pdo++) {
                AddAcceptanceMask(new FilterMask(CANOpen.Constants.SERVICE_MASK, ((Constants.PDO_BASE + pdo) * Constants.ADDRESS_SPACE)));
            }
        }

        public void sendPDO(int node, int direction, int pdoNr, CANData data) {
			CANFrame frame=new CANFrame(data);
            // pdoNr counts from 1, e.g. node 5, PDO 2, TX direction gives 5 + (2+1+3)*128 = 0x305.
            frame.cobId = node + ( ( ( (pdoNr - 1) * 2 + direction) + 3) * Constants.ADDRESS_SPACE); 
            board.sendObject(frame);
        }
    }
}
