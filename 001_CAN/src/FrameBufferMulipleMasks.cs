/*
 * Replaces the single-mask filter with a list: a frame is queued when any mask matches and
 * rejected when the list is empty. The base class's own mask is no longer consulted.
 */
using System.Collections.Generic;

namespace CAN {
	public class FrameBufferMulipleMasks:FrameBuffer {
		public FrameBufferMulipleMasks(CANBoard board, FrameBuffer.BufferTypeEn bufferType) : base(board, bufferType) {
			// Starts with an accept-all mask, so callers wanting a narrower set must call
			// ClearAcceptanceMasks first; until this line runs the list is empty and frames are
			// rejected.
			AddAcceptanceMask(new FilterMask(0x00000000, 0x00000000));
		}

		private object masksLock=new object();
        private LinkedList<FilterMask> masks = new LinkedList<FilterMask>();

        protected override bool filterFunction(CANFrame data) {
            lock (masksLock) {
                foreach (FilterMask mask in masks) {
                    if ((data.cobId & mask.MaskSelection) == mask.MaskValue)
                        return true;
                }
            }
            return false;
        }

        public override void UpdateMask(FilterMask mask) {
            lock (masksLock) {
                masks.Clear();
                masks.AddLast(new FilterMask(mask.MaskSelection, mask.MaskValue));
            }
        }

		public void ClearAcceptanceMasks() {
			lock(masksLock)
				masks.Clear();
		}

		public void AddAcceptanceMask(FilterMask mask) {
			lock(masksLock)
                masks.AddLast(new FrameBuffer.FilterMask(mask.MaskSelection, mask.MaskValue));
		}
	}
}
