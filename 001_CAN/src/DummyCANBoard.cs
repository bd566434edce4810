using System;

namespace CAN
{
    /// <summary>
    /// A board with no hardware behind it: start and free do nothing and sent frames are dropped.
    /// </summary>
    public class DummyCANBoard : CANBoard
    {
        private Baudrate currentBaudrate = new Baudrate(Baudrate.rates[2]);

        public override void start(Baudrate baudrate)
        {
            Baudrate oldBaudrate = currentBaudrate;
            currentBaudrate = new Baudrate(baudrate);
            fireOnBaudrateChange(currentBaudrate, oldBaudrate);
        }

        public override Baudrate getCurrentBaudrate()
        {
            return currentBaudrate;
        }

        public override void free()
        {
        }

        public override void sendObject(CANFrame data, object sender, bool callRXListeners)
        {
        }

        public override string getBoardDescription()
        {
            return "No CAN Board";
        }

        public override string getUniqueId()
        {
            return "dummy";
        }
    }
}
