/*
 * Adds SDO reads, SDO writes and live PDO display to an object control. Subclasses supply the
 * value conversion through getUserEnteredData and setUserEnteredData, whose base versions throw.
 * updateValue and writeValue move that value through a new SDO on the node's board and turn SDO
 * exceptions into Timeout or Failed. A nonzero PDO mapping subscribes board_onRXCan to received
 * frames, and matching frames have their mapped bits marshalled to the UI thread and shown with
 * the PDOUpdate state. Disposal unsubscribes the handler.
 */
using System;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms {
	public class AbstractMappedSDO:AbstractSDO,IPDOMapping,IConfiguration,IObjectFunctionality,IUserEnterValues,IFunctionality,IDisposable {
		/// <summary>
		/// Keeps the receive handler from being added twice or removed when it was never added.
		/// </summary>
		bool listenerSet = false;
		PDOMapping mapping = new PDOMapping();
		[Obsolete("Nur für den Visuellen Editor zu verwenden",true)]
		public AbstractMappedSDO()
			: base() {
		}
		public AbstractMappedSDO(Node node, ObjectDirectory od)
			: base(node, od) {
		}
		public virtual UpdateResult updateValue() {
			SDO sdo = new SDO(node.board);
			try {
				setUserEnteredData(sdo.getData(node.id, getIndex(), getSubIndex()));
				return UpdateResult.Done;
			} catch (SDOException ex) {
				if (ex.IsTimeout) {
					return UpdateResult.Timeout;
				} else {
					return UpdateResult.Failed;
				}
			}
		}

		public UpdateResult writeValue() {
			// A control that reports itself read-only is never written, and the call returns
			// Nothing.
			if (this is IProtectionMode && ((IProtectionMode)this).isReadOnly() == true) {
				return UpdateResult.Nothing;
			}
			SDO sdo = new SDO(node.board);
			try {
				SDOData data = getUserEnteredData();
				if (data == null) {
					return UpdateResult.WrongValue;
				}
				// An empty payload sends nothing. More than four bytes goes by segmented transfer,
				// and up to four fit one expedited putData.
				if (data.data.Length == 0) {
					return UpdateResult.Nothing;
				} else if (data.data.Length > 4) {
					sdo.segmentTransferDownload(node.id, getIndex(), getSubIndex(), data.data);
				} else {
					sdo.putData(node.id, getIndex(), getSubIndex(), data);
				}
				return UpdateResult.Done;
			} catch (SDOException ex) {
				if (ex.IsTimeout) {
					return UpdateResult.Timeout;
				} else {
					return UpdateResult.Failed;
				}
			}

		}

		private void allowMapping(bool allow) {
			if (allow){
				if(!listenerSet){
					node.board.onRXCan+=new CAN.CANBoard.onRXCanHandler(board_onRXCan);
				}
				listenerSet = true;
			} else {
				if (listenerSet) {
					node.board.onRXCan -= new CAN.CANBoard.onRXCanHandler(board_onRXCan);
				}
				listenerSet = false;
			}
		}
		
		void board_onRXCan(CAN.CANFrame data, object sender) {
			if (mapping.pdoNr == 0) {
				return;
			}
			// Unless RTR is ignored, the frame passes only when its RTR flag equals whether RTRSet
			// was asked for.
			if (mapping.examineRTR != PDOMapping.ExamineRTR.Ignore) {
				if (data.rtr ^ (mapping.examineRTR == PDOMapping.ExamineRTR.RTRSet)) {
					return;
				}
			}
			// COB-IDs are decoded in blocks of 128. Example: 0x185 gives 3-3=0, an even slot, so
			// transmit PDO 1 of node 5; 0x205 gives slot 1, odd, so receive PDO 1.
			int startId = (data.cobId / 128) - 3;
			if (startId >= 8) {
				return;
			}
			bool isTx = (startId % 2 == 0);
			if (isTx ^ mapping.fromDevice) {
				return;
			}
			startId /= 2;
			if (startId != mapping.pdoNr - 1) {
				return;
			}
			if (data.cobId % 128 != node.id) {
				return;
			}
			// The mapped bit range must lie inside the frame data. Example: 16 bits from bit 56 of
			// an 8-byte frame exceed 64 and are dropped.
			if (mapping.startBit >= ((CAN.CANData)data).length * 8) {
				return;
			}
			if (mapping.startBit + mapping.bitCount > ((CAN.CANData)data).length * 8) {
				return;
			}
			// This handler runs on the board's receive path, so BeginInvoke moves the update onto
			// the UI thread. A PDO that comes while no window handle exists is not shown.
			try {
				this.BeginInvoke(new SyncInvoke(syncInvoke), new object[] { ((CAN.CANData)data).getValueInBitResolution(mapping.startBit, mapping.bitCount) });
			} catch (InvalidOperationException) {
			}
		}

		delegate void SyncInvoke(UInt64 value);
		void syncInvoke(UInt64 value) {
			setUserEnteredData(new SDOData((UInt32)value));
			setState(UpdateResult.PDOUpdate);
		}


		/// <summary>
		/// PDO number 0 means unmapped and detaches the handler, and any other number attaches it
		/// once.
		/// </summary>
		public void setPDOMapping(PDOMapping mapping) {
			this.mapping = mapping;
			if (mapping.pdoNr == 0) {
				allowMapping(false);
			} else {
				allowMapping(true);
			}
		}

		public PDOMapping getPDOMapping() {
			return this.mapping;
		}
		public virtual SDOData getUserEnteredData() {
			throw new NotSupportedException();
		}
		public virtual void setUserEnteredData(SDOData data) {
			throw new NotSupportedException();
		}
		/// <summary>
		/// Detaches first so the board no longer calls into a disposed control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			this.allowMapping(false);
			base.Dispose(disposing);
		}
		#region IDisposable Member

		void IDisposable.Dispose() {
			this.Dispose();
		}

		#endregion
	}
}
