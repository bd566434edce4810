/*
 * Collects CAN frames raised by a board's receive and/or transmit events into a FIFO list. Only
 * frames whose COB-ID passes a mask filter are kept, and subclasses may override that filter. The
 * constructor attaches at once through Continue; Suspend and Continue detach and reattach, and
 * Dispose detaches for good and drops the board reference. Producers append under listLock and
 * signal an auto-reset event that PopNextOrZero waits on, while PopAll, PeekAll and
 * AvailableFrames read the same list under that lock.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace CAN {
	public class FrameBuffer:IDisposable {
		public enum BufferTypeEn { RXOnly, RXTX, TXOnly }

		/// <summary>
		/// A frame passes when (cobId &amp; MaskSelection) == MaskValue; selection 0 with value 0
		/// accepts every frame.
		/// </summary>
		public struct FilterMask {
            public int MaskSelection;
            public int MaskValue;

			public FilterMask(int maskSelection, int maskValue) {
				this.MaskSelection=maskSelection;
                this.MaskValue=maskValue;
			}
		}

		public int MaxBufferSize { get; private set; }
		public BufferTypeEn BufferType { get; private set; }

        /// <summary>
        /// Mask 0/0 accepts all frames, and size -1 means no limit.
        /// </summary>
        public FrameBuffer(CANBoard board, BufferTypeEn streamType) : this(board, streamType, 0, 0, -1) { }
        public FrameBuffer(CANBoard board) : this(board, BufferTypeEn.RXTX) { }
        public FrameBuffer(CANBoard board, BufferTypeEn streamType, int maskSelection, int mask) : this(board, streamType, maskSelection, mask, -1) { }

        public FrameBuffer(CANBoard board, BufferTypeEn streamType, int maskSelection, int mask, int maxBufferSize) {
            this.BufferType = streamType;
			this.board=board;
            this.mask = new FilterMask(maskSelection, mask);
            this.MaxBufferSize = maxBufferSize;

			// Attaches the handler here because field initializers have already run and supspended
			// starts true.
			Continue();
		}

		private object listLock=new object();
		private LinkedList<CANFrame> frames=new LinkedList<CANFrame>();
		/// <summary>
		/// Set on every accepted frame and cleared when one waiter is released, so it may still be
		/// set after the list has been emptied.
		/// </summary>
		private AutoResetEvent notifier=new AutoResetEvent(false);

		private object maskLock = new object();
        private FilterMask mask;

		public virtual void UpdateMask(FilterMask mask) {
            lock (maskLock) {
                this.mask = mask;
            }
		}

		protected virtual bool filterFunction( CANFrame data )
		{
            lock (maskLock) {
                // E.g. selection 0x7FFFFF80 with value 0x80 accepts COB-IDs 0x80 to 0xFF.
                return ((data.cobId & mask.MaskSelection) == mask.MaskValue);
            }
		}

		/// <summary>
		/// True until the constructor's Continue runs; guards against attaching twice, which would
		/// queue each frame twice.
		/// </summary>
		private bool supspended=true;

		#region Enable/Disable
		public bool Supspended
		{
			get { return supspended; }
			set {
				if(value)
					Suspend();
				else Continue();
			}
		}

		public void Continue() {
			if(isDisposed) throw new ObjectDisposedException(ToString());
			if(!supspended) return ;

			// TXOnly hooks the transmit event with the same handler, so transmitted frames are
			// filtered and queued exactly like received ones.
			switch(BufferType) {
				case BufferTypeEn.RXOnly:
					board.onRXCan+=new CANBoard.onRXCanHandler(board_onRXCan);
					break;
				case BufferTypeEn.TXOnly:
					board.onTXCan+=new CANBoard.onTXCanHandler(board_onRXCan);
					break;
				case BufferTypeEn.RXTX:
					board.onRXCan+=new CANBoard.onRXCanHandler(board_onRXCan);
					board.onTXCan+=new CANBoard.onTXCanHandler(board_onRXCan);
					break;
			}
			supspended=false;
		}

		public void Suspend() {
			if(isDisposed) throw new ObjectDisposedException(ToString());
			if(supspended) return ;
			switch (BufferType) {
				case BufferTypeEn.RXOnly:
					// A new delegate with the same target and method removes the one added in
					// Continue.
					board.onRXCan-=new CANBoard.onRXCanHandler(board_onRXCan);
					break;
				case BufferTypeEn.TXOnly:
					board.onTXCan-=new CANBoard.onTXCanHandler(board_onRXCan);
					break;
				case BufferTypeEn.RXTX:
					board.onRXCan-=new CANBoard.onRXCanHandler(board_onRXCan);
					board.onTXCan-=new CANBoard.onTXCanHandler(board_onRXCan);
					break;
			}
			supspended=true;
		}
		#endregion

		protected CANBoard board;

		private bool isDisposed=false;
		public virtual void Dispose() {
			if(!isDisposed) {
				// Runs before isDisposed is set, since Suspend throws once disposed, and before
				// board is cleared, since it needs the board; repeated Dispose calls do nothing.
				Suspend();
                board = null;
			}
			isDisposed=true;
		}

		private void board_onRXCan(CANFrame data, object sender) {
			if(!filterFunction(data)) return;
			lock (listLock) {
				frames.AddLast(data);
				// A non-negative limit drops the oldest frame, e.g. with limit 3 the fourth frame
				// evicts the first; with limit 0 each frame is removed at once, yet the event is
				// still set.
				if(MaxBufferSize>=0 && frames.Count>MaxBufferSize)
					frames.RemoveFirst();
				notifier.Set();
			}
		}

		public int AvailableFrames {
			get {
				int res;
				lock (listLock)
					res=frames.Count;
				return res;
		}
		}

		/// <summary>
		/// Returns the oldest frame, or null once the timeout in milliseconds has passed; -1 waits
		/// without limit.
		/// </summary>
		public CANFrame PopNextOrZero(int timeout) {
			lock (listLock) {
				if (frames.First!=null) {
					CANFrame cFrame=frames.First.Value;
					frames.RemoveFirst();
					return cFrame;
				}
			}
			// The event may be set from an earlier frame already taken, so the list is checked
			// again and the wait goes on until the deadline.
			int deadline=unchecked(Environment.TickCount+timeout);
			while(notifier.WaitOne(timeout,true)) {
				lock (listLock) {
					if (frames.First!=null) {
						CANFrame cFrame=frames.First.Value;
						frames.RemoveFirst();
						return cFrame;
				}
			}
				// Shrinks the remaining wait, e.g. timeout 500 woken at 200 ms with an empty list
				// waits about 300 more. A negative timeout is left as is, and unchecked keeps the
				// arithmetic valid when TickCount wraps.
				if(timeout>=0) timeout=Math.Max(0, unchecked(deadline-Environment.TickCount));
			}

			return null;
		}

		public CANFrame[] PeekAll() {
            lock (listLock) {
                CANFrame[] result = new CANFrame[frames.Count];
                frames.CopyTo(result, 0);
                return result;
            }
		}

		/// <summary>
		/// Copy and clear happen in one lock hold, so a frame arriving meanwhile is neither lost
		/// nor returned twice.
		/// </summary>
		public CANFrame[] PopAll() {
			lock (listLock) {
				CANFrame[] result=new CANFrame[frames.Count];
				frames.CopyTo(result, 0);
				frames.Clear();
				return result;
			}
		}

		public CANFrame PopNext(int timeout) {
			CANFrame frame=PopNextOrZero(timeout);
			if (frame!=null)
				return frame;

			// Reached only when PopNextOrZero returned null, turning the timeout into an
			// exception.
			throw new System.TimeoutException("Timeout while reading FrameStream. No Data available");
		}

		public void Clear() {
			lock (listLock)
				frames.Clear();
		}
	}
}
