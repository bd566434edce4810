/*
 * Draws one row of a CANopen trace for each frame, sorting the frame by its COB-ID and decoding
 * its payload into readable text. drawLine runs the ID through an ordered chain of tests. The
 * chain picks a background brush, a type label, a node value and a description from one of the
 * private decoders. drawLine then paints fixed columns whose x positions match the labels
 * drawCaption writes. Error frames skip the decoded layout and get a red row instead. The object
 * directory given to the constructor is only read, to put entry names in front of SDO
 * descriptions.
 */
using System;
using System.Drawing;

using CAN.CANOpen;
using CAN;
using System.Collections.Generic;
using CANErrorFrame = CANOpenTracerName.CANOpenTracer.CANErrorFrame;

namespace CANOpenTracerName
{
	public class CANOpenRender : ICANDataRender
	{
		#region Private declarations
		/// <summary>
		/// Row background brushes, one per message class; drawLine assigns exactly one of them to
		/// each frame it classifies.
		/// </summary>
		private Brush SYNC_COLOR = Brushes.LightSalmon;
		private Brush NMT_COLOR = Brushes.LightPink;
		private Brush EMERGENCY_COLOR = Brushes.Red;
		private Brush GUARDING_COLOR = Brushes.Orange;

		private Brush LSS_MASTER_COLOR = Brushes.Yellow;
		private Brush LSS_SLAVE_COLOR = Brushes.LightYellow;

		private Brush TXPDO_COLOR = Brushes.LightBlue;
		private Brush RXPDO_COLOR = Brushes.Cyan;

		private Brush SRDO_EVEN_COLOR = Brushes.LightGray;
		private Brush SRDO_ODD_COLOR = Brushes.Gray;

		private Brush SDO_REQ_COLOR = Brushes.LightGreen;
		private Brush SDO_RESP_COLOR = Brushes.GreenYellow;
		private Brush SDO_RESP_ABORT_COLOR = Brushes.Green;

		private Brush UNDEF_COLOR = Brushes.White;

		/// <summary>
		/// Read by getSDODescription to name the index and subindex an SDO frame addresses; any
		/// exception from that lookup is swallowed there.
		/// </summary>
		private ObjectDirectory od;

		Dictionary<Char, String> escapedChars;
		private String[] escapedChar = new string[]{
  "NUL",
  "SOH",
  "STX",
  "ETX",
  "EOT",
  "ENQ",
  "ACK",
  "BEL",
  "BS",
  "TAB",
  "LF",
  "VT",
  "FF",
  "CR",
  "SO",
  "SI",
  "DLE",
  "DC1",
  "DC2",
  "DC3",
  "DC4",
  "NAK",
  "SYN",
  "ETB",
  "CAN",
  "EM",
  "SUB",
  "ESC",
  "FS",
  "GS",
  "RS",
  "US",
};

		#endregion



		public CANOpenRender(ObjectDirectory od)
		{
			this.od = od;
			escapedChars = new Dictionary<char, String>();
		}

		/// <summary>
		/// Turns one payload byte into printable text for the raw column; bytes below 32 become a
		/// backslash escape, so they cannot break the drawn line.
		/// </summary>
		private String byteToString(byte c)
		{
			if (c < 32)
				switch (((char)c))
				{
					case '\n':
						return @"\n";

					case '\\':
						return @"\\";

					case '\r':
						return @"\r";

					case '\t':
						return @"\t";

					case '\v':
						return @"\v";

					case '\f':
						return @"\f";

					case '\a':
						return @"\a";

					case '\b':
						return @"\b";

					case '\0':
						return @"\0";

					default:
						// Control bytes without a named escape become \x plus two lowercase hex
						// digits, e.g. 0x1B gives \x1b.
						return @"\x" + c.ToString("x2");
				}
			else
			{
				// Bytes from 32 up are cast straight to a char, so 0x41 shows as A and bytes above
				// 127 show as the Latin-1 character with that code.
				char c2 = (char)c;
				return c2.ToString();
			}
		}

		public void drawLine(Graphics g, int offset, int width, Font font, CAN.CANFrame data)
		{
			Brush color;
			String typName;
			string specialInfo = "";
			int node = data.cobId;
			int timestamp = (int)data.timestamp;

			// Splits the COB-ID into a function group (the bits above the low 7) and the low 7
			// bits, e.g. 0x185 gives nodeGroup 3 and nodeType 5.
			int nodeGroup = node / 128;
			int nodeType = node % 128;

			// The Node column shows the low 7 bits by default; the NMT and SRDO branches replace
			// this value.
			int lastValue = nodeType;
			// Branches are tested in order and the first match wins. The exact-ID checks for SYNC
			// and NMT therefore beat the group ranges, and the LSS IDs are only reached if no
			// group branch above claimed them.
			if (node == CANOpenUtil.SYNC_COBID)
			{
				typName = "SYNC";
				color = SYNC_COLOR;
			}
			else if (node == CANOpenUtil.NMT_COBID)
			{
				typName = "NMT";
				color = NMT_COLOR;
				lastValue = data.data[1]; // Destination NodeId
				specialInfo = getNMTDescription(data);
			}
			else if (nodeGroup >= 3 && nodeGroup < 11)
			{
				//TXPDO
				int PDONr = nodeGroup - 3;
				// Groups 3 to 10 alternate TX and RX, two groups per PDO number: 0x181 is group 3
				// and gives TXPDO 1, 0x201 is group 4 and gives RXPDO 1, and 0x281 is group 5 and
				// gives TXPDO 2.
				if (PDONr % 2 == 0)
				{
					typName = "TXPDO " + (PDONr / 2 + 1);
					color = TXPDO_COLOR;
				}
				else
				{
					typName = "RXPDO " + (PDONr / 2 + 1);
					color = RXPDO_COLOR;
				}
				specialInfo = getPDODescription(data);
			}
			else if (nodeGroup == 1)
			{
				typName = "EMER";
				color = EMERGENCY_COLOR;
				specialInfo = getEmergencyDesription(data);
			}
			else if (nodeGroup == 2)
			{
				// An even low part means the Even label, an odd one the Odd label.
				if (nodeType % 2 == 0)
				{
					typName = "SRDO Even";
					color = SRDO_EVEN_COLOR;
				}
				else
				{
					typName = "SRDO Odd";
					color = SRDO_ODD_COLOR;
				}
				// Maps each even/odd pair to one number: 0x101 gives (258 % 128) / 2 = 1 and 0x102
				// gives (259 % 128) / 2 = 1.
				lastValue = (node + 1) % 128 / 2;
				specialInfo = getSRDODesription(data);
			}
			else if (nodeGroup == 14)
			{
				typName = "GUARD";
				color = GUARDING_COLOR;
				specialInfo = getGuardingDescription(data);
			}
			else if (nodeGroup == 11)
			{
				typName = "SDO RESP";
				// The top three bits of the first byte hold the SDO command; a value of 4 marks an
				// abort and gets the darker brush.
				if (data.data[0] >> 5 == 4)
					color = SDO_RESP_ABORT_COLOR;
				else
					color = SDO_RESP_COLOR;
				specialInfo = getSDODescription(data, node);
			}
			else if (nodeGroup == 12)
			{
				typName = "SDO REQ";
				color = SDO_REQ_COLOR;
				specialInfo = getSDODescription(data, node);
			}
			else if (node == CANOpenUtil.LSS_SLAVE)
			{
				typName = "LSS Slave";
				color = LSS_SLAVE_COLOR;
				specialInfo = getLSSSlaveDescription(data);
			}
			else if (node == CANOpenUtil.LSS_MASTER)
			{
				typName = "LSS Master";
				color = LSS_MASTER_COLOR;
				specialInfo = getLSSMasterDescription(data);
			}

			else
			{
				typName = "???";
				color = UNDEF_COLOR;
			}

			// Divides by 1000, then prints three zero-padded fields of 1000 each. E.g. 12345678901
			// becomes 12345678, shown as 012.345.678. The highest field wraps after 999.
			ulong time = data.timestamp / 1000;

			string time_s = ((time / 1000000) % 1000).ToString("000") + "." + ((time / 1000) % 1000).ToString("000") + "." + (time % 1000).ToString("000");

			// Tested after classification but before any drawing, so an error frame paints only
			// the red row and returns without the decoded columns.
			if (typeof(CANErrorFrame).IsAssignableFrom(data.GetType()))
			{
				// Error Frame
				g.FillRectangle(Brushes.Red, 0, offset, width, font.Height);
				g.DrawString(time_s, font, Brushes.Black, new PointF(0, offset));
				g.DrawString("Error Frame: " + ((CANErrorFrame)data).error, font, Brushes.White, new PointF(75, offset));
				return;
			}

			//Hintergrundfarbe
			g.FillRectangle(color, 0, offset, width, font.Height);

			//Timestamp anzeigen
			g.DrawString(time_s, font, Brushes.Black, new PointF(0, offset));
			//RTR anzeigen
			if (data.rtr)
			{
				// A black box behind the white RTR label makes remote frames stand out in the x 75
				// column.
				g.FillRectangle(Brushes.Black, 75, offset, 30, font.Height);
				g.DrawString("RTR", font, Brushes.White, new PointF(75, offset));
			}

			//Name anzeigen
			g.DrawString(typName, font, Brushes.Black, new PointF(105, offset));


			//Node anzeigen
			g.DrawString("0x" + lastValue.ToString("X02"), font, Brushes.Black, new PointF(180, offset));

			//Rest anzeigen
			g.DrawString(specialInfo, font, Brushes.Black, new PointF(230, offset));


			//COB-ID anzeigen
			g.DrawString("0x" + node.ToString("X03"), font, Brushes.Black, new PointF(670, offset));

			//Raw-Data
			string raw = "";
			// Reads data.length bytes of data.data, each escaped through byteToString.
			for (int i = 0; i < data.length; i++)
			{
				raw += byteToString(data.data[i]);
			}

			// The raw column shows the frame's own ToString text followed by the escaped bytes in
			// brackets.
			g.DrawString(data.ToString() + " (" + raw + ")", font, Brushes.Black, new PointF(720, offset));


		}

		/// <summary>
		/// Gibt die Höhe der Captionline zurück
		/// </summary>
		/// <returns>Höhe der Captionline in Pixel</returns>
		public int getCaptionHeight(Font font)
		{
			// Equals the row height that drawCaption fills; if the fill height changes, this must
			// change with it.
			return font.Height;
		}

		/// <summary>
		/// Gibt die Höhe einer Linie zurück
		/// </summary>
		/// <returns>Höhe einer Linie in Pixel</returns>
		public int getLineHeight(Font font)
		{
			// Equals the height drawLine fills for every row, so stepping offset by this value
			// gives rows that touch without overlapping.
			return font.Height;
		}


		private String getSRDODesription(CANFrame data)
		{
			String retVal = "0x";
			// Bytes are printed last to first, so data 01 02 reads as 0x0201; a zero-length frame
			// gives just 0x.
			for (int i = data.length - 1; i >= 0; i--)
				retVal += data.data[i].ToString("X02");

			return retVal;

		}




		//CaptionLine ausgeben
		public void drawCaption(Graphics g, int offset, int width, Font font)
		{
			// Uses the same x positions as the drawLine columns, so each label sits above its
			// values.
			g.FillRectangle(Brushes.White, 0, offset, width, font.Height);
			g.DrawString("Timestamp", font, Brushes.Black, new PointF(0, offset));
			g.DrawString("RTR", font, Brushes.Black, new PointF(75, offset));
			g.DrawString("Type", font, Brushes.Black, new PointF(105, offset));
			g.DrawString("Node", font, Brushes.Black, new PointF(180, offset));
			g.DrawString("Description", font, Brushes.Black, new PointF(230, offset));
			g.DrawString("COBID", font, Brushes.Black, new PointF(670, offset));
			g.DrawString("RAW-Data", font, Brushes.Black, new PointF(720, offset));

		}

		#region Special Meldungsauswertungen

		private String getNMTDescription(CANFrame data)
		{
			// Byte 0 is the NMT command; a byte matching none of the cases yields undef.
			switch (data.data[0])
			{
				case CANOpenUtil.NMT_ENTER_PREOPERATIONAL:
					return "Enter Preoperational";

				case CANOpenUtil.NMT_RESET_COMMUNICATION:
					return "Reset Communication";

				case CANOpenUtil.NMT_RESET_NODE:
					return "Reset Node";

				case CANOpenUtil.NMT_START_COMMUNICATION:
					return "Start Communication";

				case 0x02:
					return "Stop Communication";
			}
			return "undef";
		}

		private String getPDODescription(CANFrame data)
		{
			// A remote request carries no data, so only its length code is shown.
			if (data.rtr)
				return "DLC: " + data.length;

			String retVal = "0x";
			// Same last-to-first order as the SRDO text, so a little-endian value reads in its
			// natural order.
			for (int i = data.length - 1; i >= 0; i--)
				retVal += data.data[i].ToString("X02");

			return retVal;
		}

		private String getEmergencyDesription(CANFrame data)
		{
			// The two bytes from offset 0 are shown as hex and passed to
			// Emergency.getEmergencyCode for text. Byte 2 is shown on its own. The values from
			// offsets 3 and 5 are joined as two four-digit hex groups with no separator.
			return "Error code: 0x" + data.getValue(0, 2).ToString("X4") + " " + Emergency.getEmergencyCode((UInt16)data.getValue(0, 2)) + " / Register : 0x" + data.data[2].ToString("X02") + " / Manufactor: 0x" + data.getValue(3, 2).ToString("X4") + data.getValue(5, 2).ToString("X4");
		}

		private String getGuardingDescription(CANFrame data)
		{
			// A remote request is the guarding poll itself and has no state byte to decode.
			if (data.rtr)
				return "RTR";

			String retVal = "State: ";

			// The low 7 bits of byte 0 are the state and the top bit is the toggle, e.g. 0x85
			// gives Operational with toggle bit 1.
			switch (data.data[0] % 128)
			{
				case 0x00:
					retVal += "BootUp Event";
					break;

				case 0x04:
					retVal += "Stopped";
					break;

				case 0x05:
					retVal += "Operational";
					break;

				case 0x7F:
					retVal += "Pre-Operational";
					break;

				default:
					retVal += "undef";
					break;
			}
			retVal += " / Toggle Bit: ";
			retVal += data.data[0] / 128;

			return retVal;
		}

		private String getSDODescription(CANFrame data, int COBId)
		{
			String desc = "";

			// Bytes 1 and 2 give the object index and byte 3 the subindex; subindex 0 takes the
			// parent entry's name.
			int index = (int)data.getValue(1, 2);
			int subindex = (int)data.getValue(3, 1);

			// Any exception from the directory lookup drops the name prefix and leaves only the
			// numeric index.
			try
			{
				ObjectDirectoryParentEntry de = od.getObject(index);
				if (subindex == 0)
					desc += de.name;
				else
					desc += de.getSubObject(subindex).name;
				desc += " / ";
			}
			catch (Exception) { }

			desc += "0x" + index.ToString("X04") + "-" + subindex.ToString("X02");
			String retVal="";
			// Bits 2 and 3 of the command byte count the unused data bytes. E.g. 0x4B gives (0x4B
			// >> 2) % 4 = 2, so 2 bytes are formatted as X04, while 0x43 gives 0, so 4 bytes are
			// formatted as X08.
			int nrOfDataBytes = 4 - ((data.data[0] >> 2) % 4);
			string dataString = "0x" + data.getValue(4, nrOfDataBytes).ToString("X0" + (nrOfDataBytes * 2));

			// Group 11 is the response direction, so the command values get their response
			// meanings; any other COB-ID passed in is read as a request.
			if (COBId / 128 == 11)
			{

				switch (data.data[0] >> 5)
				{
					case 0x03:
						retVal += "Download OK";
						break;

					case 0x02:
						retVal += "Upload Data " + dataString;
						break;

					case 0x00:
						retVal += "Uplad Data Segmented " + dataString;
						break;

					case 0x01:
						retVal += "Download Segmented OK";
						break;

					case 0x05:
						retVal += "Download Block OK";
						break;

					case 0x06:
						retVal += "Upload Block OK";
						break;

					case 0x04:
						// For an abort, the data bytes are handed to SDO.getSDOAbortCode as the
						// abort code to get its text.
						retVal += "ABORT: " + SDO.getSDOAbortCode((uint)data.getValue(4, nrOfDataBytes));
						break;

					default:
						retVal += "undef :" + dataString;
						break;
				}
			}
			else
			{
				switch (data.data[0] >> 5)
				{
					case 0x01:
						retVal += "Download Data " + dataString;
						break;

					case 0x02:
						retVal += "Upload Data ";
						break;

					case 0x00:
						retVal += "Download Segmented Data " + dataString;
						break;

					case 0x03:
						retVal += "Upload Segmented Data ";
						break;

					case 0x06:
						retVal += "Download Block Data ";
						break;

					case 0x05:
						retVal += "Upload Block Data ";
						break;

					default:
						retVal += "undef :" + dataString;
						break;
				}
			}
			// Result reads as the optional name and slash, then 0xIIII-SS, then the command text.
			return desc + " " + retVal;
		}

		#region LSS
		private String getLSSMasterDescription(CANFrame data)
		{
			// Byte 0 is the LSS command specifier; codes outside the listed cases fall through to
			// unknown Command.
			byte cs = data.data[0];
			switch ((LSSCommandSpecifier)cs)
			{
				case LSSCommandSpecifier.SWITCH_MODE_GLOBAL:
					// Byte 1 picks the target mode: 0 is operation, 1 is configuration, anything
					// else is unknown.
					if (data.data[1] == 0)
						return "Switch Mode Globale: Operation";
					else if (data.data[1] == 1)
						return "Switch Mode Globale: Configuration";
					else
						return "Switch Mode Globale: Unknown";

				case LSSCommandSpecifier.SWITCH_MODE_SELECTIVE_VENDOR_ID:
					// Four-byte identity values from offset 1 are printed in decimal here, unlike
					// the hex in the slave replies.
					return "Switch Mode Selective (Vendor Id : " + data.getValue(1, 4) + ")";

				case LSSCommandSpecifier.SWITCH_MODE_SELECTIVE_PRODUCT_CODE:
					return "Switch Mode Selective (Product Code : " + data.getValue(1, 4) + ")";

				case LSSCommandSpecifier.SWITCH_MODE_SELECTIVE_REVISION_NUMBER:
					return "Switch Mode Selective (Revision Nr : " + data.getValue(1, 4) + ")";

				case LSSCommandSpecifier.SWITCH_MODE_SELECTIVE_SERIAL_NUMBER:
					return "Switch Mode Selective (Serial Nr : " + data.getValue(1, 4) + ")";

				case LSSCommandSpecifier.CONFIGURE_NODE_ID:
					return "Set Node Id To " + data.data[1];

				case LSSCommandSpecifier.CONFIGURE_BIT_TIMING_PARAMETERS:
					return "Set Bit Timing (Table:" + data.data[1] + "/ Index: " + data.data[2] + ")";

				case LSSCommandSpecifier.STORE_CONFIGURATION:
					return "Save Configuration";

				case LSSCommandSpecifier.ACTIVATE_BIT_TIMING_PARAMETER:
					return "Start New Bit Timing in " + data.getValue(1, 2) + "ms";

				case LSSCommandSpecifier.INQUIRE_VENDOR_ID:
					return "Inquire Vendor Id";

				case LSSCommandSpecifier.INQUIRE_PRODUCT_CODE:
					return "Inquire Product Code";

				case LSSCommandSpecifier.INQUIRE_REVISION_NUMBER:
					return "Inquire Revision Nr";

				case LSSCommandSpecifier.INQUIRE_SERIAL_NUMBER:
					return "Inquire Serial Nr";

				case LSSCommandSpecifier.INQUIRE_NODE_ID:
					return "Inquire Node Id";

				case LSSCommandSpecifier.IDENTIFY_REMOTE_VENDOR_ID:
					return "Identify Remote Slave - Vendor Id (" + data.getValue(1, 4) + ")";

				case LSSCommandSpecifier.IDENTIFY_REMOTE_PRODUCT_CODE:
					return "Identify Remote Slave - Product Code (" + data.getValue(1, 4) + ")";

				case LSSCommandSpecifier.IDENTIFY_REMOTE_REVISION_NUMBER_LOW:
					return "Identify Remote Slave - Revision Low (" + data.getValue(1, 4) + ")";

				case LSSCommandSpecifier.IDENTIFY_REMOTE_REVISION_NUMBER_HIGH:
					return "Identify Remote Slave - Revision High (" + data.getValue(1, 4) + ")";

				case LSSCommandSpecifier.IDENTIFY_REMOTE_SERIAL_NUMBER_LOW:
					return "Identify Remote Slave - Serial No Low (" + data.getValue(1, 4) + ")";

				case LSSCommandSpecifier.IDENTIFY_REMOTE_SERIAL_NUMBER_HIGH:
					return "Identify Remote Slave - Serial No High (" + data.getValue(1, 4) + ")";
			};
			return "unknown Command";
		}

		private String getLSSSlaveDescription(CANFrame data)
		{
			byte cs = data.data[0];
			switch ((LSSCommandSpecifier)cs)
			{
				// All three configure replies share one layout: byte 1 is zero on success,
				// otherwise it is the error code and byte 2 the specific error.
				case LSSCommandSpecifier.CONFIGURE_NODE_ID:
				case LSSCommandSpecifier.CONFIGURE_BIT_TIMING_PARAMETERS:
				case LSSCommandSpecifier.STORE_CONFIGURATION:

					if (data.data[1] == 0)
						return "Command Response: No Error";
					return "Command Response: Error Code: " + data.data[1] + "/Spec Error: " + data.data[2];

				case LSSCommandSpecifier.SWITCH_MODE_SELECTIVE_RESPONSE:
					if (data.data[1] == 0)
						return "Switch Mode Selective Response: Operation";
					else if (data.data[1] == 1)
						return "Switch Mode Selective Response: Configuration";
					else
						return "Switch Mode Selective Response: Unknown";

				case LSSCommandSpecifier.INQUIRE_VENDOR_ID:
					// Vendor, product and revision replies are shown as eight hex digits, but the
					// serial number is decimal and the node ID is the single byte at offset 1.
					return "Vendor Id: 0x" + data.getValue(1, 4).ToString("X8");

				case LSSCommandSpecifier.INQUIRE_PRODUCT_CODE:
					return "Product Code: 0x" + data.getValue(1, 4).ToString("X8");

				case LSSCommandSpecifier.INQUIRE_REVISION_NUMBER:
					return "Revision Nr: 0x" + data.getValue(1, 4).ToString("X8");

				case LSSCommandSpecifier.INQUIRE_SERIAL_NUMBER:
					return "Serial Nr: " + data.getValue(1, 4);

				case LSSCommandSpecifier.INQUIRE_NODE_ID:
					return "Node Id: " + data.getValue(1, 1);
			}
			return "unknown Command";
		}

		#endregion


		#endregion

	}
}
