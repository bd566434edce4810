/*
 * Tests a ConfigurationElement hosted in a ConfigurationMaster form against node 1 on the first
 * board channel at 125 kbaud. The constructor builds the board, an SDO client, the form and one
 * element, and Dispose tears them down, so every test starts from a fresh form. startDownload
 * reads the node into a DCF file, which valueIn parses back through ObjectDirectory. startUpload
 * writes a DCF to the node, which is checked by reading the values back over SDO. Errors and
 * messages are read from the form's tbLog text or from the dialog that opens.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;
using CAN.VCI3;
using ConfigurationMaster;
using Xunit;

namespace Tests.Configuration
{
    /// <summary>
    /// ConfigurationMaster's rows against the simulated node (id 1, SimulatedNode.eds).
    /// </summary>
    [Collection("Bus")]
    public class ConfigurationMasterTests : IDisposable
    {
        private CANBoard board;
        private SDO sdo;
        private global::ConfigurationMaster.ConfigurationMaster form;
        private ConfigurationElement element;
        private string eds = WorkingDir.Path + "EdsFiles" + Path.DirectorySeparatorChar + "SimulatedNode.eds";

        public ConfigurationMasterTests()
        {
            board = new VCI3Driver().listBoards()[0].createBoard(0);
            board.start(new Baudrate(125));
            sdo = new SDO(board);
            form = new global::ConfigurationMaster.ConfigurationMaster(board);
            element = new ConfigurationElement(board, 1, form);
            // Find searches child controls recursively, so the element lands in the device list
            // panel wherever that panel is nested in the form.
            form.Controls.Find("pDeviceList", true)[0].Controls.Add(element);
        }

        public void Dispose()
        {
            form.Dispose();
            board.free();
        }

        private static string temp(string name)
        {
            // The GUID keeps each test's file apart from the others; the name is appended, so
            // ".dcf" gives cm_ followed by 32 hex digits and then .dcf.
            return Path.Combine(Path.GetTempPath(), "cm_" + Guid.NewGuid().ToString("N") + name);
        }

        private static uint valueIn(string dcf, int index)
        {
            uint value = 0;
            bool found = false;
            // Only sub-index 0 entries that carry an active ParameterValue count; if several
            // match, the last one visited wins.
            new ObjectDirectory(dcf).traversObjectDirecory(delegate(ObjectDirectoryEntry entry)
            {
                if (entry.index == index && entry.subIndex == 0 && entry.activeParameterValue)
                {
                    value = entry.parameterValue;
                    found = true;
                }
                return false;
            });
            // Fails the test rather than returning 0, so a missing entry can't pass for a stored
            // zero.
            Assert.True(found, "no ParameterValue for 0x" + index.ToString("X"));
            return value;
        }

        private string log()
        {
            return form.Controls.Find("tbLog", true)[0].Text;
        }

        [Fact]
        public void DeviceToFileWritesTheNodesValuesIntoTheDcf()
        {
            // The node gets a distinct value first, so the DCF can only hold it if the download
            // really read the device.
            sdo.putData(1, 0x2001, 0, (ushort)0x0BCD);
            string dcf = temp(".dcf");
            element.startDownload(eds, dcf);

            Assert.Equal(0x0BCDu, valueIn(dcf, 0x2001));
            Assert.Equal(0x192u, valueIn(dcf, 0x1000));
            Assert.Contains("LastEDS=SimulatedNode.eds", File.ReadAllText(dcf));
        }

        [Fact]
        public void FileToDeviceWritesTheDcfValuesToTheNode()
        {
            // Distinctive values make their ParameterValue lines unique in the DCF, so the string
            // replacements below hit exactly these entries.
            sdo.putData(1, 0x2000, 0, (byte)0xA7);
            sdo.putData(1, 0x2002, 0, 0x11111111u);
            string dcf = temp(".dcf");
            element.startDownload(eds, dcf);
            // The values are written in decimal: 0xA7 becomes 167 and 0x5A becomes 90. The
            // trailing line break anchors each match to a whole value, so a longer number such as
            // 1670 is left alone.
            string text = File.ReadAllText(dcf)
                .Replace("ParameterValue=" + 0xA7 + "\r\n", "ParameterValue=" + 0x5A + "\r\n")
                .Replace("ParameterValue=" + 0x11111111 + "\r\n", "ParameterValue=" + 0x12345678 + "\r\n");
            File.WriteAllText(dcf, text);

            element.startUpload(dcf);

            Assert.Equal(0x5Au, sdo.getData(1, 0x2000, 0).getInt());
            Assert.Equal(0x12345678u, sdo.getData(1, 0x2002, 0).getInt());
        }

        /// <summary>
        /// A board whose sends fail with an exception that is not an SDOException.
        /// </summary>
        private class FailingBoard : CANBoard
        {
            public override void start(Baudrate baudrate) { }
            public override Baudrate getCurrentBaudrate() { return new Baudrate(125); }
            public override void free() { }
            public override void sendObject(CANFrame frame, object sender, bool callRXListeners) { throw new InvalidOperationException("send failed"); }
            public override string getBoardDescription() { return "failing"; }
            public override string getUniqueId() { return "failing"; }
        }

        [Fact]
        public void UploadErrorLogNamesTheItemInHex()
        {
            string dcf = temp(".dcf");
            element.startDownload(eds, dcf);
            // This second element shares the form, so its error goes into the same tbLog; the DCF
            // comes from a real download.
            new ConfigurationElement(new FailingBoard(), 1, form).startUpload(dcf);
            Assert.Contains("send failed Item: 0x2001-0x0 Value: ", log());
        }

        [Fact]
        public void MissingDcfMessageIsCaptionedDcfFileSelect()
        {
            element.IsSelected = true;
            string caption = null;
            // This is a Windows Forms timer, so it ticks on the UI thread while the invoked
            // handler below blocks in its modal dialog. It must therefore start before the
            // invocation.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                    if (open != form)
                    {
                        caption = open.Text;
                        timer.Stop();
                        open.Close();
                        return;
                    }
            };
            timer.Start();
            // The handler is private, so it is reached by reflection and called with a null
            // sender.
            typeof(global::ConfigurationMaster.ConfigurationMaster).GetMethod("bStartUpload_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, EventArgs.Empty });
            Assert.Equal("DCF File Select", caption);
        }
    }
}
