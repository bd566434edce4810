/*
 * Drives one channel of a VCI3 device through the library's channel, control, reader and writer
 * objects. The constructor opens and activates the channel and starts the worker thread at once,
 * so frames can arrive before start() opens the control socket and sets the line's mode and bit
 * timing. The worker waits on workerWakeUp, which the reader signals. On each wake-up it reads up
 * to 1000 messages and turns data, status, info and error messages into the base class events.
 * free() tells the worker to end, waits up to a second, then closes the channel and controller.
 */
using System;
using Ixxat.Vci3.Bal.Can;
using Ixxat.Vci3;
using System.Threading;
using System.Windows.Forms;

namespace CAN.VCI3
{
    public class CANBoardVCI3 : CANBoard
    {
        private IVciDevice device;
        private int channelNr;
        private ICanChannel channel;
        private ICanControl controller;
        private Thread workerThread;
        private AutoResetEvent workerWakeUp = new AutoResetEvent(false);
        private Semaphore workerEnded = new Semaphore(0,1);
        private Baudrate currentBaudrate;
        private ICanMessageWriter writer;
        private bool listOnlyMode;
        private CANBoard.CanStatus lastCanStatus;
        private CANBoard.BoxStatus lastBoxStatus;

        public CANBoardVCI3(IVciDevice device, int channelNr, bool listOnlyMode)
        {
            this.device = device;
            this.channelNr = channelNr;
            this.listOnlyMode = listOnlyMode;

            channel = device.OpenBusAccessLayer().OpenSocket((byte)channelNr, typeof(ICanChannel)) as ICanChannel;
            channel.Initialize(1000, 1000, false);
            startTimer();
            channel.Activate();

            writer = channel.GetMessageWriter();

            // The worker runs from construction on, so it reads the channel before start() has
            // configured the line.
            workerThread = new Thread(worker);
            workerThread.Start();
        }

        public override void start(Baudrate baudrate)
        {
            // The control socket is opened only on the first start(); later calls reuse it to set
            // up the line again with a new bit rate.
            if (controller == null)
            {
                controller = device.OpenBusAccessLayer().OpenSocket((byte)channelNr, typeof(ICanControl)) as ICanControl;
            }
            // Standard and extended identifiers and error frames are always enabled; ListOnly is
            // added for boards created from the listen-only descriptor.
            CanOperatingModes canOperatingMode = CanOperatingModes.Standard | CanOperatingModes.Extended | CanOperatingModes.ErrFrame;
            if (listOnlyMode) canOperatingMode |= CanOperatingModes.ListOnly;
            controller.InitLine(canOperatingMode, new CanBitrate((byte)baudrate.getT1(), (byte)baudrate.getT2()));
            controller.StartLine();
            startTimer();
            // The baud rate is recorded only after the line has started, so if InitLine or
            // StartLine throws, the old value is kept and no change event is raised.
            Baudrate oldBaudrate = currentBaudrate;
            currentBaudrate = baudrate;

            fireOnBaudrateChange(baudrate, oldBaudrate);
        }

        public override CAN.Baudrate getCurrentBaudrate()
        {
            return currentBaudrate;
        }

        public override void free()
        {
            // The writer is disposed first, so sendObject cannot be used after free().
            writer.Dispose();
            // workerEnd is set before the event so that the woken worker leaves its loop; WaitOne
            // gives up after 1000 ms, and the channel is closed whether the worker has ended or
            // not.
            workerEnd = true;
            workerWakeUp.Set();
            workerEnded.WaitOne(1000, false);
            channel.Deactivate();
            channel.Dispose();
            // controller is null when start() was never called.
            if (controller != null)
            {
                // StopLine errors are ignored so that the controller is still disposed.
                try
                {
                    controller.StopLine();
                }
                catch (Exception)
                {
                }
                controller.Dispose();
            }
        }
        
        /// <summary>
        /// Copies the frame into a library message, setting only the first length data bytes. With
        /// callRXListeners, self-reception is requested: the sent frame comes back through the
        /// reader, and the worker then raises fireOnTXCan for it, instead of this method raising it
        /// directly.
        /// </summary>
        public override void sendObject(CAN.CANFrame data, object sender, bool callRXListeners)
        {
            CanMessage canMsg = new CanMessage();
            canMsg.RemoteTransmissionRequest = data.rtr;
            canMsg.Identifier = (uint)data.cobId;
            canMsg.DataLength = (byte)data.length;
            canMsg.ExtendedFrameFormat = data.extendedFrame;
            for(int i = 0; i < data.length; i++){
                canMsg[i] = data.data[i];
            }
            if(callRXListeners){
                canMsg.SelfReceptionRequest = true;
            }
            writer.SendMessage(canMsg);
        }

        /// <summary>
        /// Set by free(); the worker checks it only after it wakes and has read the waiting
        /// messages.
        /// </summary>
        private bool workerEnd = false;

        private void worker()
        {
            ICanMessageReader reader = channel.GetMessageReader();
            
            // A threshold of 1 makes the reader signal workerWakeUp as soon as a single message is
            // waiting.
            reader.Threshold = 1;
            reader.AssignEvent(workerWakeUp);
            // These start as OK and Stop until status and info messages change them.
            lastCanStatus = CAN.CANBoard.CanStatus.OK;
            lastBoxStatus = CAN.CANBoard.BoxStatus.Stop;
            
            try
            {
                // The buffer is reused on every wake-up; ReadMessages returns how many entries it
                // filled, at most 1000.
                CanMessage[] canMsg = new CanMessage[1000];
                while (!workerEnd)
                {
                    workerWakeUp.WaitOne();
                    int count=reader.ReadMessages(canMsg);
                    for (int i = 0; i < count; ++i)
                    {
                        switch (canMsg[i].FrameType)
                        {
                            case CanMsgFrameType.Data:
                                CANFrame val = new CANFrame();
                                val.rtr = canMsg[i].RemoteTransmissionRequest;
                                val.length = canMsg[i].DataLength;
                                // Converts ticks to nanoseconds. The tick rate is ClockFrequency /
                                // TimeStampCounterDivisor. For example, at a 1 MHz tick rate, 250
                                // ticks gives 250 * 1e9 / 1e6 = 250000 ns. The channel's own clock
                                // is used, because controller is null until start() has been called.
                                val.timestamp = ((ulong)canMsg[i].TimeStamp * 1000000000)/(channel.ClockFrequency / channel.TimeStampCounterDivisor);
                                val.cobId = (int) canMsg[i].Identifier;
                                val.extendedFrame= canMsg[i].ExtendedFrameFormat;

                                // Only the first length bytes are copied; the rest of val.data
                                // stays as the new CANFrame left it.
                                for (int j = 0; j < val.length; ++j)
                                {
                                    val.data[j] = canMsg[i][j];
                                }
                                // Listener exceptions are caught per message, so a failing
                                // listener does not end the worker.
                                try{
                                    // Frames sent with self-reception come back here and are
                                    // reported as transmitted, not as received.
                                    if (canMsg[i].SelfReceptionRequest)
                                    {
                                        fireOnTXCan(val, this);
                                    }
                                    else
                                    {
                                        fireOnRXCan(val, this);
                                    }
                                }
                                catch(Exception e)
                                {
                                    Console.WriteLine("Exception In Worker Thread.");
                                    Console.WriteLine(e.Message);
                                }
                                break;
                            case CanMsgFrameType.Status:
                                try
                                {
                                    // The first data byte is cast straight to CanStatus; the box
                                    // status stays as the last info message set it.
                                    lastCanStatus = (CAN.CANBoard.CanStatus)canMsg[i][0];
                                    fireOnStatusChange(lastBoxStatus, lastCanStatus);
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine("Exception In Worker Thread.");
                                    Console.WriteLine(e.Message);
                                }
                                break;
                            case CanMsgFrameType.Info:
                                // The first data byte selects the new box status, and any other
                                // value keeps the previous one; every info message also resets the
                                // CAN status to OK.
                                switch ((CanMsgInfoValue)canMsg[i][0])
                                {
                                    case CanMsgInfoValue.Stop:
                                        lastBoxStatus = CAN.CANBoard.BoxStatus.Stop;
                                        break;
                                    case CanMsgInfoValue.Start:
                                        lastBoxStatus = CAN.CANBoard.BoxStatus.Start;
                                        break;
                                    case CanMsgInfoValue.Reset:
                                        lastBoxStatus = CAN.CANBoard.BoxStatus.Reset;
                                        break;
                                }

                                lastCanStatus = CAN.CANBoard.CanStatus.OK;
                                try
                                {
                                    fireOnStatusChange(lastBoxStatus, lastCanStatus);
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine("Exception In Worker Thread.");
                                    Console.WriteLine(e.Message);
                                }
                                break;
                            case CanMsgFrameType.Error:
                                try
                                {
                                    // The error code is the first data byte, and its timestamp
                                    // uses the same tick-to-nanosecond conversion as data frames.
                                    fireOnErrorCan((CAN.CANBoard.CanError)canMsg[i][0], (((ulong)canMsg[i].TimeStamp * 1000000000) / (channel.ClockFrequency / channel.TimeStampCounterDivisor)));   
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine("Exception In Worker Thread.");
                                    Console.WriteLine(e.Message);
                                }
                                break;
                            default:
                                Console.WriteLine("Other CAN Message: " + canMsg[i].FrameType + " Data0: 0x" +  canMsg[i][0].ToString("X02") + "( " + canMsg[i] + ")");
                                break;
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // An exception outside the per-message handlers ends the worker, but the reader is
                // still disposed and workerEnded released, so free() does not wait the full
                // second.
                Console.WriteLine(e);
                MessageBox.Show("FATAL ERROR in CANRX Worker Thread. Please Restart the Application");
            }
            reader.Dispose();
            workerEnded.Release();
        }

        public override String getBoardDescription()
        {
            if (listOnlyMode)
            {
                // lastCanStatus is written by the worker thread, so the description shows the
                // latest status message.
                return "VCI3 Device - Listening Only Mode (" + device.Description + " / Channel:" + channelNr + "/State: " + lastCanStatus + ")";
            }
            else
            {
                return "VCI3 Device (" + device.Description + " / Channel:" + channelNr + "/State: " + lastCanStatus +")";
            }
        }

        public override String getUniqueId()
        {
            return "vci3." + device.UniqueHardwareId;
        }
    }
}
