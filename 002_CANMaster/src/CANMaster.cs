/*
 * Main window of a CANopen master tool. It keeps one Node, whose id follows textBox1, and a tab
 * control of ObjectPanel views that read and write device values through that node. Emergency and
 * Guarding listeners report bus messages, which are passed to the UI thread, shown in the NMT
 * group and aged by two timers. Views are loaded and saved one at a time or as view sets: text
 * files with one view path per line. The startUp set is reopened on Load and rewritten on closing,
 * and DCF export only works after a DCF import has filled dcfEditOD.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CANMaster.Forms;
using CANMaster.Properties;
using CAN;
using CAN.CANOpen;
using CAN.Tools;

namespace CANMaster
{
    public partial class CANMaster : Form, ITool
    {
	/// <summary>
	/// Shared by every view, NMT button and tool window; its id is set from textBox1 and from the
	/// "lastNodeId" preference.
	/// </summary>
	private Node node;
	private Guarding guarding;
	private Emergency emergency;
	/// <summary>
	/// Object directory parsed by the DCF import; stays null until an import succeeds, and is
	/// cleared again when a view set is picked in comboBox2, so DCF export refuses to run in those
	/// states.
	/// </summary>
	private ObjectDirectory dcfEditOD;
	/// <summary>
	/// Path of the imported DCF; the export reads it again as the template for the output file.
	/// </summary>
	private string dcfEditInputFilePath;
	/// <summary>
	/// Ticks of timerEmergency since the last emergency message; with the timer's default 100 ms
	/// interval, 10 ticks are one second.
	/// </summary>
	private int emergencyAge;
	/// <summary>
	/// Ticks of timerNMT since the last guarding message, counted the same way as emergencyAge.
	/// </summary>
	private int nmtAge;

	static CANMaster () {
	    // Only supplies a default, so a stored "ViewsetSearchPath" preference still takes
	    // priority; the folder is "Viewsets" under the working directory.
	    Preferences.inst ().registerDefaultValue ("ViewsetSearchPath", WorkingDir.Path + "Viewsets" + Path.DirectorySeparatorChar);
	}

	public CANMaster (CANBoard board) {
	    base.SetStyle (ControlStyles.SupportsTransparentBackColor, true);

	    // The designer controls must exist before the board is handed to baudrateSelector1 and
	    // before textBox1 is written below.
	    InitializeComponent ();

	    // Starts at node id 1 to match textBox1; Form1_Load may replace it with the id saved on
	    // the last close.
	    node = new Node (board, 1);
	    textBox1.Text = "1";
	    baudrateSelector1.Board = board;

	    emergency = new Emergency (board);
	    emergency.OnEmergency += new Emergency.OnEmergencyMessageHandler (emergency_OnEmergency);

	    guarding = new Guarding (board);
	    guarding.onGuardingMessage += new Guarding.OnGuardingMessageHandler (guarding_onGuardingMessage);
	}

	/// <summary>
	/// Builds the "Add Object To View" menu, reopens the startUp view set, fills the view set combo
	/// box, then restores the last node id.
	/// </summary>
	private void Form1_Load (object sender, EventArgs e) {
	    createComponentsMenu ();

            loadDefaultViews();

	    loadAvailableViewSets ();

	    try {
		// If the preference is missing or unreadable the exception is ignored and the node keeps
		// id 1; setting textBox1.Text fires textBox1_TextChanged, which parses the id again.
		node.id = Preferences.inst ().getInt ("lastNodeId");
		textBox1.Text = node.id.ToString ();
	    }
	    catch { }
	}

	/// <summary>
	/// get the available viewsets from the "ViewsetSearchPath"
	/// </summary>
	private void loadAvailableViewSets () {
	    // Only DirectoryNotFoundException is caught, so a missing search folder leaves the combo
	    // box empty.
	    try {
		comboBox2.Items.Clear ();
		var filenames = Directory.GetFiles (Preferences.inst ().get ("ViewsetSearchPath"), "*.viewSet");

		foreach (String fileName in filenames) {
		    // The extension is dropped here; comboBox2_SelectedIndexChanged appends ".viewSet"
		    // again to rebuild the path.
		    comboBox2.Items.Add (Path.GetFileNameWithoutExtension (fileName));
		}
	    }
	    catch (DirectoryNotFoundException ex) {
		Console.WriteLine (ex.Message);
	    }
	}

	private void Form1_FormClosing (object sender, FormClosingEventArgs e) {
	    // Read back by Form1_Load on the next start.
	    Preferences.inst ().set ("lastNodeId", node.id.ToString ());

            saveViewsAsDefault();

	    // Emergency and guarding are freed last, after the node id and views have been saved.
	    emergency.Dispose();
	    guarding.free();
	}

	/// <summary>
	/// Rebuilds the "Add Object To View" submenu from the registered object factories, with one
	/// submenu per factory group name.
	/// </summary>
	private void createComponentsMenu () {
	    adToolStripMenuItem.DropDownItems.Clear ();
	    // Items 1 to 9 get Ctrl+1 to Ctrl+9, the tenth gets Ctrl+Shift+Space, and every
	    // later item has no shortcut.
	    int shortCutiCounter = 1;                       // first shortcut key == Ctrl+1
	    // The factory is kept in Tag so the shared click handler can tell which factory the
	    // clicked item belongs to.
	    foreach (var var in ObjectPanelLoader.getRegisteredFactories ()) {
		ToolStripMenuItem tsmi = new ToolStripMenuItem ();

		tsmi.Text = var.getTitle ();
		tsmi.ToolTipText = var.getDescription ();
		tsmi.Tag = var;

		// add shortcut key Ctrl+1 - Ctrl+Shift+Space. Last is reached when shortCutiCounter == 11
		if (shortCutiCounter <= 9) {
		    // Adding the counter to 0x30 gives the digit keys, e.g. counter 3 becomes (Keys)0x33,
		    // which is Keys.D3, so the item gets Ctrl+3.
		    tsmi.ShortcutKeys = (Keys.Control | Keys.None | (Keys)(shortCutiCounter + 0x30));	// Keys.D1 == (Keys)0x31
		    shortCutiCounter++;
		}
		else if (shortCutiCounter == 10) {
		    tsmi.ShortcutKeys = Keys.Shift | Keys.Space | Keys.Control;
		    shortCutiCounter++;
		}

		tsmi.Click += new EventHandler ((menu, args) => {
		    try {
			// Uses whichever tab is selected at click time; with no tab open the call throws, and
			// the error is only written to the console.
			Control control = ((AbstractObjectFactory)((ToolStripMenuItem)menu).Tag).createObject (node, tabControl1.SelectedTab.getOD ());

			// fit width and height to next grid point (round up to grid point)
			control.Width = ((control.Width + (Grid.GlobalGrid - 1)) / Grid.GlobalGrid) * Grid.GlobalGrid;
			// Rounds up to a multiple of the grid, e.g. with grid 10 a height of 23 becomes ((23 +
			// 9) / 10) * 10 = 30.
			control.Height = ((control.Height + (Grid.GlobalGrid - 1)) / Grid.GlobalGrid) * Grid.GlobalGrid;

			control.Location = tabControl1.SelectedTab.getFreeSpaceFor (control.Size);
			tabControl1.SelectedTab.Controls.Add (control);
			// Index 0 puts the new control at the top of the panel's z-order.
			tabControl1.SelectedTab.Controls.SetChildIndex (control, 0);

			if (arrangeObjectsToolStripMenuItem.Checked) {
			    // While arrange mode is on, new objects are wrapped at once so they can be moved
			    // like the others.
			    new ChangeableComponent (control);
			}
		    }
		    catch (Exception e1) {
			Console.WriteLine (e1.Message);
		    }
		});

		// Looks for an existing group submenu with the same text; when one is found, tsmi is set
		// to null to mark the item as placed.
		foreach (ToolStripMenuItem createSubItem in adToolStripMenuItem.DropDownItems) {
		    if (createSubItem.Text.Equals (var.getGroupName ())) {
			createSubItem.DropDownItems.Add (tsmi);
			tsmi = null;
			break;
		    }
		}

		// No group matched, so a new submenu is created for this group name.
		if (tsmi != null) {
		    ToolStripMenuItem tsmiSub = new ToolStripMenuItem (var.getGroupName ());
		    adToolStripMenuItem.DropDownItems.Add (tsmiSub);
		    tsmiSub.DropDownItems.Add (tsmi);
		}
	    }
	}

	private void guarding_onGuardingMessage (int nodeId, Guarding.GuardingState state, bool rtr, bool toggleBit) {
	    // Guarding messages arrive on the board's receive side, not the UI thread; BeginInvoke
	    // moves the label update onto the UI thread without blocking the sender. It needs the
	    // window handle, so a message that comes before the window is shown is not displayed.
	    if (IsHandleCreated)
		this.BeginInvoke (new Guarding.OnGuardingMessageHandler (guarding_onGuardingMessage_Synchronized), new object[] { nodeId, state, rtr, toggleBit });
	}

	private void emergency_OnEmergency (int nodeId, byte errorRegister, ushort emergencyCode, byte[] manufactorData) {
	    // Same pattern as the guarding handler: the update runs on the UI thread, and only once
	    // the window handle exists.
	    if (IsHandleCreated)
		this.BeginInvoke (new Emergency.OnEmergencyMessageHandler (emergency_OnEmergency_Synchronized), new object[] { nodeId, errorRegister, emergencyCode, manufactorData });
	}

	private void emergency_OnEmergency_Synchronized (int nodeId, byte errorRegister, ushort emergencyCode, byte[] manufactorData) {
	    // Shows the node id and the code text from Emergency.getEmergencyCode, then restarts the
	    // age counter; the next tick shows "<=0.1s" in red.
	    lbEmergencyState.Text = nodeId + ": " + Emergency.getEmergencyCode (emergencyCode);
	    emergency.Clear ();
	    emergencyAge = 0;
	    timerEmergency.Enabled = true;
	}

	/// <summary>
	/// Builds the label text: "nodeId: RTR" for a remote request, otherwise the state name plus ",
	/// ToggleBit" when that bit is set, e.g. "5: Operational, ToggleBit".
	/// </summary>
	private void guarding_onGuardingMessage_Synchronized (int nodeId, Guarding.GuardingState state, bool rtr, bool toggleBit) {
	    string message = nodeId + ": ";
	    if (rtr) {
		if (rtr) {
		    message += "RTR";
		}
	    }
	    else {
		switch (state) {
		    case Guarding.GuardingState.BootUp:
			message += "Boot Up";
			break;

		    case Guarding.GuardingState.Stopped:
			message += "Stopped";
			break;

		    case Guarding.GuardingState.Peroperational:
			message += "Peroperational";
			break;

		    case Guarding.GuardingState.Operational:
			message += "Operational";
			break;

		    case Guarding.GuardingState.Undefined:
			message += "Undefined";
			break;
		}

		if (toggleBit)
		    message += ", ToggleBit";
	    }
	    lbNMTState.Text = message;
	    // Resetting the age and enabling the timer makes the next tick paint the state green and
	    // restart the time display.
	    nmtAge = 0;
	    timerNMT.Enabled = true;
	}

	/// <summary>
	/// Each tick adds 0.1 s. Tick 1 shows "&lt;=0.1s", tick 35 shows "3.5s", and at tick 200 the
	/// text reads "&gt;=20.0s", the timer stops and the state turns black until the next message.
	/// </summary>
	private void timerNMT_Tick (object sender, EventArgs e) {
	    nmtAge++;
	    
	    if (nmtAge >= 200) {
		lbNMTTime.Text = "Time since capture: >=" + ((float)nmtAge / 10.0).ToString ("0.0") + "s";
		timerNMT.Enabled = false;
		lbNMTState.ForeColor = Color.Black;
	    }
	    else if (nmtAge == 1)
	    {
		lbNMTState.ForeColor = Color.Green;
		lbNMTTime.Text = "Time since capture: <=" + ((float)nmtAge / 10.0).ToString ("0.0") + "s";
	    }
	    else {
		lbNMTState.ForeColor = Color.Green;
		lbNMTTime.Text = "Time since capture: " + ((float)nmtAge / 10.0).ToString ("0.0") + "s";
	    }
	}

	/// <summary>
	/// Same aging scheme as timerNMT_Tick, but the state stays red until it has aged out after 200
	/// ticks.
	/// </summary>
	private void timerEmergency_Tick (object sender, EventArgs e) {
	    emergencyAge++;

	    if (emergencyAge >= 200) {
		lbEmergencyTime.Text = "Time since capture: >=" + ((float)emergencyAge / 10.0).ToString ("0.0") + "s";
		timerEmergency.Enabled = false;
		lbEmergencyState.ForeColor = Color.Black;
	    }
	    else if (emergencyAge == 1)
	    {
		lbEmergencyTime.Text = "Time since capture: <=" + ((float)emergencyAge / 10.0).ToString ("0.0") + "s";
		lbEmergencyState.ForeColor = Color.Red;
	    }
	    else {
		lbEmergencyTime.Text = "Time since capture: " + ((float)emergencyAge / 10.0).ToString ("0.0") + "s";
		lbEmergencyState.ForeColor = Color.Red;
	    }
	}

	/// <summary>
	/// A value MyConvert.ToInt rejects leaves node.id unchanged and turns the text red; an accepted
	/// one is applied at once and shown in green.
	/// </summary>
	private void textBox1_TextChanged (object sender, EventArgs e) {
	    try {
		node.id = MyConvert.ToInt (textBox1.Text);
		textBox1.ForeColor = Color.Green;
	    }
	    catch (Exception) {
		textBox1.ForeColor = Color.Red;
	    }
	}

	/// <summary>
	/// Each NMT button creates a new NMT on the node's board and addresses node.id as it is at
	/// click time; buttons 2 to 5 differ only in the command they send.
	/// </summary>
	private void button1_Click (object sender, EventArgs e) {
	    new NMT (node.board).start (node.id);
	}

	private void button2_Click (object sender, EventArgs e) {
	    new NMT (node.board).stop (node.id);
	}

	private void button3_Click (object sender, EventArgs e) {
	    new NMT (node.board).preOperational (node.id);
	}

	private void button4_Click (object sender, EventArgs e) {
	    new NMT (node.board).reset (node.id);
	}

	private void button5_Click (object sender, EventArgs e) {
	    new NMT (node.board).resetC (node.id);
	}

        private void saveViewsAsDefault()
        {
            // The startUp set is written on every close and reopened by loadDefaultViews on the
            // next start.
            saveViewsAsSet(Preferences.inst().get("ViewsetSearchPath") + Path.DirectorySeparatorChar + "startUp.viewSet");
        }

        private void loadDefaultViews()
        {
            // openSetOfViews swallows all errors, so a missing startUp set simply starts with no
            // views.
            openSetOfViews(Preferences.inst().get("ViewsetSearchPath") + Path.DirectorySeparatorChar + "startUp.viewSet");
        }

	private void addControlToolStripMenuItem_Click (object sender, EventArgs e) {
	    OpenFileDialog openFileDialog = new OpenFileDialog ();
	    openFileDialog.Multiselect = true;
            openFileDialog.Filter = "View Files|*.viewxml|All Files|*.*";
	    if (openFileDialog.ShowDialog () != DialogResult.OK)
		return;

	    // Each selected file gets its own new tab, and the tab is added before its contents are
	    // loaded.
	    foreach (string file in openFileDialog.FileNames) {
		ObjectPanel panel;
		tabControl1.AddTab (panel = new ObjectPanel ());
		ObjectPanelLoader.loadObjectPanel (panel, node, file);
	    }
	}

	private void removeControlToolStripMenuItem_Click (object sender, EventArgs e) {
	    try {
		// Errors are ignored, for example when no tab is open.
		tabControl1.DisposeSelectedTab ();
	    }
	    catch (Exception) { }
	}

	private void saveControlAsToolStripMenuItem_Click (object sender, EventArgs e) {
	    if (tabControl1.SelectedTab == null) {
		return;
	    }

	    SaveFileDialog saveFileDialog = new SaveFileDialog ();
            saveFileDialog.Filter = "View Files|*.viewxml|All Files|*.*";
	    // Proposes the file the view was loaded from or last saved to.
	    saveFileDialog.FileName = tabControl1.SelectedTab.getSourceFile ();
	    if (saveFileDialog.ShowDialog () != DialogResult.OK)
		return;
	    ObjectPanel p = tabControl1.SelectedTab;
	    // Ends arrange mode and unwraps the ChangeableComponent wrappers first, so the saved panel
	    // holds the objects themselves.
	    arrangeObjectsToolStripMenuItem.Checked = false;
	    ChangeableComponent.reconvertAll (tabControl1.SelectedTab);

	    try {
		ObjectPanelLoader.savePanel (p, saveFileDialog.FileName);
	    }
	    catch (Exception e1) {
		MessageBox.Show ("Can't Write This Set. (" + e1.Message + ")");
	    }
	}

	private void newControlToolStripMenuItem_Click (object sender, EventArgs e) {
	    ObjectPanel panel;
	    tabControl1.AddTab (panel = new ObjectPanel ());
	    tabControl1.SelectedTab = panel;
	}

	/// <summary>
	/// Leaving a tab ends arrange mode: the menu is unchecked, Duplicate and Remove are disabled,
	/// and the components of the tab that is still selected are unwrapped.
	/// </summary>
	private void tabControl1_Deselecting (object sender, EventArgs e) {
	    if (arrangeObjectsToolStripMenuItem.Checked == false) {
		return;
	    }

	    arrangeObjectsToolStripMenuItem.Checked = false;
	    duplicateObjectToolStripMenuItem.Enabled = arrangeObjectsToolStripMenuItem.Checked;
	    removeObjectToolStripMenuItem.Enabled = arrangeObjectsToolStripMenuItem.Checked;

	    if (tabControl1.SelectedTab == null) {
		return;
	    }

	    ChangeableComponent.reconvertAll (tabControl1.SelectedTab);
	}

	/// <summary>
	/// Flips name/number display on every labeled SDO control in all views; each control is toggled
	/// on its own, and the menu text follows the state of the last control toggled.
	/// </summary>
	private void displayObjectsToolStripMenuItem_Click (object sender, EventArgs e) {
	    foreach (ObjectPanel panel in tabControl1.AllTabs) {
		Control.ControlCollection cc = panel.Controls;
		foreach (Control c in cc) {
		    if (typeof(AbstractLabeledSDO).IsAssignableFrom (c.GetType ())) {
			try {
			    AbstractLabeledSDO s = (AbstractLabeledSDO)c;
			    s.viewAsText = !s.viewAsText;
			    if (s.viewAsText)
				displayObjectsToolStripMenuItem.Text = "Objectname -> Object-Nr.";
			    else
				displayObjectsToolStripMenuItem.Text = "Object-Nr. -> Objectname";
			    
			    ((AbstractLabeledSDO)c).updateAllLabels ();
			}
			catch {}
		    }
		}
	    }
	}

	/// <summary>
	/// The item is toggled by hand here, and Duplicate and Remove are only enabled while arrange
	/// mode is on, since both act on ChangeableComponent wrappers.
	/// </summary>
	private void arrangeObjectsToolStripMenuItem_Click (object sender, EventArgs e) {
	    arrangeObjectsToolStripMenuItem.Checked = !arrangeObjectsToolStripMenuItem.Checked;
	    duplicateObjectToolStripMenuItem.Enabled = arrangeObjectsToolStripMenuItem.Checked;
	    removeObjectToolStripMenuItem.Enabled = arrangeObjectsToolStripMenuItem.Checked;

	    if (tabControl1.SelectedTab == null) {
		return;
	    }

	    if (arrangeObjectsToolStripMenuItem.Checked) {
		// Only the selected tab is wrapped; tabControl1_Deselecting unwraps it again when another
		// tab is chosen.
		ChangeableComponent.makeAllChangeable (tabControl1.SelectedTab);
	    }
	    else {
		ChangeableComponent.reconvertAll (tabControl1.SelectedTab);
	    }
	}

	/// <summary>
	/// Grid.GlobalGrid is used for rounding new object sizes and as the offset for duplicated
	/// objects.
	/// </summary>
	private void miGrid_CheckedChanged (object sender, EventArgs e) {
	    if (miGrid.Checked) {
		Grid.GlobalGrid = 10;
	    }
	    else {
		Grid.GlobalGrid = 5;
	    }
	}

	private void miGrid_Click (object sender, EventArgs e) {
	    // Toggling Checked raises CheckedChanged, which applies the new grid size.
	    miGrid.Checked = !miGrid.Checked;
	}

        /// <summary>
        /// Creates a viewSet with relative Paths in the file specified by the variable "file" from currently open views,
        /// except the views which dont have any file
	/// </summary>
	/// <param name="file">File where the informations about the viewset are stored</param>
	/// <returns>Number of Views, which couldn't be stored in the viewSet</returns>
        private int saveViewsAsSet(string file) {
            int ret;

            try
            {
                // Overwrites any existing set file.
                StreamWriter tw = new StreamWriter(file);
                
                try
                {
                    int failCounter = 0;
                    foreach (var panel in tabControl1.AllTabs)
                    {
                        if (panel.getSourceFile() != null)
                        {
                            // Each line is the view's source file as FileName.ToString renders it
                            // against the set file; openSetOfViews turns it back with new
                            // FileName(line, setFile).
                            tw.WriteLine(new FileName(panel.getSourceFile()).ToString(file));
                        }
                        else
                        {
                            // A view without a source file is skipped and counted, e.g. three tabs
                            // with one unsaved returns 1.
                            failCounter++;
                        }
                    }

                    ret = failCounter;
                }
                finally
                {
                    tw.Close();
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                // If the file can't be opened or written, every open view counts as not stored.
                ret = tabControl1.AllTabs.Count;
            }

            return ret;
        }

	/// <summary>
	/// Opens every view listed in the viewSet file as a new tab
	/// </summary>
	/// <param name="fileName">The viewSet which should be loaded</param>
	private void openSetOfViews (String fileName) {
	    StreamReader tr = null;
	    try {
		tr = new StreamReader (fileName);
		String file;

		// Each line opens a new tab; because the tab is added before loading, a line that fails to
		// load still leaves its empty tab open.
		while ((file = tr.ReadLine ()) != null) {
		    try {
			ObjectPanel panel = new ObjectPanel ();
			tabControl1.AddTab (panel);
			// The line is resolved against the set file's own path.
			ObjectPanelLoader.loadObjectPanel (panel, node, new CAN.Tools.FileName (file, fileName).ToString ());
		    }
		    catch (Exception) {
		    }
		}

		tr.Close ();
	    }
	    catch (Exception) {
	    }
	    finally {
		if (tr != null) {
		    tr.Close ();
		}
	    }
	}

	private void netscanToolStripMenuItem_Click (object sender, EventArgs e) {
	    // Passing this makes the Netscan window owned by the master window.
	    new NetscanWindow (node.board).Show (this);
	}

        private void tracerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CANOpenTracerName.MainFrame tracer = new CANOpenTracerName.MainFrame(node.board);
	    tracer.Show ();
	    this.WindowState = FormWindowState.Normal;

	    // With several screens, the master goes to the primary screen and the tracer to the left
	    // edge of a non-primary one (the last found), and both are maximized.
	    if (Screen.AllScreens.Length > 1) {
		this.Left = Screen.PrimaryScreen.WorkingArea.Left;

		foreach (Screen s in Screen.AllScreens) {
		    if (s != Screen.PrimaryScreen) {
			tracer.Left = s.WorkingArea.Left;
		    }
		}
		this.WindowState = FormWindowState.Maximized;
		tracer.WindowState = FormWindowState.Maximized;
	    }
	    else {
		// the property "Form.Top" is somehow buggy, use "Form.Location.Y" instead
		this.Width = Screen.PrimaryScreen.WorkingArea.Width;
		// On a single screen the master takes the top two thirds and the tracer the bottom third,
		// e.g. a working area 900 high gives 600 and 300, with the tracer placed at Y + 600.
		this.Height = (Screen.PrimaryScreen.WorkingArea.Height / 3) * 2;
		this.Location = new Point (Screen.PrimaryScreen.WorkingArea.X, Screen.PrimaryScreen.WorkingArea.Y);

		tracer.Width = Screen.PrimaryScreen.WorkingArea.Width;
		tracer.Height = Screen.PrimaryScreen.WorkingArea.Height / 3;
		tracer.Location = new Point (this.Location.X, this.Location.Y + this.Height);
	    }

	    // The tracer is started with the EDS file name of the selected view, or none without a view.
	    tracer.startTracerfromMaster (tabControl1.SelectedTab == null ? null : Path.GetFileName (tabControl1.SelectedTab.getEDSFileName ()));
	}

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
	    // Scripter controls in every view are disposed before the window is closed.
	    foreach (ObjectPanel panel in tabControl1.AllTabs) {
		Control.ControlCollection cc = panel.Controls;
		foreach (Control c in cc) {
		    if (typeof(Scripter).IsAssignableFrom (c.GetType ())) {
		       c.Dispose();
		    }
		}
	    }
            this.Close();
        }

	private void readAllValuesForEachViewToolStripMenuItem_Click (object sender, EventArgs e) {
	    // Reads the views in tab order and stops at the first one whose readAll returns false
	    // (with a warning) or throws (silently).
	    foreach (ObjectPanel panel in tabControl1.AllTabs) {
		try {
		    if (panel.readAll () == false) {
			MessageBox.Show ("Can't Read From The Device with NodeId " + node.id,
				"Timeout", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;
		    }
		}
		catch (Exception) {
		    return;
		}
	    }
	}

	private void readAllValuesToolStripMenuItem_Click (object sender, EventArgs e) {
	    try {
		// With no tab selected the call throws, and the error is ignored.
		if (tabControl1.SelectedTab.readAll () == false) {
		    MessageBox.Show ("Can't Read From The Device with NodeId " + node.id,
			    "Timeout", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	    }
	    catch (Exception) { }
	}

	private void writeAllValuesToolStripMenuItem_Click (object sender, EventArgs e) {
	    try {
		if (tabControl1.SelectedTab.writeAll () == false) {
		    MessageBox.Show ("Can't Write To The Device with NodeId " + node.id,
			    "Timeout", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		    return;
		}
	    }
	    catch (Exception) { }
	}

	private void writeAllValuesForEachViewToolStripMenuItem_Click (object sender, EventArgs e) {
	    foreach (ObjectPanel panel in tabControl1.AllTabs) {
		try {
		    if (panel.writeAll () == false) {
			MessageBox.Show ("Can't Write To The Device with NodeId " + node.id,
				"Timeout", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;
		    }
		}
		catch (Exception) {
		    return;
		}
	    }
	}

	/// <summary>
	/// DCF import: copies parameter values from the file into the editable SDO controls and unit
	/// labels of every open view.
	/// </summary>
	private void readEDSFileToolStripMenuItem_Click (object sender, EventArgs e) {
	    OpenFileDialog openFileDialog = new OpenFileDialog ();
	    openFileDialog.Filter = "DCF Files|*.dcf|All Files|*.*";
	    if (openFileDialog.ShowDialog () != DialogResult.OK)
		return;

	    dcfEditInputFilePath = openFileDialog.FileName;

	    try {
		// Cleared first, so a file that fails to parse leaves no earlier directory behind, and DCF
		// export will refuse to run.
		dcfEditOD = null;
		dcfEditOD = new ObjectDirectory (dcfEditInputFilePath);

		foreach (ObjectPanel panel in tabControl1.AllTabs) {
		    Control.ControlCollection cc = panel.Controls;
		    foreach (Control c in cc) {
			if ((typeof(IUserEnterValues).IsAssignableFrom (c.GetType ()) &&
			    typeof(ISDOConfiguration).IsAssignableFrom (c.GetType ()))
			    | typeof(UnitLabel).IsAssignableFrom(c.GetType())) {
			    ISDOConfiguration sdoConfiguration = (ISDOConfiguration)c;

			    // Uses the subentry for the control's subindex when one exists, otherwise the
			    // parent entry.
			    ObjectDirectoryParentEntry odpEntry = dcfEditOD.getObject (sdoConfiguration.getIndex ());
			    if (odpEntry != null) {
				ObjectDirectorySubEntry odsEntry = odpEntry.getSubObject (sdoConfiguration.getSubIndex ());
				ObjectDirectoryEntry od;

				if (odsEntry != null) {
				    od = odsEntry;
				}
				else {
				    od = odpEntry;
				}

				// Only entries with an active parameter value in the file are applied; controls
				// for other entries keep their values.
				if (od.activeParameterValue) {
				    SDOData d;
				    // The CANopen data type codes 2 to 7 (INTEGER8, INTEGER16, INTEGER32,
				    // UNSIGNED8, UNSIGNED16, UNSIGNED32) choose the SDOData constructor for that
				    // width; other types use the value as stored.
				    switch (od.dataType) {
					case 2:
					    d = new SDOData ((sbyte)od.parameterValue);
		       			    break;

					case 3:
					    d = new SDOData ((short)od.parameterValue);
					    break;

					case 4:
					    d = new SDOData ((int)od.parameterValue);
					    break;

					case 5:
					    d = new SDOData ((byte)od.parameterValue);
					    break;

					case 6:
					    d = new SDOData ((ushort)od.parameterValue);
					    break;

					case 7:
					    d = new SDOData (od.parameterValue);
					    break;
					    
					default:
					    d = new SDOData (od.parameterValue);
					    break;
				    }

				    if (typeof(IUserEnterValues).IsAssignableFrom (c.GetType ())) {
					IUserEnterValues iUserEnterValues = (IUserEnterValues)c;
					iUserEnterValues.setUserEnteredData (d); 
				    }
				    else {
					UnitLabel unitLabel = (UnitLabel)c;
					unitLabel.updateValueOffline (d.getInt ());
				    }
				}
			    }
			}
		    }
		}
	    }
	    catch (Exception Exc) {
		// Any error stops the whole import with one message; controls already updated keep their
		// new values.
		MessageBox.Show (Exc.Message);
	    }
	}

	/// <summary>
	/// DCF export: writes the selected view's entered values into a copy of the imported DCF.
	/// </summary>
	private void writeDCFFileToolStripMenuItem_Click (object sender, EventArgs e) {
	    uint skippedObjects = 0;
	    String outputMessage = "";

	    if (dcfEditOD != null) {
		if (tabControl1.SelectedTab == null) {
		    return;
		}
		SaveFileDialog saveFileDialog = new SaveFileDialog ();
		saveFileDialog.Filter = "DCF Files|*.dcf";

		if (saveFileDialog.ShowDialog () != DialogResult.OK)
		    return;

		String dcfEditOutputFilePath = saveFileDialog.FileName;

		// All active flags are cleared first, so only values set by the loop below are marked for
		// writing.
		dcfEditOD.traversObjectDirecory (delegate (ObjectDirectoryEntry entry) {
		    entry.activeParameterValue = false;

		    return false;
		});


		foreach (Control c in this.tabControl1.SelectedTab.Controls) {
		    if (typeof(IUserEnterValues).IsAssignableFrom (c.GetType ()) &&
			typeof(ISDOConfiguration).IsAssignableFrom (c.GetType ())) {
			ISDOConfiguration sdoConfiguration = (ISDOConfiguration)c;
			IUserEnterValues userEnterValues = (IUserEnterValues)c;
			SDOData data = userEnterValues.getUserEnteredData ();

			// Controls with index 0 or no entered data are left out.
			if (sdoConfiguration.getIndex () > 0 && data != null) {
			    try {
				ObjectDirectoryParentEntry odpEntry = dcfEditOD.getObject (sdoConfiguration.getIndex ());
				ObjectDirectorySubEntry odsEntry = odpEntry.getSubObject (sdoConfiguration.getSubIndex ());
				ObjectDirectoryEntry od;

				if (odsEntry != null) {
				    od = odpEntry.getSubObject (sdoConfiguration.getSubIndex ());
				}
				else {
				    od = odpEntry;
				}

				// Marked only when the entered value differs from the value imported from the
				// file.
				if (od.parameterValue != data.getInt ()) {
				    // set Value
				    od.parameterValue = data.getInt ();
				    od.activeParameterValue = true;
				}
				else {
				    od.activeParameterValue = false;
				}
			    }
			    catch {
				// Any failure during lookup or assignment counts as skipped and is listed with
				// index and subindex in hex, e.g. "Object 0x2000-1 does not exist in imported
				// DCF-File".
				skippedObjects++;

				outputMessage = outputMessage + "Object 0x" + 
				    sdoConfiguration.getIndex ().ToString ("X")
				    + "-" + sdoConfiguration.getSubIndex ().ToString ("X") + " does not exist in imported DCF-File\r\n";
			    }
			}
			
		    }
		}

		dcfEditOD.traversObjectDirecory (delegate (ObjectDirectoryEntry entry) {
		    // Writes the index-subindex of each entry to be written to the console.
		    if (entry.activeParameterValue) Console.WriteLine (entry.index.ToString ("X") + "-" + entry.subIndex.ToString ("X"));

		    return false;
		});

		// The imported file is read again as the template, and the result goes to the chosen
		// output file.
		dcfEditOD.updateDcfParameterValues (dcfEditInputFilePath, dcfEditOutputFilePath);
	    }
	    else {
		MessageBox.Show ("No Configuration File read.\r\n" +
			"Use \"Read DCF\" before writing to DCF", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		return;
	    }

	    if (skippedObjects != 0) {
		String s = skippedObjects.ToString () + " Objects skipped:\r\n";
		MessageBox.Show (s + outputMessage, "Write DCF complete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
	    }
	    else {
		MessageBox.Show ("Write DCF File successful", "Write DCF complete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
	    }
	}

	private void loadSetOfViewsToolStripMenuItem_Click (object sender, EventArgs e) {
	    OpenFileDialog openFileDialog = new OpenFileDialog ();
            openFileDialog.Filter = "View Set Files|*.viewSet|All Files|*.*";
	    if (openFileDialog.ShowDialog () != DialogResult.OK)
		return;

	    // The set's views are added next to the tabs already open; comboBox2_SelectedIndexChanged
	    // closes all tabs before loading a set.
	    this.openSetOfViews (openFileDialog.FileName);
	}

	private void saveAllViewsAsSetToolStripMenuItem_Click (object sender, EventArgs e) {
	    SaveFileDialog saveFileDialog = new SaveFileDialog ();
	    saveFileDialog.Filter = "View Set Files|*.viewSet|All Files|*.*";
	    if (saveFileDialog.ShowDialog () != DialogResult.OK)
		return;

	    // x is the number of views left out because they have no source file.
	    int x = this.saveViewsAsSet (saveFileDialog.FileName);

	    if (x != 0) {
		MessageBox.Show (x + " views couldn't be added to the set of view because they are not saved to file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
	    }
	}

	private void closeAllViewsToolStripMenuItem_Click (object sender, EventArgs e) {
	    this.tabControl1.DisposeAllTabs ();
	}

	private void button6_Click (object sender, EventArgs e) {
	    try {
		// Restarts the board at the baudrate it already uses; this is the "Reset Bus Errors"
		// button, and any error is ignored.
		node.board.start (node.board.getCurrentBaudrate ());
	    }
	    catch (Exception) { }
	}

        private void usedCANBoardResourcesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("There are" +
                "\r\n" + node.board.TxHandlerCounter + " TX-Handlers" +
                "\r\n" + node.board.RxHandlerCounter + " RX-Handlers");
	    // Also prints the board's registered event handlers.
	    node.board.PrintEventHandlers ();
        }

	private void gCToolStripMenuItem_Click (object sender, EventArgs e) {
	    GC.Collect ();
	}

	private void duplicateObjectToolStripMenuItem_Click (object sender, EventArgs e) {
	    if (tabControl1.SelectedTab == null) {
		return;
	    }

	    // Duplicates every multi-selected wrapped object in the selected tab.
	    foreach (Control c in tabControl1.SelectedTab.Controls) {
		if (typeof(ChangeableComponent).IsAssignableFrom (c.GetType ())) {
		    if (((ChangeableComponent)c).MultiSelection) {
			Control o = (Control)((ChangeableComponent)c).getItem ();
			// set back the controlcolor
			((ChangeableComponent)c).reConvert ();

			AbstractObjectFactory aof = ObjectPanelLoader.getFactory (o);
			if (aof != null) {
			    // The copy is created by the same factory as the original, then each configuration
			    // handler registered for the original copies its properties onto it.
			    Control new_object = aof.createObject (node, tabControl1.SelectedTab.getOD ());

			    foreach (AbstractConfigurationHandler ach in ObjectPanelLoader.getHandlers (o)) {
				ach.copyProperties ((IConfiguration)o, (IConfiguration)new_object);
			    }

			    tabControl1.SelectedTab.Controls.Add (new_object);
			    tabControl1.SelectedTab.Controls.SetChildIndex (new_object, 0);
			    // Shifted one grid step right and down from the location it has after copying,
			    // e.g. with grid 10 a copy at (40,20) moves to (50,30).
			    new_object.Left += Grid.GlobalGrid;
			    new_object.Top += Grid.GlobalGrid;

			    new ChangeableComponent (new_object);
			    // set the beginning colore for this component
			    new ChangeableComponent (o);
		        }
		    }
		}
	    }
	}

	private void comboBox2_SelectedIndexChanged (object sender, EventArgs e) {
	    // Clearing the combo box gives index -1; nothing is loaded then.
	    if (comboBox2.SelectedIndex == -1) {
		return;
	    }

	    // Switching sets drops the imported DCF and closes every open view before the chosen set
	    // is opened.
	    this.dcfEditOD = null;
	    this.tabControl1.DisposeAllTabs();
	    this.openSetOfViews (Preferences.inst ().get ("ViewsetSearchPath") + Path.DirectorySeparatorChar + comboBox2.SelectedItem + ".viewSet");
	}

	private void removeObjectToolStripMenuItem_Click (object sender, EventArgs e) {
	    if (tabControl1.SelectedTab == null) {
		return;
	    }

	    // Iterates over a copy, because removing controls from the live collection during
	    // enumeration would change it.
	    foreach (Control c in new System.Collections.ArrayList (tabControl1.SelectedTab.Controls)) {
		if (typeof(ChangeableComponent).IsAssignableFrom (c.GetType ())) {
		    if (((ChangeableComponent)c).MultiSelection) {
			c.Parent.Controls.Remove (c);
			c.Dispose ();
		    }
		}
	    }
	}

	private void menuStrip1_ItemClicked (object sender, ToolStripItemClickedEventArgs e) {

	}

	/// <summary>
	/// Same as "Read All Values": reads only the selected view.
	/// </summary>
	private void button7_Click (object sender, EventArgs e) {
	    readAllValuesToolStripMenuItem_Click (sender, e);
	}

	private void toolStripMenuItem1_Click (object sender, EventArgs e) {

	}

	/// <summary>
	/// The ITool members are implemented explicitly and forward to the Form's own Show and Close.
	/// </summary>
	void ITool.Show () {
	    this.Show ();
	}

	void ITool.Close () {
	    this.Close ();
	}
    }
}
