namespace CAN.CANOpen {
	/// <summary>
	/// CANopen COB-IDs and NMT commands under the names the tracer's decoder uses; the values are
	/// those of Constants and NMT.
	/// </summary>
	public class CANOpenUtil {
		public const int SYNC_COBID = Constants.SYNC_COBID;
		public const int NMT_COBID = Constants.NMT_COMMANDS_COBID;
		public const int LSS_SLAVE = Constants.LSS_SLAVE_COBID;
		public const int LSS_MASTER = Constants.LSS_MASTER_COBID;

		public const byte NMT_START_COMMUNICATION = NMT.NMT_START;
		public const byte NMT_ENTER_PREOPERATIONAL = NMT.NMT_PREOP;
		public const byte NMT_RESET_NODE = NMT.NMT_RESET_NODE;
		public const byte NMT_RESET_COMMUNICATION = NMT.NMT_RESET_COMM;
	}

	/// <summary>
	/// LSS command specifiers (first data byte on 0x7E5 and 0x7E4), as LSS sends and matches them.
	/// </summary>
	public enum LSSCommandSpecifier : byte {
		SWITCH_MODE_GLOBAL = 0x04,
		CONFIGURE_NODE_ID = 0x11,
		CONFIGURE_BIT_TIMING_PARAMETERS = 0x13,
		ACTIVATE_BIT_TIMING_PARAMETER = 0x15,
		STORE_CONFIGURATION = 0x17,
		SWITCH_MODE_SELECTIVE_VENDOR_ID = 0x40,
		SWITCH_MODE_SELECTIVE_PRODUCT_CODE = 0x41,
		SWITCH_MODE_SELECTIVE_REVISION_NUMBER = 0x42,
		SWITCH_MODE_SELECTIVE_SERIAL_NUMBER = 0x43,
		SWITCH_MODE_SELECTIVE_RESPONSE = 0x44,
		IDENTIFY_REMOTE_VENDOR_ID = 0x46,
		IDENTIFY_REMOTE_PRODUCT_CODE = 0x47,
		IDENTIFY_REMOTE_REVISION_NUMBER_LOW = 0x48,
		IDENTIFY_REMOTE_REVISION_NUMBER_HIGH = 0x49,
		IDENTIFY_REMOTE_SERIAL_NUMBER_LOW = 0x4A,
		IDENTIFY_REMOTE_SERIAL_NUMBER_HIGH = 0x4B,
		INQUIRE_VENDOR_ID = 0x5A,
		INQUIRE_PRODUCT_CODE = 0x5B,
		INQUIRE_REVISION_NUMBER = 0x5C,
		INQUIRE_SERIAL_NUMBER = 0x5D,
		INQUIRE_NODE_ID = 0x5E
	}
}
