/*
 * Base control for one object-dictionary entry on a node. It keeps the index, subindex, read
 * format and write length, names the entry from the object directory, and converts between text
 * and SDOData. setState maps an UpdateResult to a temporary and a persistent colour, which
 * subclasses draw by overriding the four colour methods, and the timer later clears the temporary
 * one. setIndex, setSubIndex and refreshOd each call updateLabels, which subclasses must override
 * because the base version throws NotSupportedException.
 */
using System;
using System.Windows.Forms;
using CAN.CANOpen;
using System.Drawing;

namespace CANMaster.Forms {
	public abstract class AbstractSDO : ComponentBase, ISDOConfiguration, IConfiguration, IColorIndication, IObjectDictionary, IFunctionality {
		System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;
		protected Node node;
		private int index;
		private int subIndex;
		private ObjectDirectory od;
		ReadTypeEnum readType;
		int writeLength;
		public ReadTypeEnum ReadType {
			get { return readType; }
			set { readType = value; }
		}
		public int WriteLength {
			get { return writeLength; }
			set { writeLength = value; }
		}
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Counts up by 100 per tick. setState resets it to 0, and reaching 1000 clears the
		/// temporary colour, so at the timer's default 100 ms interval the flash lasts about a
		/// second.
		/// </summary>
		int timerCounter = 100;
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// AbstractSDO
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name="AbstractSDO";
			this.Size = new System.Drawing.Size(242, 63);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Marked obsolete as an error, so code cannot call it. It also stops the timer.
		/// </summary>
		[Obsolete("Nur für den Visuellen Editor zu verwenden", true)]
		public AbstractSDO() {
			InitializeComponent();
			timer1.Enabled = false;
		}
		public AbstractSDO(Node node, ObjectDirectory od) {
			InitializeComponent();
			
			this.od = od;
			index = 0x0000;
			subIndex = 0x00;
			this.node = node;
			// The default write length is 32 bits; getSDODataFromText pads or rejects parsed data
			// against it.
			this.writeLength = 32;
		}
		protected String getObjectName() {
			// Returns "-" when there is no directory, no entry at the index, or no subentry.
			// Subindex 0 names the parent entry itself.
			if (od == null) {
				return "-";
			} else {
				ObjectDirectoryParentEntry entry = od.getObject(index);
				if (entry == null) {
					return "-";
				}
				ObjectDirectoryEntry sub = entry;
				if (subIndex != 0) {
					sub = entry.getSubObject(subIndex);
				}
				if (sub == null) {
					return "-";
				}
				return sub.name;
			}
		}
		protected int getObjectLength() {
			try {
				// Any failure, such as a null directory or a missing entry, yields length 0.
				ObjectDirectoryParentEntry entry = od.getObject(index);
				ObjectDirectoryEntry sub = entry;
				if (subIndex != 0) {
					sub = entry.getSubObject(subIndex);
				}
				return sub.dataLenght;
			} catch (Exception) {
				return 0;
			}
		}
		
		protected String getObjectAddress() {
			// Example: index 0x1017 with subindex 0 gives "0x1017-0x00".
			return "0x" + index.ToString("X04") + "-0x" + subIndex.ToString("X02");
		}
		protected virtual void updateLabels() {
			throw new NotSupportedException();
		}
		public virtual void setPersistentIndicationColor(Color color) {
			throw new NotSupportedException();
		}
		public virtual void restorePersistentIndicationColor() {
			throw new NotSupportedException();
		}
		public virtual void setTemporaryIndicationColor(Color color) {
			throw new NotSupportedException();
		}
		public virtual void restoreTemporaryIndicationColor() {
			throw new NotSupportedException();
		}
		public void setState(UpdateResult result) {
			// Failed, Timeout and WrongValue also clear a control that takes user values by
			// passing it null, while PDOUpdate restores the default persistent colour. Resetting
			// timerCounter restarts the temporary colour's lifetime.
			switch (result) {
				case UpdateResult.Done:
					setTemporaryIndicationColor(Color.LightGreen);
					setPersistentIndicationColor(Color.Green);
					break;
				case UpdateResult.Failed:
					setTemporaryIndicationColor(Color.LightSalmon);
					setPersistentIndicationColor(Color.Red);
					if (typeof(IUserEnterValues).IsAssignableFrom(GetType())) {
						((IUserEnterValues)this).setUserEnteredData(null);
					}
					break;
				case UpdateResult.Timeout:
					setTemporaryIndicationColor(Color.Red);
					setPersistentIndicationColor(Color.Red);
					if (typeof(IUserEnterValues).IsAssignableFrom(GetType())) {
						((IUserEnterValues)this).setUserEnteredData(null);
					}
					break;
				case UpdateResult.WrongValue:
					setTemporaryIndicationColor(Color.Purple);
					setPersistentIndicationColor(Color.Purple);
					if (typeof(IUserEnterValues).IsAssignableFrom(GetType())) {
						((IUserEnterValues)this).setUserEnteredData(null);
					}
					break;
				case UpdateResult.PDOUpdate:
					setTemporaryIndicationColor(Color.LightBlue);
					restorePersistentIndicationColor();
					break;
			}
			timerCounter = 0;
		}
		protected SDOData getSDODataFromText(String v) {
			return getSDODataFromText(v, this);
		}
		public static SDOData getSDODataFromText(String v,ISDOConfiguration config) {
			int len = config.getWriteLenght();
			SDOData data = new SDOData();
			// A write length of 64 parses a double and 33 a single. A parse failure returns the
			// empty SDOData without error.
			if (len == 64) {
				try {
					double newData = Double.Parse(v);
					data.setDouble(newData);
				} catch {
				}
				return data;
			}
			if (len == 33) {
				try {
					Single newData = Single.Parse(v);
					data.setSingle(newData);
				} catch {
				}
				return data;
			}
			// A leading minus takes either negative hex or negative decimal, and the bytes are
			// then extended to the write length with 0xFF.
			if (v.ToLower().StartsWith("-")) {
				if (v.ToLower().StartsWith("-0x")) {
					try {
						// Hex digits are padded to an even count and stored little-endian, then
						// negated in two's complement by inverting each byte and adding one with
						// carry. Example: "-0x100" gives 00 01, inverted FF FE, and after the
						// carry 00 FF, which is -256.
						String hex = v.Substring(3);
						if (hex.Length % 2 == 1) {
							hex = "0" + hex;
						}
						int len2 = hex.Length / 2;
						data.data = new byte[len2];
						for (int i = 0; i < len2; i++) {
							data.data[len2 - i - 1] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
						}
						bool toInc = true;
						for (int i = 0; i < len2; i++) {
							data.data[i] = (byte)~(data.data[i]);
							if (toInc) {
								if (data.data[i] == 0xFF) {
									toInc = true;
									data.data[i] = 0;
								} else {
									data.data[i]++;
									toInc = false;
								}
							}
						}
					} catch (Exception) {
						data = new SDOData(v);
					}
				} else {
					try {
						// Uses the int, Int16 or SByte constructor by magnitude. Example: -200 is
						// below SByte.MinValue, so it takes the Int16 one.
						int neg = Convert.ToInt32(v);
						if (neg < Int16.MinValue) {
							data = new SDOData((int)neg);
						} else if (neg < SByte.MinValue) {
							data = new SDOData((Int16)neg);
						} else {
							data = new SDOData((SByte)neg);
						}
					} catch (Exception) {
						data = new SDOData(v);
					}
				}
				// Data wider than the write length gives null, which writeValue reports as
				// WrongValue. Example: "-0x05" at 16 bits is FB, padded to FB FF.
				if (data.data.Length * 8 > len) {
					return null;
				}
				if (data.data.Length * 8 < len) {
					SDOData new1 = new SDOData();
					new1.data = new byte[len / 8];
					for (int i = 0; i < len / 8; i++) {
						if (i < data.data.Length) {
							new1.data[i] = data.data[i];
						} else {
							new1.data[i] = 0xFF;
						}
					}
					return new1;
				} else {
					return data;
				}
			} else if (v.ToLower().StartsWith("0x")) {
				// Unsigned hex is stored little-endian, so "0x1234" becomes 34 12, and then goes
				// to the zero-padding checks at the end.
				try {
					String hex = v.Substring(2);
					if (hex.Length % 2 == 1) {
						hex = "0" + hex;
					}
					int len2 = hex.Length / 2;
					data.data = new byte[len2];
					for (int i = 0; i < len2; i++) {
						data.data[len2 - i - 1] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
					}
				} catch (Exception) {
					data = new SDOData(v);
				}
			} else {
				try {
					// Uses the UInt32, UInt16 or byte constructor by magnitude. For example, "300"
					// takes the UInt16 one and is then zero-padded up to the write length.
					UInt32 pos = Convert.ToUInt32(v);
					if (pos >= 0x10000) {
						data = new SDOData((UInt32)pos);
					} else if (pos >= 0x100) {
						data = new SDOData((UInt16)pos);
					} else {
						data = new SDOData((byte)pos);
					}
				} catch (Exception) {
					data = new SDOData(v);
				}
				if (data.data.Length * 8 > len) {
					return null;
				}
				if (data.data.Length * 8 < len) {
					SDOData new1 = new SDOData();
					new1.data = new byte[len / 8];
					for (int i = 0; i < len / 8; i++) {
						if (i < data.data.Length) {
							new1.data[i] = data.data[i];
						} else {
							new1.data[i] = 0x00;
						}
					}
					return new1;
				} else {
					return data;
				}
			}
			if (data.data.Length * 8 > len) {
				return null;
			}
			if (data.data.Length * 8 < len) {
				SDOData new1 = new SDOData();
				new1.data = new byte[len / 8];
				for (int i = 0; i < len / 8; i++) {
					if (i < data.data.Length) {
						new1.data[i] = data.data[i];
					} else {
						new1.data[i] = 0x00;
					}
				}
				return new1;
			} else {
				return data;
			}
		}
		protected String getFormatedTextFromSDOData(SDOData data) {
			return getFormatedTextFromSDOData(data,this);
		}
		public static String getFormatedTextFromSDOData(SDOData data,ISDOConfiguration config) {
			ReadTypeEnum dataType = config.getReadType();
			// Null data gives an empty string. More than eight bytes is shown raw unless the read
			// type is String.
			if (data == null) {
				return "";
			}
			if (data.data.Length > 8 && dataType != ReadTypeEnum.String) {
				return "Data To Long For Numeric Type! Data: " + data.getString();
			}
			switch (dataType) {
				case ReadTypeEnum.Signed:
					return data.getSInt() + "";
				case ReadTypeEnum.Unsigned:
					return data.getInt() + "";
				case ReadTypeEnum.Hex:
					return MyConvert.ToHex((UInt32)data.getInt());
				case ReadTypeEnum.SingleFloat:
					return data.getSingle() + "";
				case ReadTypeEnum.DoubleFloat:
					return data.getDouble() + "";
				default:
					return data.getString();
			}
		}
		/// <summary>
		/// Counting stops at 1100, so the temporary colour is restored once per setState.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e) {
			if (timerCounter < 1000) {
				timerCounter += 100;
			}
			if (timerCounter == 1000) {
				restoreTemporaryIndicationColor();
				timerCounter += 100;
			}
		}
		public int getIndex() {
			return index;
		}
		public void setIndex(int index) {
			this.index = index;
			updateLabels();
		}
		public void updateAllLabels() {
			updateLabels();
		}

		public int getSubIndex() {
			return subIndex;
		}
		public void setSubIndex(int subIndex) {
			this.subIndex = subIndex;
			updateLabels();
		}
		public void refreshOd(ObjectDirectory od) {
			this.od = od;
			updateLabels();
		}
		public ObjectDirectory getUsedOd() {
			return od;
		}
		public ReadTypeEnum getReadType() {
			return ReadType;
		}

		public void setReadType(ReadTypeEnum readtype) {
			this.ReadType = readtype;
		}

		public int getWriteLenght() {
			return WriteLength;
		}

		public void setWriteLength(int length) {
			this.WriteLength = length;
		}
	}
}
