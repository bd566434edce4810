/*
 * Drives the CANopen tracer, its import dialog and the TraceToFile tool through their private
 * handlers and fields by reflection. Frames come from a DummyCANBoard or, in the bus class, from a
 * second channel of a VCI3 board. Traced frames sit in the tracer's dataList, which the helpers
 * copy and turn into comparable text. Exports and imports go through real files, with the file
 * dialog filled in by a timer. The field, call and frame helpers are also used by the launcher and
 * library tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;
using CAN.VCI3;
using System.Threading;
using CANOpenTracerName;
using Xunit;

namespace Tests.Tracer
{
    /// <summary>
    /// The tracer's jobs driven through its windows: handlers are invoked as the buttons would,
    /// file dialogs are answered by typing the file name and pressing the accept button.
    /// </summary>
    public class TracerTests
    {
        internal static T field<T>(object o, string name)
        {
            // A wrong field name makes GetField return null and GetValue then throw, so a renamed
            // field fails the tests loudly.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        internal static object call(object o, string name, params object[] args)
        {
            // The method is found by name alone, so an overloaded handler name would make
            // GetMethod throw AmbiguousMatchException. An exception thrown by the handler arrives
            // wrapped in TargetInvocationException.
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        static void click(object form, string handler)
        {
            // The form itself is passed as sender, with empty event arguments.
            call(form, handler, form, EventArgs.Empty);
        }

        /// <summary>
        /// Answers the next file dialog (Mono's file dialog window) the way a user does: file name
        /// typed in, accept pressed.
        /// </summary>
        static void answerFileDialog(string path)
        {
            // A Windows Forms timer ticks on the UI thread, so it still runs while the modal
            // dialog pumps messages. It checks every 200 ms until a dialog is open.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // Modal and a set accept button tell the dialog apart from the other open forms.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.AcceptButton != null && f.GetType().Name == "DialogForm");
                if (dialog == null) return;
                timer.Stop();
                // Matching the exact ComboBox type skips derived combo boxes in the dialog and
                // leaves the editable file-name box.
                ComboBox name = all(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// A depth-first walk that yields each control before its children.
        /// </summary>
        static IEnumerable<Control> all(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in all(c)) yield return d;
            }
        }

        internal static CANFrame frame(int cobId, params byte[] data)
        {
            // The bytes are copied into the frame's own data array, so passing more bytes than
            // that array holds would make Array.Copy throw.
            CANFrame f = new CANFrame();
            f.cobId = cobId;
            f.length = data.Length;
            Array.Copy(data, f.data, data.Length);
            return f;
        }

        internal static List<CANFrame> trace(CANOpenTracerName.CANOpenTracer tracer)
        {
            // ToList takes a copy, so frames traced later do not change a list the test already
            // holds.
            return field<LinkedList<CANFrame>>(tracer, "dataList").ToList();
        }

        internal static string text(CANFrame f)
        {
            CANOpenTracerName.CANOpenTracer.CANErrorFrame e = f as CANOpenTracerName.CANOpenTracer.CANErrorFrame;
            // An error frame prints as e plus its error. Other frames print the id in three hex
            // digits, r or d, the length, and the bytes joined by dashes, with no bytes for RTR,
            // for example 0 185 d 3 01-AB-10.
            return f.timestamp + " " + (e != null ? "e " + e.error : f.cobId.ToString("X3") + (f.rtr ? " r " : " d ") + f.length + " " + BitConverter.ToString(f.data, 0, f.rtr ? 0 : f.length));
        }

        [Fact]
        public void CANOpenRenderDecodesNmtSdoPdoEmcyHeartbeatAndLss()
        {
            // A minimal EDS that only names 0x1018 and its subindex 1, so the SDO texts can show
            // object names.
            string eds = Path.GetTempFileName();
            File.WriteAllText(eds, "[1018]\r\nParameterName=Identity Object\r\n[1018sub1]\r\nParameterName=Vendor-ID\r\n");
            CANOpenRender render = new CANOpenRender(new ObjectDirectory(eds));
            // The bitmap is wide enough for a whole row; the pixel 5 from the right edge is
            // checked against the colour expected for the frame's type.
            Bitmap row = new Bitmap(1600, 20);
            Graphics g = Graphics.FromImage(row);
            CANFrame rtr = frame(0x705, 0);
            rtr.rtr = true;
            // Each case holds a frame, its expected colour, a private description method and the
            // expected text. For example, 0x85 on 0x705 splits into toggle bit 1 (0x80) and state
            // 5, Operational. The upload answer 0x43 carries its four bytes in little-endian
            // order, giving 0x12345678, and the abort bytes 00 00 02 06 give code 0x06020000.
            object[][] cases = {
                new object[] { frame(0x000, 0x01, 0x05), Color.LightPink, "getNMTDescription", "Start Communication" },
                new object[] { frame(0x000, 0x82, 0x00), Color.LightPink, "getNMTDescription", "Reset Communication" },
                new object[] { frame(0x605, 0x40, 0x18, 0x10, 0x01, 0, 0, 0, 0), Color.LightGreen, "getSDODescription", "Vendor-ID / 0x1018-01 Upload Data " },
                new object[] { frame(0x585, 0x43, 0x18, 0x10, 0x00, 0x78, 0x56, 0x34, 0x12), Color.GreenYellow, "getSDODescription", "Identity Object / 0x1018-00 Upload Data 0x12345678" },
                new object[] { frame(0x585, 0x80, 0x00, 0x20, 0x00, 0x00, 0x00, 0x02, 0x06), Color.Green, "getSDODescription", "0x2000-00 ABORT: " + SDO.getSDOAbortCode(0x06020000) },
                new object[] { frame(0x185, 0x34, 0x12), Color.LightBlue, "getPDODescription", "0x1234" },
                new object[] { frame(0x205, 0x01), Color.Cyan, "getPDODescription", "0x01" },
                new object[] { frame(0x085, 0x10, 0x81, 0x11, 0x01, 0x02, 0x03, 0x04, 0), Color.Red, "getEmergencyDesription", "Error code: 0x8110 " + Emergency.getEmergencyCode(0x8110) + " / Register : 0x11 / Manufactor: 0x02010403" },
                new object[] { frame(0x705, 0x85), Color.Orange, "getGuardingDescription", "State: Operational / Toggle Bit: 1" },
                new object[] { frame(0x705, 0x00), Color.Orange, "getGuardingDescription", "State: BootUp Event / Toggle Bit: 0" },
                new object[] { rtr, Color.Orange, "getGuardingDescription", "RTR" },
                new object[] { frame(0x7E5, 0x04, 0x01), Color.Yellow, "getLSSMasterDescription", "Switch Mode Globale: Configuration" },
                new object[] { frame(0x7E5, 0x11, 0x05), Color.Yellow, "getLSSMasterDescription", "Set Node Id To 5" },
                new object[] { frame(0x7E4, 0x11, 0x00), Color.LightYellow, "getLSSSlaveDescription", "Command Response: No Error" },
                new object[] { frame(0x7E4, 0x5E, 0x05), Color.LightYellow, "getLSSSlaveDescription", "Node Id: 5" },
            };
            foreach (object[] c in cases)
            {
                CANFrame f = (CANFrame)c[0];
                // The row is drawn first because the colour is read from the bitmap, separately
                // from the text check.
                render.drawLine(g, 0, row.Width, SystemFonts.DefaultFont, f);
                Assert.Equal(((Color)c[1]).ToArgb(), row.GetPixel(row.Width - 5, 5).ToArgb());
                // getSDODescription is the only method that also takes the COB-ID.
                object[] args = (string)c[2] == "getSDODescription" ? new object[] { f, f.cobId } : new object[] { f };
                Assert.Equal((string)c[3], call(render, (string)c[2], args));
            }
            File.Delete(eds);
        }

        [Fact]
        public void LiveTraceExportsAndImportsTheSameFrames()
        {
            DummyCANBoard board = new DummyCANBoard();
            MainFrame main = new MainFrame(board);
            main.Show();
            CANOpenTracerName.CANOpenTracer tracer = field<CANOpenTracerName.CANOpenTracer>(main, "userControl12");
            CANFrame before = frame(0x185, 1);
            // This frame is fired while checkBox2 is unticked and does not appear in the trace,
            // which holds only rx, tx and the error frame.
            board.fireOnRXCan(before, null);
            field<CheckBox>(main, "checkBox2").Checked = true;
            CANFrame rx = frame(0x185, 0x01, 0xAB, 0x10);
            // Timestamps are exported as given, so 12345678000 and 5 start their CSV lines.
            rx.timestamp = 12345678000;
            CANFrame tx = frame(0x705, 0);
            tx.rtr = true;
            tx.timestamp = 5;
            board.fireOnRXCan(rx, null);
            board.fireOnTXCan(tx, null);
            // The error's second argument, 77, becomes the timestamp of the error line.
            board.fireOnErrorCan(CANBoard.CanError.Stuff, 77);
            List<CANFrame> traced = trace(tracer);
            // The received and sent frames come first, in arrival order.
            Assert.Equal(new[] { rx, tx }, traced.Take(2));
            Assert.Equal(3, traced.Count);

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            // The answer is scheduled before the click, because the click blocks inside the modal
            // dialog.
            answerFileDialog(file);
            click(main, "button3_Click");
            // Each line holds the timestamp, the hex id, d, r or e, the length, and each byte
            // followed by a space. The RTR frame still shows its one data byte 00.
            Assert.Equal("12345678000;185;d;3;01 AB 10 \n5;705;r;1;00 \n77;0;e;0;Stuff\n", File.ReadAllText(file).Replace("\r\n", "\n"));

            // This click clears the trace, so the import below starts from an empty list.
            click(main, "button1_Click_1");
            Assert.Empty(trace(tracer));
            click(main, "button2_Click");
            FileFormatDialog import = Application.OpenForms.OfType<FileFormatDialog>().Single();
            answerFileDialog(file);
            click(import, "button1_Click");
            // Frames are compared as text, so timestamps, ids, frame types and bytes are checked
            // rather than object identity.
            Assert.Equal(traced.Select(text), trace(tracer).Select(text));
            Assert.Contains("1 Data-Frames added\r\n1 RTR-Frames added\r\n1 Error-Frames added", field<TextBox>(import, "textBox3").Text);
            import.Close();
            main.Close();
            File.Delete(file);
        }
        /// <summary>
        /// A user formatter for lines such as 185#01AB10. The # becomes a space, so split[0] is the
        /// hex id and split[1] the data, two hex digits per byte. Timestamps are 0, and showFrame
        /// drops id 0x80.
        /// </summary>
        const string candumpFormatter = @"using System;
using CAN;
namespace CANOpenTracerName {
    public class Candump : FileFormatter {
        public string preFormatLine(string line) { return line.Replace(""#"", "" ""); }
        public char[] getDelimiters() { return new char[] { ' ' }; }
        public int getCOBID(string[] split) { return Convert.ToInt32(split[0], 16); }
        public bool getRTR(string[] split) { return false; }
        public int getLength(string[] split) { return split[1].Length / 2; }
        public byte getData(string[] split, int nr) { return Convert.ToByte(split[1].Substring(2 * nr, 2), 16); }
        public ulong getTimeStamp(string[] split) { return 0; }
        public bool showFrame(int cobId, CANData frame, ulong timespamp) { return cobId != 0x80; }
        public CANBoard.CanError getErrorType(string[] split) { return CANBoard.CanError.NoError; }
    }
}";

        [Fact]
        public void UserFormatterIsCompiledSavedAndUsed()
        {
            CANOpenTracerName.CANOpenTracer tracer = new CANOpenTracerName.CANOpenTracer();
            FileFormatDialog dialog = new FileFormatDialog(tracer);
            dialog.Show();
            // Tab index 2 holds the code editor for user formatters.
            field<TabControl>(dialog, "tabControl1").SelectedIndex = 2;
            field<AIMS.Libraries.CodeEditor.CodeEditorControl>(dialog, "codeEditor").Document.Text = candumpFormatter;
            string name = "candump" + Guid.NewGuid().ToString("N");
            field<ComboBox>(dialog, "comboBox1").Text = name;
            // Saves the code under Formatters, using the combo box text as the name. The file is
            // deleted right after reading, before the asserts, so a failure does not leave it
            // behind.
            click(dialog, "button3_Click");
            // WorkingDir.Path is joined by plain concatenation, so it must already end with a
            // separator.
            string saved = WorkingDir.Path + "Formatters" + Path.DirectorySeparatorChar + name + ".formatter.txt";
            string savedText = File.ReadAllText(saved);
            File.Delete(saved);
            Assert.Equal(candumpFormatter, savedText);
            Assert.Contains(name, field<ComboBox>(dialog, "comboBox1").Items.Cast<string>());

            string file = Path.GetTempFileName();
            // Three lines: one frame that is kept, one at 0x80 that is read but dropped by
            // showFrame, and one whose id does not parse, counted as ignored.
            File.WriteAllText(file, "185#01AB10\n080#00\nnot a frame\n");
            answerFileDialog(file);
            click(dialog, "button1_Click");
            Assert.Equal(new[] { "0 185 d 3 01-AB-10" }, trace(tracer).Select(text));
            Assert.Contains("Compile OK\r\nReading File... DONE\r\n  2 Lines Read / 1 Lines Ignored\r\n1 Data-Frames added", field<TextBox>(dialog, "textBox3").Text);
            dialog.Close();
            File.Delete(file);
        }

        [Fact]
        public void UserFormatterCompileErrorIsReported()
        {
            FileFormatDialog dialog = new FileFormatDialog(new CANOpenTracerName.CANOpenTracer());
            field<TabControl>(dialog, "tabControl1").SelectedIndex = 2;
            // Returning 0 from a bool method does not compile.
            field<AIMS.Libraries.CodeEditor.CodeEditorControl>(dialog, "codeEditor").Document.Text = candumpFormatter.Replace("return false;", "return 0;");
            // No file dialog answer is scheduled, since the run is expected to stop at the compile
            // error.
            click(dialog, "button1_Click");
            string output = field<TextBox>(dialog, "textBox3").Text;
            Assert.EndsWith("Error while compiling\r\n", output);
            Assert.Contains("error CS", output);
            dialog.Dispose();
        }

        [Fact]
        public void TraceToFileWritesEveryFrameAndLogsDetectedEvents()
        {
            DummyCANBoard board = new DummyCANBoard();
            IToolFactory factory = new TraceToFileFactory();
            TraceToFile tool = (TraceToFile)factory.create(board);
            tool.Show();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            field<TextBox>(tool, "textBox1").Text = file;
            AIMS.Libraries.CodeEditor.CodeEditorControl code = field<AIMS.Libraries.CodeEditor.CodeEditorControl>(tool, "tbCode");
            // The editor starts with a template detector, and each variant below is made by text
            // replacement.
            string template = code.Document.Text;
            CheckBox traceToFile = field<CheckBox>(tool, "checkBox1");
            // Compiles, but no class implements IEventDetector: logging does not start.
            code.Document.Text = template.Replace(" : IEventDetector", "");
            // Without a detector class, the box unticks itself at once and no file is created.
            traceToFile.Checked = true;
            Assert.False(traceToFile.Checked);
            Assert.Contains("Es kann keine EventDetector Klasse gefunden werden!", field<TextBox>(tool, "tbConsole").Text);
            Assert.False(File.Exists(file));

            // The detector now flags frames with COB-ID 0x705.
            code.Document.Text = template.Replace("return false;", "return frame.cobId == 0x705;");
            traceToFile.Checked = true;
            // The code cannot be edited while logging runs.
            Assert.False(code.Enabled);
            board.fireOnRXCan(frame(0x185, 0x01, 0x02), null);
            board.fireOnTXCan(frame(0x705, 0x05), null);
            board.fireOnErrorCan(CANBoard.CanError.Bit, 9);
            traceToFile.Checked = false;
            // Pending messages are processed before the file and the log are read.
            Application.DoEvents();
            // Every frame is written, sent and received alike, with timestamp 0 from the frame
            // helper and 9 for the error.
            Assert.Equal("0;185;d;2;01 02 \n0;705;d;1;05 \n9;0;e;0;Bit\n", File.ReadAllText(file).Replace("\r\n", "\n"));
            string log = field<TextBox>(tool, "tbLog").Text;
            // Frames are numbered from 0: the TX frame, second overall, is Frame Nr 1, and the
            // 0x185 frame was not flagged.
            Assert.Contains("  Frame Nr: 1\r\n  Frame Inhalt: 0x705", log);
            Assert.DoesNotContain("Frame Nr: 0", log);
            tool.Close();
            File.Delete(file);
        }

        static string missingFolderFile()
        {
            // The GUID folder is never created, so opening a file inside it fails.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "trace.csv");
        }

        [Fact]
        public void TraceToFileStopsWhenTheFileCannotBeOpenedOrTheDetectorThrows()
        {
            DummyCANBoard board = new DummyCANBoard();
            TraceToFile tool = new TraceToFile(board);
            tool.Show();
            TextBox path = field<TextBox>(tool, "textBox1");
            CheckBox traceToFile = field<CheckBox>(tool, "checkBox1");
            // The file's folder does not exist: logging stops and the handlers are detached.
            path.Text = missingFolderFile();
            traceToFile.Checked = true;
            // The stop is polled for because it can come after the tick returns.
            Tests.CANMasterMain.MainWindowTests.waitFor(() => !traceToFile.Checked, 5000);
            Assert.False(traceToFile.Checked);
            board.fireOnRXCan(frame(0x185, 1), null);
            // The receive count stays at 0: with the handlers detached, the frame fired after the
            // stop is not counted.
            Assert.Equal(0, field<int>(tool, "rxFrames"));

            // The detector throws on the second frame: the frames written up to it stay in the file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            path.Text = file;
            AIMS.Libraries.CodeEditor.CodeEditorControl code = field<AIMS.Libraries.CodeEditor.CodeEditorControl>(tool, "tbCode");
            // frameNr counts from 0, so the throw comes on 0x186, which is already in the file;
            // 0x187, fired after the stop, is not written.
            code.Document.Text = code.Document.Text.Replace("return false;", "if (frameNr == 1) throw new InvalidOperationException(\"detector failed\"); return false;");
            traceToFile.Checked = true;
            board.fireOnRXCan(frame(0x185, 1), null);
            board.fireOnRXCan(frame(0x186, 2), null);
            board.fireOnRXCan(frame(0x187, 3), null);
            Tests.CANMasterMain.MainWindowTests.waitFor(() => !traceToFile.Checked, 5000);
            Assert.False(traceToFile.Checked);
            Assert.Equal("0;185;d;1;01 \n0;186;d;1;02 \n", File.ReadAllText(file).Replace("\r\n", "\n"));
            Assert.Contains("detector failed", field<TextBox>(tool, "tbLog").Text);
            tool.Close();
            File.Delete(file);
        }

        [Fact]
        public void TracingGoesOnAfterAFailedExport()
        {
            DummyCANBoard board = new DummyCANBoard();
            CANOpenTracerName.CANOpenTracer tracer = new CANOpenTracerName.CANOpenTracer();
            tracer.setBoard(board);
            tracer.Running = true;
            // saveToFile lets the IOException from the missing folder through, and tracing must
            // still work afterwards.
            Assert.ThrowsAny<IOException>(() => tracer.saveToFile(missingFolderFile()));
            board.fireOnRXCan(frame(0x185, 1), null);
            // Running is still true, so the frame fired after the failure is traced.
            Assert.Single(trace(tracer));
            tracer.Dispose();
        }
    }

    /// <summary>
    /// The tracer as CANMaster opens it, on channel 0 of the virtual bus; channel 1 and the
    /// simulated node (id 1) make the traffic.
    /// </summary>
    [Collection("Bus")]
    public class TracerBusTests
    {
        [Fact]
        public void StartedFromMasterDecodesTheNodesEdsAndTracesOtherChannels()
        {
            // Two handles on the same virtual board: channel 0 for the tracer and channel 1
            // sending as another station.
            CANBoard board = new VCI3Driver().listBoards()[0].createBoard(0);
            CANBoard other = new VCI3Driver().listBoards()[0].createBoard(1);
            board.start(new Baudrate(125));
            other.start(new Baudrate(125));
            MainFrame main = new MainFrame(board);
            CANOpenTracerName.CANOpenTracer tracer = TracerTests.field<CANOpenTracerName.CANOpenTracer>(main, "userControl12");
            try
            {
                // SimulatedNode.eds is not in the tracer's table of known files.
                main.startTracerfromMaster("SimulatedNode.eds");
                // The unknown EDS name is still selected, and a CANOpenRender is installed to
                // colour the trace.
                Assert.Equal("SimulatedNode.eds", TracerTests.field<ComboBox>(main, "comboBox1").SelectedItem);
                Assert.IsType<CANOpenRender>(TracerTests.field<ICANDataRender>(tracer, "colorizer"));
                // An SDO upload request to node 1 for index 0x1000 subindex 0; the simulated node
                // answers on 0x581.
                other.sendObject(TracerTests.frame(0x601, 0x40, 0x00, 0x10, 0x00, 0, 0, 0, 0));
                // Polls up to 40 times at 50 ms, about 2 s, for the answer.
                for (int i = 0; i < 40 && !TracerTests.trace(tracer).Any(f => f.cobId == 0x581); i++) Thread.Sleep(50);
                // The node's boot-up (701) may come first.
                Assert.Equal(new[] { "601 d 8 40-00-10-00-00-00-00-00", "581 d 8 43-00-10-00-92-01-00-00" },
                    TracerTests.trace(tracer).Where(f => f.cobId != 0x701).Select(f => TracerTests.text(f).Substring(TracerTests.text(f).IndexOf(' ') + 1)));
            }
            finally
            {
                // The window is disposed and both channels are freed in finally, so later Bus
                // tests can open them again.
                main.Dispose();
                other.free();
                board.free();
            }
        }
    }
}
