/*
 * Holds CANopen numbers used across the stack. Each service base times ADDRESS_SPACE (128) gives
 * the start of that service's COB-ID range, and the two masks split a COB-ID into its service part
 * and its node id.
 */
namespace CAN.CANOpen {
	/// <summary>
	/// Some constants of the CANopen protocol
	/// </summary>
	public class Constants {
		public const int EMERGENCY_BASE = 1;
		public const int SRDO_BASE = 2;
		public const int PDO_BASE = 3;
		public const int PDO_COUNT = 4;

		public const int SDO_TX_BASE = 12;
		public const int SDO_RX_BASE = 11;

		public const int GUARDING_BASE = 14;

		public const int ADDRESS_SPACE = 128;
		public const int SYNC_COBID = 128;
		public const int LSS_MASTER_COBID = 2021;
		public const int LSS_SLAVE_COBID = 2020;
		public const int NMT_COMMANDS_COBID = 0;
		public const int ADDRESS_SPACE_MASK = 127;
		/// <summary>
		/// Keeps every bit above the low seven, so (cobId &amp; SERVICE_MASK) equals base*128 for
		/// any node; e.g. 0x8A &amp; SERVICE_MASK = 0x80.
		/// </summary>
		public const int SERVICE_MASK = 0x7FFFFF80;
	}
}
