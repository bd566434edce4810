/*
 * Modal dialog that finds CAN boards by loading the .dll and .exe files in the startup folder,
 * creating the ICANBoardDriver types found there and collecting the boards those drivers list. The
 * user picks a board, a channel and, if shown, a baud rate; Select is enabled only for a channel
 * reported free. On OK, getStartetCANBoard has the chosen description create the board for that
 * channel, starts it at the chosen rate and saves the rate index, which the next dialog restores.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;


namespace CAN
{
    /// <summary>
    /// Dialog for selection an interface.
    /// </summary>
    public class SelectBoxDialog : Form
    {
        /// <summary>
        /// Kept in the same order as the lbBoxes items, so a list index also indexes this list in
        /// getStartedBoardFromSelection.
        /// </summary>
        private List<ICANBoardDescription> entries = new List<ICANBoardDescription>();
        
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern int AttachThreadInput(IntPtr idAttach, IntPtr idAttachTo, bool fAttach);

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern IntPtr GetWindowThreadProcessId(IntPtr hwnd, IntPtr lpdwProcessId);

        /// <summary>
        /// Attaches the form's thread input to the foreground window's thread, which lets
        /// SetForegroundWindow succeed, then detaches again. GetWindowThreadProcessId yields thread
        /// ids here, whatever the variable names say. TopMost stays set, and any exception is
        /// swallowed, leaving the window where it was.
        /// </summary>
        public static void SetForegroundWindowEx(Form window)
        {
            try
            {
                var hWndNewWindow = window.Handle;
                var hwndTempFocus = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
                var hwndNewWindowThread = GetWindowThreadProcessId(hWndNewWindow, IntPtr.Zero);

                window.TopMost = true;

                if (hwndTempFocus == hwndNewWindowThread)
                {
                    // The Temp Focus Window is already properly attached to new window's thread
                    SetForegroundWindow(hWndNewWindow);
                }
                else
                {
                    // The Temp Focus Window Thread 
                    // and New Window Thread are not attached, so we have to attach them.

                    // Attach New Window Thread to Temp Focus Window Thread
                    AttachThreadInput(hwndNewWindowThread, hwndTempFocus, true);

                    // Set the Forground Window, it is now allowed
                    SetForegroundWindow(hWndNewWindow);

                    // Detach New Window Thread from Temp Focus Window Thread
                    AttachThreadInput(hwndNewWindowThread, hwndTempFocus, false);
                }
            }
            catch (Exception)
            {

            }
        }

        public static CANBoard getStartetCANBoard(bool showBaudrate, string application, Type type)
        {
            SelectBoxDialog dialog = new SelectBoxDialog(showBaudrate, application, "Version " + System.Reflection.Assembly.GetAssembly(type).GetName().Version.ToString(3));
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                CANBoard board = dialog.getStartedBoardFromSelection();
                dialog.Dispose();
                return board;
            }
            else
            {
                return null;
            }
        }

        private ListBox lbBoxes;
        private ComboBox cbChannel;
        private ComboBox cbBaudrate;
        private Button btAbort;
        private Button btSelect;
        private Button btUpdate;
        private Label lbAddInfo;
        private GroupBox groupBox1;
        private System.ComponentModel.IContainer components;
        private string application;
        private string version;
        private int minimalTime;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbBoxes = new System.Windows.Forms.ListBox();
            this.cbChannel = new System.Windows.Forms.ComboBox();
            this.cbBaudrate = new System.Windows.Forms.ComboBox();
            this.btAbort = new System.Windows.Forms.Button();
            this.btSelect = new System.Windows.Forms.Button();
            this.btUpdate = new System.Windows.Forms.Button();
            this.lbAddInfo = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbBoxes
            // 
            this.lbBoxes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbBoxes.FormattingEnabled = true;
            this.lbBoxes.Location = new System.Drawing.Point(12, 12);
            this.lbBoxes.Name = "lbBoxes";
            this.lbBoxes.Size = new System.Drawing.Size(374, 173);
            this.lbBoxes.TabIndex = 0;
            this.lbBoxes.SelectedIndexChanged += new System.EventHandler(this.lbBoxes_SelectedIndexChanged);
            this.lbBoxes.DoubleClick += new System.EventHandler(this.lbBoxes_DoubleClick);
            // 
            // cbChannel
            // 
            this.cbChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbChannel.FormattingEnabled = true;
            this.cbChannel.Location = new System.Drawing.Point(12, 192);
            this.cbChannel.Name = "cbChannel";
            this.cbChannel.Size = new System.Drawing.Size(374, 21);
            this.cbChannel.TabIndex = 1;
            this.cbChannel.SelectedIndexChanged += new System.EventHandler(this.cbChannel_SelectedIndexChanged);
            // 
            // cbBaudrate
            // 
            this.cbBaudrate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBaudrate.FormattingEnabled = true;
            this.cbBaudrate.Location = new System.Drawing.Point(12, 219);
            this.cbBaudrate.Name = "cbBaudrate";
            this.cbBaudrate.Size = new System.Drawing.Size(374, 21);
            this.cbBaudrate.TabIndex = 2;
            // 
            // btAbort
            // 
            this.btAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btAbort.Location = new System.Drawing.Point(230, 315);
            this.btAbort.Name = "btAbort";
            this.btAbort.Size = new System.Drawing.Size(75, 23);
            this.btAbort.TabIndex = 3;
            this.btAbort.Text = "Abort";
            this.btAbort.UseVisualStyleBackColor = true;
            this.btAbort.Click += new System.EventHandler(this.btAbort_Click);
            // 
            // btSelect
            // 
            this.btSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btSelect.Location = new System.Drawing.Point(311, 315);
            this.btSelect.Name = "btSelect";
            this.btSelect.Size = new System.Drawing.Size(75, 23);
            this.btSelect.TabIndex = 4;
            this.btSelect.Text = "Select";
            this.btSelect.UseVisualStyleBackColor = true;
            this.btSelect.Click += new System.EventHandler(this.btSelect_Click);
            // 
            // btUpdate
            // 
            this.btUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btUpdate.Location = new System.Drawing.Point(12, 315);
            this.btUpdate.Name = "btUpdate";
            this.btUpdate.Size = new System.Drawing.Size(75, 23);
            this.btUpdate.TabIndex = 5;
            this.btUpdate.Text = "Update";
            this.btUpdate.UseVisualStyleBackColor = true;
            this.btUpdate.Click += new System.EventHandler(this.btUpdate_Click);
            // 
            // lbAddInfo
            // 
            this.lbAddInfo.AutoSize = true;
            this.lbAddInfo.Location = new System.Drawing.Point(6, 16);
            this.lbAddInfo.Name = "lbAddInfo";
            this.lbAddInfo.Size = new System.Drawing.Size(33, 13);
            this.lbAddInfo.TabIndex = 6;
            this.lbAddInfo.Text = "None";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lbAddInfo);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.groupBox1.Location = new System.Drawing.Point(12, 246);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(374, 63);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Selected Interface";
            // 
            // SelectBoxDialog
            // 
            this.AcceptButton = this.btSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btAbort;
            this.ClientSize = new System.Drawing.Size(398, 347);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btUpdate);
            this.Controls.Add(this.btSelect);
            this.Controls.Add(this.btAbort);
            this.Controls.Add(this.cbBaudrate);
            this.Controls.Add(this.cbChannel);
            this.Controls.Add(this.lbBoxes);
            this.Name = "SelectBoxDialog";
            this.Text = "Select A CAN Interface";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SelectBoxDialog_FormClosed);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Rates are added in Baudrate.rates order, which getBaudrate relies on to map a combo
        /// index back to a rate.
        /// </summary>
        public SelectBoxDialog(bool selectBaudrate,string application,string version)
        {
            InitializeComponent();
            this.application = application;
            this.version = version;
            this.minimalTime = 3000;
            foreach(int rate in Baudrate.rates)
            {
                cbBaudrate.Items.Add(rate+" KBaud");
            }
            updateList(true);
            cbBaudrate.Visible = selectBaudrate;
            // Restores the last saved rate index, and falls back to index 2 if reading or applying
            // it throws.
            try
            {
                cbBaudrate.SelectedIndex = Preferences.inst().getInt("lastBaudrate");
            }
            catch
            {
                cbBaudrate.SelectedIndex = 2;
            }
            BringToFront();
        }


        /// <summary>
        /// Each assembly is loaded, and every type assignable to ICANBoardDriver that has a public
        /// parameterless constructor is instantiated. Failures are written to the console and
        /// skipped, so one bad file or driver does not stop the search, and a missing startup
        /// folder yields an empty list. The optional wait dialog names the driver being queried and
        /// is closed before returning.
        /// </summary>
        public static List<ICANBoardDescription> getBoards(bool showWaitDialog, String application, String version, int minimalTime)
        {
            List<ICANBoardDescription> entries = new List<ICANBoardDescription>();
            entries.Clear();
            WaitDialog dia = null;
            if (showWaitDialog)
            {
                dia = new WaitDialog("Search Drivers", application,  version, minimalTime);
            }


            List<ICANBoardDriver> drivers = new List<ICANBoardDriver>();
            try
            {
                List<string> files = new List<string>();
                files.AddRange(System.IO.Directory.GetFiles(Application.StartupPath, "*.dll"));
                files.AddRange(System.IO.Directory.GetFiles(Application.StartupPath, "*.exe"));
                foreach (string dll in files)
                {
                    try
                    {
                        System.Reflection.Assembly a = System.Reflection.Assembly.LoadFile(dll);
                        foreach (Type t in a.GetTypes())
                        {
                            if (typeof(ICANBoardDriver).IsAssignableFrom(t))
                            {
                                try
                                {
                                    // The interface itself and types without a public
                                    // parameterless constructor get null here and are skipped;
                                    // abstract classes throw in Invoke and are logged.
                                    System.Reflection.ConstructorInfo constructor = t.GetConstructor(new Type[0]);
                                    if (constructor != null)
                                    {
                                        try
                                        {
                                            drivers.Add((ICANBoardDriver)constructor.Invoke(new object[0]));
                                        }
                                        catch (Exception)
                                        {

                                            Console.WriteLine("Problems with driver " + t);
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                    Console.WriteLine("Problems with Assembly " + a);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }
            }
            catch (System.IO.DirectoryNotFoundException)
            {
            }

            // Orders drivers by descending priority. For priorities 3 and 1 the difference is 2,
            // the comparer returns -1 and the priority-3 driver is queried first. List.Sort is
            // unstable, so the order of equal priorities is unspecified.
            drivers.Sort(delegate(ICANBoardDriver a, ICANBoardDriver b) 
            {
                if (a.getDriverPriority() - b.getDriverPriority() != 0)
                {
                    if (a.getDriverPriority() - b.getDriverPriority() < 0)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return 0;
                }
            });

            foreach (ICANBoardDriver driver in drivers)
            {
                try
                {
                    if (showWaitDialog) dia.changeText("Searching For " + driver.getDriverName() + " Devices");
                    entries.AddRange(driver.listBoards());
                }
                catch (Exception)
                {
                    Console.WriteLine("Problems with driver " + driver.getDriverName());
                }
            }
            if (showWaitDialog) dia.close();
            return entries;
        }

        /// <summary>
        /// Only the first search passes the application name, version and 3000 ms minimal time to
        /// the wait dialog; Update passes empty strings and 0. Setting index 0 raises the selection
        /// handler, which fills the channel list.
        /// </summary>
        private void updateList(bool isStartup)
        {
            lbBoxes.Items.Clear();
            if (isStartup) entries = getBoards(true,application, version, minimalTime);
            else entries = getBoards(true, "", "", 0);

            SetForegroundWindowEx(this);

            foreach(ICANBoardDescription entry in entries)
            {
                lbBoxes.Items.Add(entry);
            }
            // Without a board the list stays unselected and Select disabled.
            if (entries.Count > 0) lbBoxes.SelectedIndex = 0;
            else btSelect.Enabled = false;
        }

        private void btAbort_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Lists each channel state, true as Free and false as Occupied. Select is disabled first,
        /// and setting the channel index lets cbChannel_SelectedIndexChanged enable it only for a
        /// free channel. Example: states {false, true} give "Channel 0 Occupied" and "Channel 1
        /// Free"; index 0 is chosen, so Select stays disabled until channel 1 is picked.
        /// </summary>
        private void lbBoxes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(lbBoxes.SelectedIndex == -1)
            {
                cbChannel.Enabled = false;
                cbBaudrate.Enabled = false;
                lbAddInfo.Text = "None";
                return;
            }
            btSelect.Enabled = false;
            ICANBoardDescription description = (ICANBoardDescription)lbBoxes.SelectedItem;
            cbChannel.Items.Clear();
            for (int i = 0; i < description.getChannelStates().Length; i++)
            {
                if (description.getChannelStates()[i])
                {
                    cbChannel.Items.Add("Channel " + i + " Free");
                }
                else
                {
                    cbChannel.Items.Add("Channel " + i + " Occupied");
                }
            }
            // A board with no channels keeps the index at -1, so Select stays disabled.
            if (cbChannel.Items.Count == 0)
            {
                cbChannel.SelectedIndex = -1;
            }
            else
            {
                cbChannel.SelectedIndex = 0;
            }
            cbChannel.Enabled = true;
            cbBaudrate.Enabled = true;
            lbAddInfo.Text = "Unique Device Id: " + description.getUniqueId();
        }

        private void cbChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(cbChannel.SelectedIndex == -1)
            {
                btSelect.Enabled = false;
                return;
            }
            // Combo positions match getChannelStates positions, so the selected index reads the
            // free flag directly.
            btSelect.Enabled = ((ICANBoardDescription)lbBoxes.SelectedItem).getChannelStates()[cbChannel.SelectedIndex];
        }

        private Baudrate getBaudrate()
        {
            return new Baudrate(Baudrate.rates[cbBaudrate.SelectedIndex]);
        }

        /// <summary>
        /// The channel index goes unchanged to createBoard. A null board returns null before
        /// anything is started or saved. Otherwise the board is started at the selected rate, and
        /// the rate index is saved for the next dialog.
        /// </summary>
        public CANBoard getStartedBoardFromSelection()
        {
            CANBoard board = entries[lbBoxes.SelectedIndex].createBoard(cbChannel.SelectedIndex);
            if (board == null) return null;
            board.start(getBaudrate());
            Preferences.inst().set("lastBaudrate", cbBaudrate.SelectedIndex);
            Preferences.inst().save();
            return board;
        }

        private void btSelect_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Accepts only when a board and a channel are selected and Select is enabled, that is,
        /// when the channel is free.
        /// </summary>
        private void lbBoxes_DoubleClick(object sender, EventArgs e)
        {
            if(lbBoxes.SelectedIndex == -1 || cbChannel.SelectedIndex == -1)
            {
                return;
            }
            if (!btSelect.Enabled)
            {
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void btUpdate_Click(object sender, EventArgs e)
        {
            updateList(false);
            BringToFront();
        }


        private void SelectBoxDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the form once it closes, unless OK was chosen: getStartetCANBoard then reads
            // the selection first and disposes the form afterwards.
            if (DialogResult != DialogResult.OK) this.Dispose();
        }
    }
}
