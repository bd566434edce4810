/*
 * Turns received CANopen emergency frames into OnEmergency events. Through the inherited buffer,
 * it also queues every matching frame from both the receive and the transmit side. The constructor
 * narrows the buffer's mask to the emergency range and hooks the board's receive event separately,
 * and both paths go through the overridden filter. A static table, built once in the type
 * initializer, maps 16-bit emergency codes to text. getEmergencyCode scans that table in insertion
 * order, so the first entry whose masked code matches wins.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CAN.CANOpen {
	/// <summary>
	/// Decodes emergency frames (COB-ID 0x81 to 0xFF) and fires OnEmergency; the base buffer also
	/// queues the same frames.
	/// </summary>
	public class Emergency:FrameBuffer {
		/// <summary>
		/// Code and mask pair for the lookup table: a code matches when (code &amp; mask) ==
		/// entry.code, so mask 0xFF00 covers a whole high-byte group and 0xFFFF one exact code.
		/// </summary>
		private struct EmergencyCodeEntry {
			public ushort code;
			public ushort mask;
			public string description;

			public EmergencyCodeEntry(ushort code, ushort mask, string description) {
				this.code=code;
				this.mask=mask;
				this.description=description;
			}
		}

		public delegate void OnEmergencyMessageHandler(int nodeId, byte errorRegister, ushort emergencyCode, byte[] manufactorData);
		/// <summary>
		/// Holds the handlers behind OnEmergency; add and remove forward to it, and board_onRXCan
		/// raises it through fire.
		/// </summary>
		WeakEvent onEmergency=new WeakEvent();

		public event OnEmergencyMessageHandler OnEmergency {
			add { onEmergency.add(value); }
            remove { onEmergency.remove(value); }
		}

		/// <summary>
		/// Filled only by the static constructor and read by getEmergencyCode; the order of entries
		/// decides which description wins when several would match.
		/// </summary>
		private static LinkedList<EmergencyCodeEntry> emergencyCodes;

		public Emergency(CANBoard board) : base(board) {

            // Accepts COB-IDs 0x80 to 0xFF, since SERVICE_MASK strips the node bits and the rest
            // must equal 1*128. Before this line the base constructor's accept-all mask is in
            // force, so early frames pass only the node-0 check.
            UpdateMask(new FilterMask(CANOpen.Constants.SERVICE_MASK, Constants.EMERGENCY_BASE * Constants.ADDRESS_SPACE));
			// A subscription separate from the buffer's own: the buffer queues frames while this
			// handler decodes them and raises the event, and only received frames are decoded.
			board.onRXCan+=new CAN.CANBoard.onRXCanHandler(board_onRXCan);
		}

		/// <summary>
		/// 0x080 is SYNC, not an emergency of node 0.
		/// </summary>
		protected override bool filterFunction(CANFrame data) {
			// Both the queue and board_onRXCan go through this override, so the exclusion applies
			// to each; e.g. 0x80 % 128 == 0 is dropped while 0x85 becomes node 5.
			return base.filterFunction(data) && (data.cobId % Constants.ADDRESS_SPACE) != 0;
		}

		private void board_onRXCan(CANFrame data, object sender) {
            if (!filterFunction(data))
				return;

			// Bytes 3 to 7 of the data array become the five manufacturer-specific bytes passed to
			// handlers.
			byte[] mData=new byte[5];
			for (int i=0; i<5; i++) {
				mData[i]=data.data[i+3];
			}

			// Arguments follow the delegate's order: node id from the low seven COB-ID bits, error
			// register from getValue(2,1), emergency code from getValue(0,2) cast to ushort, then
			// the copied bytes.
			onEmergency.fire(new object[] {
				data.cobId%Constants.ADDRESS_SPACE,
				(byte)data.getValue(2,1),
				(ushort)data.getValue(0,2),
				mData
			});
		}

		public override void Dispose() {
			// Must come before base.Dispose, which sets board to null; in the other order this
			// line would throw NullReferenceException.
			board.onRXCan-=new CAN.CANBoard.onRXCanHandler(board_onRXCan);
			base.Dispose();
		}

		/// <summary>
		/// Runs once before first use of the class; entries are appended in the order the lookup
		/// tries them.
		/// </summary>
		static Emergency() {
			emergencyCodes=new LinkedList<EmergencyCodeEntry>();
			// Mask 0xFF00 makes this entry catch every code from 0x0000 to 0x00FF.
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x0000, 0xFF00, "Error Reset or No Error"));

			emergencyCodes.AddLast(new EmergencyCodeEntry(0x1000, 0xFF00, "Generic Error"));

			emergencyCodes.AddLast(new EmergencyCodeEntry(0x2000, 0xFF00, "Current"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x2100, 0xFF00, "Current, device input side"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x2200, 0xFF00, "Current inside the device"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x2300, 0xFF00, "Current, device output side"));

			emergencyCodes.AddLast(new EmergencyCodeEntry(0x3000, 0xFF00, "Voltage"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x3100, 0xFF00, "Mains Voltage"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x3200, 0xFF00, "Voltage inside the device"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x3300, 0xFF00, "Output Voltage"));

			emergencyCodes.AddLast(new EmergencyCodeEntry(0x4000, 0xFF00, "Temperature"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x4100, 0xFF00, "Ambient Temperature"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x4200, 0xFF00, "Device Temperature"));

			emergencyCodes.AddLast(new EmergencyCodeEntry(0x5000, 0xFF00, "Device Hardware"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x5400, 0xFF00, "Hardware limit switch"));
			// Mask 0xFFFF means only exactly 0x5530 matches; e.g. 0x5531 matches no entry.
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x5530, 0xFFFF, "EEEPROM Error"));

			emergencyCodes.AddLast(new EmergencyCodeEntry(0x6000, 0xFF00, "Device Software"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x6100, 0xFF00, "Internal Software"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x6200, 0xFF00, "User Software"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x6300, 0xFF00, "Data Set"));

			emergencyCodes.AddLast(new EmergencyCodeEntry(0x7000, 0xFF00, "Additional Error"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x7121, 0xFFFF, "Error motor blocked"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x7320, 0xFFFF, "Encoder error"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x7510, 0xFFFF, "Internal communication error"));

			// Matches only 0x80xx codes: 0x8110 & 0xFF00 is 0x8100, not 0x8000, so 0x8110 moves on
			// to the exact entries below.
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x8000, 0xFF00, "Monitoring"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x8110, 0xFFFF, "CAN Overrun (Object lost)"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x8120, 0xFFFF, "CAN in Error Passive Mode"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x8130, 0xFFFF, "Life Guard or Heartbeat Error"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x8140, 0xFFFF, "recovered from bus off"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x8150, 0xFFFF, "Transmit COB-ID collision"));

			// Comes after the exact 0x81xx codes so those win; any other 0x81xx, e.g. 0x8111, ends
			// here as Communication.
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x8100, 0xFF00, "Communication"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x8210, 0xFFFF, "PDO not processed due to length error"));
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x8220, 0xFFFF, "PDO length exceeded"));

			// 0x82xx codes that the two exact entries above do not match land here.
			emergencyCodes.AddLast(new EmergencyCodeEntry(0x8200, 0xFF00, "Protocol Error"));

			emergencyCodes.AddLast(new EmergencyCodeEntry(0x9000, 0xFF00, "External Error"));

			emergencyCodes.AddLast(new EmergencyCodeEntry(0xF000, 0xFF00, "Additional Functions"));

			emergencyCodes.AddLast(new EmergencyCodeEntry(0xFF00, 0xFF00, "Device Specific"));
		}

		/// <summary>
		/// Linear scan where the first match wins; e.g. 0x8110 skips the groups up to 0x8000, then
		/// hits its exact entry and returns the overrun text.
		/// </summary>
		public static string getEmergencyCode(ushort code) {
			foreach(EmergencyCodeEntry entry in emergencyCodes) {
				if ((code&entry.mask)==entry.code)
					return entry.description;
			}
			// X4 pads to four upper-case hex digits, e.g. 0x0A05 matches nothing and yields
			// "Undefined: 0x0A05".
			return "Undefined: 0x"+code.ToString("X4");
		}
	}
}
