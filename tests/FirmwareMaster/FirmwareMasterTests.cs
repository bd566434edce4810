using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;
using CAN.CANOpen.Tools;
using CAN.VCI3;
using FirmwareMaster;
using Xunit;

namespace Tests.Firmware
{
    /// <summary>
    /// FirmwareMaster's Start Programming against the simulated node (id 1), which keeps the
    /// downloaded bytes readable at 0x3001/0 while its bootloader runs.
    /// </summary>
    [Collection("Bus")]
    public class FirmwareMasterTests : IDisposable
    {
        const string Mhx = "S00600004844521B\nS1130000000102030405060708090A0B0C0D0E0F74\nS1070010DEADBEEFB0\nS9030000FC\n";

        private CANBoard board;
        private global::FirmwareMaster.FirmwareMaster form;

        public FirmwareMasterTests()
        {
            board = new VCI3Driver().listBoards()[0].createBoard(0);
            board.start(new Baudrate(125));
            form = new global::FirmwareMaster.FirmwareMaster(board);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            board.free();
        }

        private T find<T>(string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void StartProgrammingDownloadsTheFileByBlockAndExpeditedLocksTheFormAndLogs()
        {
            string firmware = Path.Combine(Path.GetTempPath(), "fm_" + Guid.NewGuid().ToString("N") + ".mhx");
            File.WriteAllText(firmware, Mhx);
            string logfile = Path.ChangeExtension(firmware, ".csv");
            ProgrammingUnit unit = new ProgrammingUnit(board, 1);
            find<Panel>("devices").Controls.Add(unit);
            unit.getInfos();
            find<Label>("lbFirmware").Text = firmware;
            find<TextBox>("tbLogfile").Text = logfile;

            foreach (bool block in new[] { true, false })
            {
                unit.setChecked(true);
                find<CheckBox>("cbBlockTransfer").Checked = block;
                typeof(global::FirmwareMaster.FirmwareMaster).GetMethod("btStart_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });

                // The form stays locked while the unit programs: Stop is usable, Start is not.
                Assert.True(find<Button>("btStop").Enabled);
                Assert.False(find<Button>("btStart").Enabled);
                Tests.CANMasterMain.MainWindowTests.waitFor(() => find<Button>("btStart").Enabled, 30000);
                Assert.False(unit.isChecked());

                // The firmware runs again; back in the bootloader the node hands out what it stored.
                Bootloader bootloader = new Bootloader(board, 1);
                Assert.True(bootloader.tryConnectTarget(false, ""));
                byte[] stored = new SDO(board).getData(1, 0x3001, 0).data;
                // The next round starts once the firmware has booted, as a user would wait for it.
                FrameBuffer bootUp = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, 0x7FF, 0x701);
                bootloader.startFirmware();
                bootUp.PopNext(2000);
                bootUp.Dispose();
                // Block transfer sends the file's bytes; expedited sends each line but S0, ending in "\n".
                string expected = block ? Mhx : string.Concat(Mhx.Split('\n').Skip(1).Where(l => l.Length > 0).Select(l => l + "\n"));
                Assert.Equal(Encoding.ASCII.GetBytes(expected), stored);
            }

            string[] log = File.ReadAllLines(logfile);
            Assert.Equal(3, log.Length);
            Assert.Contains(";OK;1;49374;Simulated Node;1;2;", log[2]);
        }

        /// <summary>
        /// A device on the second channel that answers every SDO upload to the node with the value.
        /// </summary>
        private static CANBoard device(int node, params byte[] value)
        {
            CANBoard other = new VCI3Driver().listBoards()[0].createBoard(1);
            other.start(new Baudrate(125));
            other.onRXCan += (frame, sender) =>
            {
                if (frame.cobId != 0x600 + node || frame.data[0] != 0x40) return;
                CANFrame answer = new CANFrame();
                answer.cobId = 0x580 + node;
                answer.length = 8;
                answer.data[0] = 0x43;
                Array.Copy(frame.data, 1, answer.data, 1, 3);
                Array.Copy(value, 0, answer.data, 4, 4);
                other.sendObject(answer);
            };
            return other;
        }

        private bool? run(Action<ProgrammingUnit.FinishedNotify> start, int seconds)
        {
            bool? result = null;
            start((r, u) => result = r);
            Tests.CANMasterMain.MainWindowTests.waitFor(() => result != null, seconds * 1000);
            return result;
        }

        [Fact]
        public void StopAfterContactingAUnitAbove127KeepsItsNodeId()
        {
            CANBoard other = device(0x85, 0x43, 0x31, 0x32, 0x4C);
            try
            {
                ProgrammingUnit unit = new ProgrammingUnit(board, 0x85);
                find<Panel>("devices").Controls.Add(unit);
                // Stop is pressed while the unit is contacted; the download ends after the id was split.
                Assert.Equal(false, run(notify => { unit.startProgress(notify, "fw.mhx", true); unit.abortProgress(); }, 30));
                Assert.Equal(0x85, unit.getNodeId());
            }
            finally
            {
                other.free();
            }
        }

        [Fact]
        public void ComplexDownloadFailsOnABootloaderRecordWithoutItsMarker()
        {
            CANBoard other = device(5, 0, 0, 0, 0);
            ProgrammingUnit unit = new ProgrammingUnit(board, 5);
            try
            {
                find<Panel>("devices").Controls.Add(unit);
                Assert.Equal(false, run(notify => unit.startFullDownload(notify, "bl.mhx", "co.mhx", "ul.mhx", "fw.mhx", true, 12), 20));
            }
            finally
            {
                unit.abortProgress();
                other.free();
            }
        }
    }
}
