using System;
using System.Collections.Generic;

namespace CAN.CANOpen {
	[Obsolete("Als Alternative soll die Klasse CAN.FrameBuffer verwendet werden.")]
	/// <summary>
	/// Speichert die vergangenen CAN Nachrichten
	/// </summary>
	public class History {
		public delegate bool acceptFilter(int cobId);

		/// <summary>
		/// Unbounded: every accepted frame stays until clearHistory() is called.
		/// </summary>
		protected LinkedList<CANFrame> history;
		protected CANBoard board;

		private acceptFilter filter;

		public History(CANBoard board, acceptFilter filter) {
			history=new LinkedList<CANFrame>();
			this.board=board;
			this.filter=filter;
			board.onRXCan+=new CAN.CANBoard.onRXCanHandler(onRXCan);
		}

		/// <summary>
		/// Gibt den bisherigen Verlauf zurück
		/// </summary>
		/// <returns>
		/// Verlauf
		/// </returns>
		public List<CANFrame> getHistory() {
			lock (history) {
				// Returns a copy so callers can iterate while the receive thread keeps adding.
				return new List<CANFrame>(history);
			}
		}

		/// <summary>
		/// This function clears the complete frame history
		/// </summary>
		public void clearHistory()
		{
			lock (history)
			{
				history.Clear();
			}
		}

		public virtual void free() {
			board.onRXCan-=new CAN.CANBoard.onRXCanHandler(onRXCan);
		}

		public int count() {
			int ctn;
			lock (history) {
				ctn=history.Count;
			}
			return ctn;
		}

		private void onRXCan(CANFrame data, object sender) {
			if(!filter(data.cobId))
				return;

			lock (history) {
				history.AddLast(data);
			}
		}
	}
}
