using System;

namespace CAN.VCI2
{
    public partial class CANBoardVCI2
    {
        private partial class WorkerThread
        {
            /// <summary>
            /// The receive loop: waits for the interrupt's wake-up, then empties the RX queue and
            /// reports every object to the RX listeners.
            /// </summary>
            private unsafe void execute()
            {
                VCI_CAN_OBJ* objs = stackalloc VCI_CAN_OBJ[board.queueLength];
                while (!terminated)
                {
                    sem.WaitOne();
                    int count;
                    while (!terminated && (count = VCIDriver.VCI_ReadQueObj(board.handle, board.hRxQue, (ushort)board.queueLength, objs)) > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            board.fireOnRXCan(createFromVCI(ref objs[i]), board);
                        }
                    }
                }
            }
        }
    }
}
