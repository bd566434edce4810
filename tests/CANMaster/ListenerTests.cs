using System;
using System.Windows.Forms;
using CAN;
using CANMaster.Forms;
using Xunit;

namespace Tests.CANMaster
{
    /// <summary>
    /// The listener objects of a view on a board that keeps running: frames are fired on a
    /// DummyCANBoard as the receive thread would.
    /// </summary>
    public class ListenerTests
    {
        DummyCANBoard board = new DummyCANBoard();

        static CANFrame frame(int cobId, params byte[] data)
        {
            return Tests.Tracer.TracerTests.frame(cobId, data);
        }

        static T child<T>(Control control, string name) where T : Control
        {
            return ObjectKindTests.child<T>(control, name);
        }

        /// <summary>
        /// A 40-bit SRDO value sent plain and inverted: a pair whose halves differ only in bit 32
        /// is an error, whichever half comes first; a matching pair is validated.
        /// </summary>
        [Fact]
        public void SRDOPairDifferingAboveBit31IsAnError()
        {
            SRDOVisualizer srdo = new SRDOVisualizer(board);
            srdo.setNonInvertedConfiguration(new SafetyCofiguration { cobId = 0x181, bitCount = 40 });
            srdo.setInvertedConfiguration(new SafetyCofiguration { cobId = 0x182, bitCount = 40 });
            CANFrame plain = frame(0x181, 5, 0, 0, 0, 1);
            CANFrame inverted = frame(0x182, 0xFA, 0xFF, 0xFF, 0xFF, 0xFE);
            CANFrame invertedOfFive = frame(0x182, 0xFA, 0xFF, 0xFF, 0xFF, 0xFF);
            CANFrame[][] pairs = { new[] { plain, inverted }, new[] { plain, invertedOfFive }, new[] { invertedOfFive, plain } };
            string[] shown = new string[pairs.Length];
            for (int i = 0; i < pairs.Length; i++)
            {
                child<Button>(srdo, "button1").PerformClick();
                board.fireOnRXCan(pairs[i][0], this);
                board.fireOnRXCan(pairs[i][1], this);
                Tests.Tracer.TracerTests.call(srdo, "timer1_Tick", srdo, EventArgs.Empty);
                shown[i] = child<Label>(srdo, "lbData").Text;
            }
            Assert.Equal(new[] { "0x5", "Error", "Error" }, shown);
            srdo.Dispose();
        }

        /// <summary>
        /// A frame that comes before the listener's window exists is not shown, and the listener
        /// still shows the frames that come once it is on a shown form. Removed listeners leave
        /// the board.
        /// </summary>
        [Fact]
        public void ListenersShowFramesOnceShownAndLeaveTheBoardWhenDisposed()
        {
            int rx = board.RxHandlerCounter, tx = board.TxHandlerCounter;
            J1939ReadField field = new J1939ReadField(board);
            field.setCobId(0x18FF0001);
            field.setByteMask(ulong.MaxValue);
            field.setCountByte(1);
            FrameListener listener = new FrameListener(board, -1);
            board.fireOnRXCan(frame(0x18FF0001, 7), this);

            Form form = new Form();
            form.Controls.Add(field);
            form.Controls.Add(listener);
            form.Show();
            board.fireOnRXCan(frame(0x18FF0001, 9), this);
            Application.DoEvents();
            Assert.Equal("9", child<System.Windows.Forms.TextBox>(field, "tbValue").Text);
            Assert.Contains("0x18FF0001", child<Label>(listener, "lbCobId").Text);

            form.Close();
            Assert.Equal(rx, board.RxHandlerCounter);
            Assert.Equal(tx, board.TxHandlerCounter);
        }
    }
}
