/*
 * Raises onGuardingMessage for each received frame in function group 14 (COB-IDs 0x700 to 0x77F).
 * The event reports the node id, a state decoded from the first data byte, the frame's RTR flag
 * and the toggle bit. The constructor subscribes to the board's receive event and free() removes
 * that subscription. Handlers are added, removed and invoked under one lock.
 */
namespace CAN.CANOpen {
	public class Guarding {
		public enum GuardingState {
			BootUp, Stopped, Peroperational, Operational, Undefined
		}

		public const int BOOTUP_MESSAGE = 0x00;
		public const int STOPPED_MESSAGE = 0x04;
		public const int PREOPERATIONAL_MESSAGE = 0x7F;
		public const int OPERATIONAL_MESSAGE = 0x05;

		public delegate void OnGuardingMessageHandler(int nodeId, GuardingState state, bool rtr, bool toggleBit);

        CANBoard board;

		public Guarding(CANBoard board) {
			this.board = board;
			board.onRXCan+=new CAN.CANBoard.onRXCanHandler(board_onRXCan);
        }

		public void free() {
			board.onRXCan-=new CAN.CANBoard.onRXCanHandler(board_onRXCan);
		}

		private void board_onRXCan(CANFrame data, object sender) {
			// Integer division by 128 keeps the function group, e.g. 0x705 / 128 = 14 with node
			// 0x705 % 128 = 5.
			if((data.cobId / Constants.ADDRESS_SPACE)!=Constants.GUARDING_BASE)
				return;

			// The low seven bits pick the state and the top bit is the toggle bit; e.g. 0x85 gives
			// Operational with toggle true, and unknown values still fire as Undefined.
			switch(data.data[0]%128) {
				case BOOTUP_MESSAGE:
					fireOnGuardingMessage(data.cobId%Constants.ADDRESS_SPACE, GuardingState.BootUp, data.rtr, (data.data[0]/128)!=0);
					break;
				case STOPPED_MESSAGE:
					fireOnGuardingMessage(data.cobId%Constants.ADDRESS_SPACE, GuardingState.Stopped, data.rtr, (data.data[0]/128)!=0);
					break;
				case OPERATIONAL_MESSAGE:
					fireOnGuardingMessage(data.cobId%Constants.ADDRESS_SPACE, GuardingState.Operational, data.rtr, (data.data[0]/128)!=0);
					break;
				case PREOPERATIONAL_MESSAGE:
					fireOnGuardingMessage(data.cobId%Constants.ADDRESS_SPACE, GuardingState.Peroperational, data.rtr, (data.data[0]/128)!=0);
					break;
				default:
					fireOnGuardingMessage(data.cobId%Constants.ADDRESS_SPACE, GuardingState.Undefined, data.rtr, (data.data[0]/128)!=0);
					break;
			}
		}

		object _onGuardingMessageLock=new object();
		OnGuardingMessageHandler _onGuardingMessage=null;

		public event OnGuardingMessageHandler onGuardingMessage {
			add { lock (_onGuardingMessageLock) { _onGuardingMessage+=value; } }
			remove { lock (_onGuardingMessageLock) { _onGuardingMessage-=value; } }
		}

		/// <summary>
		/// Handlers run while the lock is held, so another thread adding or removing a handler
		/// waits until they return.
		/// </summary>
		public void fireOnGuardingMessage(int nodeId, GuardingState state, bool rtr, bool toggleBit) {
			lock (_onGuardingMessageLock) {
				if (_onGuardingMessage!=null)
					_onGuardingMessage(nodeId, state, rtr, toggleBit);
			}
		}

	}
}
