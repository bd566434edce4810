/*
 * Drives the CANMaster main window against the simulated node 1 on the virtual bus, using
 * reflection to reach private controls and to call menu handlers the way a click would. Each test
 * gets a fresh shown window, a cleaned temporary folder holding a copy of SimulatedNode.eds, and a
 * view set search path pointing at that folder. Dispose restores the old path and frees the board.
 * Modal file dialogs are answered by a timer that is armed before the handler is called, because
 * the handler blocks inside the dialog's message loop. A second timer collects and closes message
 * boxes so their texts can be asserted.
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
using CANMaster;
using CANMaster.Forms;
using TestEnvironment;
using Xunit;

namespace Tests.CANMasterMain
{
    /// <summary>
    /// CANMaster's main window on the virtual bus with the simulated node (id 1): menu handlers are
    /// invoked as the menu items would, file dialogs are answered by typing the file name and
    /// pressing the accept button, message boxes are read and closed.
    /// </summary>
    [Collection("Bus")]
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// The first channel of the VCI3 virtual device at 125 kbit/s; the window and the test's
        /// own SDO client both send on it.
        /// </summary>
        private CANBoard board;
        /// <summary>
        /// A separate SDO client for node 1, used to check what the window wrote and to change
        /// values without going through the window.
        /// </summary>
        private SDO sdo;
        private string dir;
        private string oldViewsetPath;
        private global::CANMaster.CANMaster master;
        /// <summary>
        /// Texts of the message boxes closed by answerMessageBoxes, in the order the boxes were
        /// found.
        /// </summary>
        private List<string> messages = new List<string>();
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread, including inside the modal
        /// loop of a message box.
        /// </summary>
        private Timer messageTimer = new Timer { Interval = 100 };

        public MainWindowTests()
        {
            // The window's static constructor registers the default view set folder.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CANMaster.CANMaster).TypeHandle);
            // The folder is deleted and created again, so only the files a test writes are in it;
            // the view set combo box check relies on this and expects exactly "pair" and
            // "startUp".
            dir = Path.Combine(Path.GetTempPath(), "canmaster-tests");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            // Views written by writeView name the EDS file without a path, and the view test
            // expects it to be resolved to this copy in dir.
            File.Copy(WorkingDir.Path + "EdsFiles" + Path.DirectorySeparatorChar + "SimulatedNode.eds", Path.Combine(dir, "SimulatedNode.eds"));
            // startUp.viewSet is read and written in the view set folder; the tests use their own.
            oldViewsetPath = Preferences.inst().get("ViewsetSearchPath");
            Preferences.inst().set("ViewsetSearchPath", dir);
            board = new VCI3Driver().listBoards()[0].createBoard(0);
            board.start(new Baudrate(125));
            sdo = new SDO(board);
            // Every test starts with its own shown window on the running board.
            master = open();
        }

        public void Dispose()
        {
            // Stopped first so the message box handler no longer runs while the window closes.
            messageTimer.Stop();
            master.Close();
            master.Dispose();
            Preferences.inst().set("ViewsetSearchPath", oldViewsetPath);
            // Freed last, after the window that listens on it has been disposed.
            board.free();
        }

        private global::CANMaster.CANMaster open()
        {
            global::CANMaster.CANMaster m = new global::CANMaster.CANMaster(board);
            m.Show();
            // Pumps the messages queued by Show before the caller goes on, for example the
            // restoring of startUp.viewSet in the view set test.
            Application.DoEvents();
            return m;
        }

        /// <summary>
        /// Reads a private instance field by name; the field must be declared on the object's own
        /// runtime type, or GetField returns null and the call throws.
        /// </summary>
        static T member<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Calls a private handler with the object itself as sender and EventArgs.Empty; any
        /// exception the handler throws comes back wrapped in a TargetInvocationException.
        /// </summary>
        static void click(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        private SecTabControl<ObjectPanel> tabs
        {
            get { return member<SecTabControl<ObjectPanel>>(master, "tabControl1"); }
        }

        /// <summary>
        /// Pumps messages every 20 ms until the condition holds or ms milliseconds have passed, and
        /// never fails by itself, so the assertion that follows reports the outcome.
        /// </summary>
        internal static void waitFor(Func<bool> condition, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Answers the next file dialog the way a user does: file name typed in, accept pressed.
        /// </summary>
        static void answerFileDialog(string path)
        {
            // The timer has to be started before the handler that opens the dialog is called,
            // because that handler blocks until the dialog closes, and this tick then runs inside
            // the dialog's modal loop.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // The dialog is taken to be the first open modal form that has an accept button;
                // until one is open, each tick returns and the timer keeps running.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.AcceptButton != null);
                if (dialog == null) return;
                timer.Stop();
                // Only a plain ComboBox with the editable DropDown style is chosen, which on this
                // dialog is the file name box; subclasses are passed over.
                ComboBox name = all(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// Reads and closes every message box shown while the test runs.
        /// </summary>
        private void answerMessageBoxes()
        {
            messageTimer.Tick += delegate
            {
                // The matching forms are copied with ToList before any is closed, because closing
                // a form changes Application.OpenForms while it is being enumerated.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    messages.Add(member<string>(box, "msgbox_text"));
                    box.Close();
                }
            };
            messageTimer.Start();
        }

        /// <summary>
        /// Depth first: each control is yielded before its own children.
        /// </summary>
        static IEnumerable<Control> all(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in all(c)) yield return d;
            }
        }

        /// <summary>
        /// Writes a minimal view with one hex SDOTextBox per index, stacked 60 pixels apart. For
        /// (0x2001, 0x2002) this gives Index="0x2001" at Top 10 with WriteLength 0x10 and
        /// Index="0x2002" at Top 70 with WriteLength 0x20, matching the 16-bit and 32-bit values
        /// the tests write.
        /// </summary>
        private string writeView(string name, string title, params int[] indexes)
        {
            string objects = "";
            int top = 10;
            foreach (int index in indexes)
            {
                objects += "<SDOTextBox Index=\"0x" + index.ToString("X4") + "\" SubIndex=\"0x0\" WriteLength=\"0x" + (index == 0x2001 ? "10" : "20") + "\" ReadType=\"Hex\">"
                    + "<Bounds Left=\"10\" Top=\"" + top + "\" Width=\"250\" Height=\"50\" /></SDOTextBox>";
                top += 60;
            }
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, "<form><edsFile>SimulatedNode.eds</edsFile><title>" + title + "</title><objects>" + objects + "</objects></form>");
            return path;
        }

        private void loadView(string path)
        {
            // Armed before the click, since the click blocks in the open dialog.
            answerFileDialog(path);
            click(master, "addControlToolStripMenuItem_Click");
        }

        /// <summary>
        /// The first text box on the panel with that object index; First throws if there is none.
        /// </summary>
        private static global::CANMaster.Forms.TextBox box(ObjectPanel panel, int index)
        {
            return panel.Controls.OfType<global::CANMaster.Forms.TextBox>().First(t => t.getIndex() == index);
        }

        [Fact]
        public void NodeIdBoxNmtButtonsAndEmergencyShowTheNodesMessages()
        {
            System.Windows.Forms.TextBox nodeId = member<System.Windows.Forms.TextBox>(master, "textBox1");
            // An incomplete number turns the box red; a full one turns it green.
            nodeId.Text = "0x";
            Assert.Equal(Color.Red, nodeId.ForeColor);
            nodeId.Text = "0x01";
            Assert.Equal(Color.Green, nodeId.ForeColor);
            // After the reset the node sends its boot-up message, which the NMT state label shows.
            click(master, "button4_Click");     // Reset Node
            Label nmt = member<Label>(master, "lbNMTState");
            waitFor(() => nmt.Text == "1: Boot Up", 2000);
            Assert.Equal("1: Boot Up", nmt.Text);

            // Operational, the node answers a too short RPDO 1 with an emergency.
            click(master, "button1_Click");     // Start
            // COB-ID 0x201 is RPDO 1 of node 1, and a single data byte is shorter than the node
            // expects.
            CANFrame rpdo = new CANFrame();
            rpdo.cobId = 0x201;
            rpdo.length = 1;
            board.sendObject(rpdo);
            Label emergency = member<Label>(master, "lbEmergencyState");
            waitFor(() => emergency.Text.StartsWith("1: "), 2000);
            Assert.Equal("1: " + Emergency.getEmergencyCode(0x8210), emergency.Text);
        }

        [Fact]
        public void ViewIsLoadedWrittenAndReadAgainstTheNode()
        {
            answerMessageBoxes();
            loadView(writeView("setpoints.viewxml", "Setpoints", 0x2001, 0x2002));
            // Loading a view adds a tab and selects it.
            ObjectPanel panel = tabs.SelectedTab;
            Assert.Equal("Setpoints", panel.Text);
            Assert.Equal(Path.Combine(dir, "SimulatedNode.eds"), panel.getEDSFileName());

            // A 16-bit value for the 0x10-bit object and a 32-bit value for the 0x20-bit one.
            box(panel, 0x2001).setUserEnteredData(new SDOData((ushort)0x1357));
            box(panel, 0x2002).setUserEnteredData(new SDOData(0xA5A5F00Du));
            click(master, "writeAllValuesToolStripMenuItem_Click");
            // Read back through the test's own SDO client, so the values really reached the node.
            Assert.Equal(0x1357u, sdo.getData(1, 0x2001, 0).getInt());
            Assert.Equal(0xA5A5F00Du, sdo.getData(1, 0x2002, 0).getInt());

            // Changed on the node behind the window's back, so the following Read All has
            // something new to show.
            sdo.putData(1, 0x2002, 0, 0x01020304u);
            click(master, "button7_Click");     // Read All
            Assert.Equal(0x01020304u, box(panel, 0x2002).getUserEnteredData().getInt());
            // A green text box marks a successful read.
            Assert.Equal(Color.Green, member<System.Windows.Forms.TextBox>(box(panel, 0x2002), "textBox1").ForeColor);

            // A node id nobody answers: the first control times out, turns red and the user is told.
            member<System.Windows.Forms.TextBox>(master, "textBox1").Text = "5";
            // The failing read turns the box red before the handler returns, while the message box
            // is shown later and picked up by the timer.
            click(master, "readAllValuesToolStripMenuItem_Click");
            Assert.Equal(Color.Red, member<System.Windows.Forms.TextBox>(box(panel, 0x2001), "textBox1").ForeColor);
            waitFor(() => messages.Count > 0, 2000);
            // Single also checks that the failed read produced exactly one message box.
            Assert.Equal("Can't Read From The Device with NodeId 5", messages.Single());
            // Node id 1 again, so the window addresses the simulated node while it is closed in
            // Dispose.
            member<System.Windows.Forms.TextBox>(master, "textBox1").Text = "1";
        }

        [Fact]
        public void ViewSetIsSavedClosedReopenedAndRestoredAtTheNextStart()
        {
            // Two views give two tabs, titled A and B.
            loadView(writeView("a.viewxml", "A", 0x2001));
            loadView(writeView("b.viewxml", "B", 0x2002));
            string set = Path.Combine(dir, "pair.viewSet");
            // The save handler's file dialog receives the set's full path.
            answerFileDialog(set);
            click(master, "saveAllViewsAsSetToolStripMenuItem_Click");
            // A set file lists the view file names, one per line, without their folder, in tab
            // order.
            Assert.Equal(new[] { "a.viewxml", "b.viewxml" }, File.ReadAllLines(set));

            // Close All Views closes every tab, not every second one.
            click(master, "closeAllViewsToolStripMenuItem_Click");
            Assert.Empty(tabs.AllTabs);

            answerFileDialog(set);
            // Loading the set opens its views again in the order of its lines.
            click(master, "loadSetOfViewsToolStripMenuItem_Click");
            Assert.Equal(new[] { "A", "B" }, tabs.AllTabs.Select(t => t.Text));

            // Closing writes startUp.viewSet; the next window opens the same views and offers both sets.
            master.Close();
            master.Dispose();
            // The new window uses the same board and restores the views saved at closing.
            master = open();
            Assert.Equal(new[] { "A", "B" }, tabs.AllTabs.Select(t => t.Text));
            ComboBox sets = member<ComboBox>(master, "comboBox2");
            // The combo box offers the set files of the folder by name without extension; sorted
            // here because the order they are listed in is not checked.
            Assert.Equal(new[] { "pair", "startUp" }, sets.Items.Cast<string>().OrderBy(s => s));
            sets.SelectedItem = "pair";
            // Still only A and B, so choosing the set does not add a second copy of its views.
            Assert.Equal(new[] { "A", "B" }, tabs.AllTabs.Select(t => t.Text));
        }

        [Fact]
        public void DcfValuesAreImportedIntoTheViewAndTheViewIsSavedToDcf()
        {
            answerMessageBoxes();
            loadView(writeView("dcf.viewxml", "DCF", 0x2001, 0x2002));
            string eds = File.ReadAllText(Path.Combine(dir, "SimulatedNode.eds"));
            string dcf = Path.Combine(dir, "in.dcf"), output = Path.Combine(dir, "out.dcf");
            // The ParameterValue line is inserted just after the [2001] section header; this
            // relies on the EDS file using CRLF line endings, otherwise Replace finds nothing and
            // the input file stays unchanged.
            File.WriteAllText(dcf, eds.Replace("[2001]\r\n", "[2001]\r\nParameterValue=0x1111\r\n"));
            answerFileDialog(dcf);
            // The DCF's parameter values are imported into the selected view without touching the
            // node.
            click(master, "readEDSFileToolStripMenuItem_Click");
            ObjectPanel panel = tabs.SelectedTab;
            Assert.Equal(0x1111u, box(panel, 0x2001).getUserEnteredData().getInt());

            box(panel, 0x2001).setUserEnteredData(new SDOData((ushort)0x2222));
            answerFileDialog(output);
            // The view's current values, including the one just edited, go to the DCF file.
            click(master, "writeDCFFileToolStripMenuItem_Click");
            waitFor(() => messages.Count > 0, 2000);
            Assert.Equal("Write DCF File successful", messages.Single());
            ObjectDirectoryEntry written = new ObjectDirectory(output).getObject(0x2001);
            // The written entry carries a ParameterValue and holds the edited value 0x2222, not
            // the imported 0x1111.
            Assert.True(written.activeParameterValue);
            Assert.Equal(0x2222u, written.parameterValue);
        }

        [Fact]
        public void NetscanFromTheToolsMenuListsNode1()
        {
            click(master, "netscanToolStripMenuItem_Click");
            // The netscan window is not modal, so the click returns and the window can be found
            // among the open forms.
            NetscanWindow scan = Application.OpenForms.OfType<NetscanWindow>().Single();
            try
            {
                member<Button>(scan, "btScan").PerformClick();
                ListBox nodes = member<ListBox>(scan, "lbNodes");
                // The scan button is disabled while a scan runs; when it is enabled again the scan
                // has finished or the 10 s have passed.
                waitFor(() => member<Button>(scan, "btScan").Enabled, 10000);
                // Node 1 is the only node on the virtual bus.
                Assert.Equal(new[] { "Node 1 (0x01)" }, nodes.Items.Cast<string>());
            }
            finally
            {
                // Closed even when an assertion fails, so no window stays open for later tests.
                scan.Close();
            }
        }

        /// <summary>
        /// Tools > CANOpen Tracer without a view opens the tracer and starts it.
        /// </summary>
        [Fact]
        public void TracerOpensAndRunsWithoutAView()
        {
            try
            {
                click(master, "tracerToolStripMenuItem_Click");
                // The tracer's checkBox2 is checked once it runs.
                Assert.True(member<CheckBox>(Application.OpenForms.OfType<CANOpenTracerName.MainFrame>().Single(), "checkBox2").Checked);
            }
            finally
            {
                // All tracer windows are closed, even if the assertion above failed.
                foreach (Form tracer in Application.OpenForms.OfType<CANOpenTracerName.MainFrame>().ToList()) tracer.Close();
            }
        }

        /// <summary>
        /// A closed window leaves no emergency or guarding listener on the board, which keeps running.
        /// </summary>
        [Fact]
        public void ClosedWindowLeavesNoListenerOnTheBoard()
        {
            // Handler counts while the test's main window is already open; the second window must
            // bring them back to these numbers.
            int rx = board.RxHandlerCounter, tx = board.TxHandlerCounter;
            global::CANMaster.CANMaster second = open();
            second.Close();
            second.Dispose();
            Assert.Equal(rx, board.RxHandlerCounter);
            Assert.Equal(tx, board.TxHandlerCounter);
        }

        [Fact]
        public void TenthAddObjectShortcutIsCtrlShiftSpace()
        {
            ToolStripMenuItem add = member<ToolStripMenuItem>(master, "adToolStripMenuItem");
            // The Add Object menu has two levels, groups and then kinds, so both are flattened
            // into one list of kind items.
            List<ToolStripMenuItem> items = add.DropDownItems.Cast<ToolStripMenuItem>().SelectMany(g => g.DropDownItems.Cast<ToolStripMenuItem>()).ToList();
            // ElementAt(9) is the tenth registered factory, because counting starts at zero; its
            // menu item carries the factory as Tag.
            ToolStripMenuItem tenth = items.Single(i => i.Tag == ObjectPanelLoader.getRegisteredFactories().ElementAt(9));
            Assert.Equal(Keys.Control | Keys.Shift | Keys.Space, tenth.ShortcutKeys);
        }

        [Fact]
        public void AddObjectMenuCreatesEveryKindAndRemoveObjectRemovesEverySelectedObject()
        {
            // A new empty view, where the added objects go.
            click(master, "newControlToolStripMenuItem_Click");
            ToolStripMenuItem add = member<ToolStripMenuItem>(master, "adToolStripMenuItem");
            List<ToolStripMenuItem> items = add.DropDownItems.Cast<ToolStripMenuItem>().SelectMany(g => g.DropDownItems.Cast<ToolStripMenuItem>()).ToList();
            // Exactly one menu item for each registered factory.
            Assert.Equal(ObjectPanelLoader.getRegisteredFactories().Count(), items.Count);
            foreach (ToolStripMenuItem item in items)
                item.PerformClick();
            ObjectPanel panel = tabs.SelectedTab;
            // Each new object is put in front, so the panel lists them in reverse menu order.
            Assert.Equal(Enumerable.Reverse(items).Select(i => i.Tag), panel.Controls.Cast<Control>().Select(c => ObjectPanelLoader.getFactory(c)));
            // No two objects overlap, so each new object was placed in free space.
            Assert.DoesNotContain(panel.Controls.Cast<Control>(), a => panel.Controls.Cast<Control>().Any(b => a != b && a.Bounds.IntersectsWith(b.Bounds)));

            // Arrange mode, in which objects can be selected; after that every object is marked
            // selected and all of them are removed.
            click(master, "arrangeObjectsToolStripMenuItem_Click");
            foreach (ChangeableComponent c in panel.Controls) c.MultiSelection = true;
            click(master, "removeObjectToolStripMenuItem_Click");
            Assert.Empty(panel.Controls.Cast<Control>());
        }

        [Fact]
        public void NewSDOGraphicReadsItsObjectWithTheFixedResolution()
        {
            // Built directly by its factory for node 1, outside any view.
            SDOGraphic graphic = (SDOGraphic)new SDOGraphicFactory().createObject(new Node(board, 1), null);
            graphic.setIndex(0x2001);
            // 16 bits, the size of object 0x2001 on the simulated node.
            graphic.setWriteLength(16);
            Assert.Equal(UpdateResult.Done, graphic.updateValue());
        }

        /// <summary>
        /// A module with a compile error shows the compiler's messages; the next click, after the
        /// file was changed, loads and compiles it again instead of running the module that never
        /// compiled. (Under the test host the user assemblies are not beside the executable, so
        /// here every compile reports an error.)
        /// </summary>
        [Fact]
        public void ScriptButtonShowsTheCompilersMessagesAndCompilesAgainAfterAnError()
        {
            answerMessageBoxes();
            string module = Path.Combine(dir, "broken.xmlTest");
            // The module's code uses a name that does not exist, so compiling it fails.
            File.WriteAllText(module, "<testmodule><title>broken</title><code type=\"partitialCode\">return undefinedName;</code><subtests /></testmodule>");
            Scripter scripter = new Scripter(new Node(board, 1));
            // The Scripter is given a parent control before it is used.
            new Panel().Controls.Add(scripter);
            scripter.setFile(module);
            click(scripter, "Scripter_Click");
            waitFor(() => messages.Count > 0, 2000);
            // The message box text starts with this prefix and contains the compiler's error
            // codes.
            Assert.StartsWith("Error On Compiling Test Structure. (", messages.Single());
            Assert.Contains("error CS", messages.Single());

            // Even with valid code the compile fails under the test host, so a second error
            // message shows that the file was loaded and compiled again.
            File.WriteAllText(module, "<testmodule><title>fixed</title><code type=\"partitialCode\">return 0;</code><subtests /></testmodule>");
            click(scripter, "Scripter_Click");
            waitFor(() => messages.Count > 1, 2000);
            Assert.StartsWith("Error On Compiling Test Structure. (", messages[1]);
        }

        /// <summary>
        /// Runs of the Script Button show their log on one tooltip instead of adding a tooltip a
        /// run (each ToolTip hooks the button's MouseEnter). The module is compiled against bin/.
        /// </summary>
        [Fact]
        public void ScriptButtonRunsKeepOneLogTooltip()
        {
            string module = Path.Combine(dir, "log.xmlTest");
            File.WriteAllText(module, "<testmodule><title>log</title><code type=\"partitialCode\">logging.WriteLine(\"ran\"); return 0;</code><subtests /></testmodule>");
            MemoryLoadedTestModule loaded = new MemoryLoadedTestModule(module);
            // Compiled ahead against WorkingDir.Path and this test assembly, so that it compiles
            // here.
            loaded.preCompile(WorkingDir.Path, typeof(MainWindowTests).Assembly.Location);
            Scripter scripter = new Scripter(new Node(board, 1));
            new Panel().Controls.Add(scripter);
            scripter.setFile(module);
            // Put into the private field, so each click runs this module instead of loading and
            // compiling the file again.
            typeof(Scripter).GetField("loadedTestModule", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(scripter, loaded);
            // Windows Forms stores MouseEnter handlers in the component's Events list under this
            // private static key.
            object mouseEnter = typeof(Control).GetField("MouseEnterEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Counts the handlers now hooked to the button's MouseEnter.
            Func<int> hooks = () => ((System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component)
                .GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scripter))[mouseEnter].GetInvocationList().Length;
            click(scripter, "Scripter_Click");
            // The first run adds the log tooltip; its hook count is the baseline.
            int afterFirstRun = hooks();
            click(scripter, "Scripter_Click");
            click(scripter, "Scripter_Click");
            // Two more runs hook nothing new, so they reuse the same tooltip.
            Assert.Equal(afterFirstRun, hooks());
            Assert.Equal(Color.LightGreen, scripter.BackColor);
        }
    }
}
