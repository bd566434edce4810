/*
 * Shows a live trace of a CAN board's frames and decodes them with an object dictionary from the
 * EDS files in the working directory's EdsFiles folder. The constructor fills comboBox1 with a
 * no-decoding entry plus one entry per .eds file, named from fileNameTable when listed. Selecting
 * an entry maps the name back to a file, loads it into an ObjectDirectory and sets a
 * CANOpenRender, or the plain CANRender when that throws. The other handlers pass check box and
 * button actions to the tracer control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;
using System.IO;
using CAN.Tools;

namespace CANOpenTracerName {
	public class MainFrame : Form, ITool {

		CANBoard board;
		CANOpenTracer userControl12;
		/// <summary>
		/// Column 0 is an EDS file name and column 1 the name shown in comboBox1. Both lookups use
		/// exact, case-sensitive matches and stop at the first hit, so column 1 values must be
		/// unique for a shown name to lead back to its file.
		/// </summary>
		string[,] fileNameTable = {
			{ "BMMx_0x0016.eds","Magres MT" },
			{ "BMSx_0x0017.eds", "Magres ST" },
			{ "BMMx_0x001C.eds",  "Magres MT Lift" },
			{ "BMMx_0x0036.eds",  "Magres MT redundant" },
			{ "BMSx_0x0037.eds",  "Magres ST redundant" },
			{ "MHAD_0x001B.eds",  "MHAD" },
			{ "BMMS_0x0040.eds", "Cable Pull" },
			{ "BMMS_0x0060.eds", "Cable Pull redundant" },
			{ "MSIA_0x0100.eds", "MSIA" },
			{ "MSQA_0x0101.eds", "MSQA" },
			{ "MSBA_0x0102.eds", "MSBA" },
			{ "MSAA_0x0001.eds", "MSAA" },
			{ "MSIA_Developer.eds" ,"MSIA Developer"},
			{ "MSBA_MSQA_Developer.eds" , "MSBA MSQA Developer"},
			{ "Endtest Encoders.eds", "Endtest Encoders"}
		};

		public MainFrame(CANBoard board) {
			this.board = board;
			// Must come first, because it creates userControl12, comboBox1 and the other controls
			// used below.
			InitializeComponent();
			userControl12.setBoard(board);

			comboBox1.Items.Clear();
			comboBox1.Items.Add("No CANOpen Decoding");
			try {
				// WorkingDir.Path is joined to the folder name without a separator, so it must
				// already end with one.
				foreach (String file in Directory.GetFiles(WorkingDir.Path + "EdsFiles", "*.eds")) {
					comboBox1.Items.Add(buildListName(file));
				}
			} catch (Exception) {
				// The list keeps the entries that were added before the failure.
				MessageBox.Show("Error while fetching EDS Files");
			}
			// Always true, since the no-decoding entry is added first; moving from no selection to
			// index 0 raises SelectedIndexChanged.
			if (comboBox1.Items.Count > 0) comboBox1.SelectedIndex = 0;
			// Runs after that handler, so the tracer starts with the plain render whatever the
			// handler set.
			userControl12.setCANDataRender(new CANRender());

			baudrateSelector1.Board = board;

			userControl12.JumpToEnd = checkBox1.Checked;
		}

		public void startTracerfromMaster(String edsFiletoSelect) {
			// The file is looked up under the name the list shows for it, so files missing from
			// fileNameTable are selected too; a view without EDS file (null) or an unlisted file
			// keeps the current selection.
			int index = comboBox1.Items.IndexOf(buildListName(edsFiletoSelect ?? ""));
			if (index >= 0) {
				comboBox1.SelectedIndex = index;
			}
			// Setting Checked raises checkBox2_CheckedChanged, which sets Running; if the box is
			// already checked, no event fires.
			checkBox2.Checked = true; //start the Tracer

		}

		/// <summary>
		/// Example: a path ending in X.eds that is not in the table gives "X.eds", while a listed
		/// file gives its column 1 name.
		/// </summary>
		private String buildListName(string inFile) {  //creates the List entry from a File
			for (int i = 0; i < fileNameTable.GetLength(0); i++) {
				if (fileNameTable[i, 0] == Path.GetFileName(inFile)) {
					return fileNameTable[i, 1];
				}
			}
			return Path.GetFileName(inFile);
		}

		/// <summary>
		/// Reverse of buildListName: a shown name has no directory part, so GetFileName leaves it
		/// as it is, and an unlisted entry is already a file name.
		/// </summary>
		private String buildFileName (string inListEntry) {
			for (int i = 0; i < fileNameTable.GetLength(0); i++) {
				if (fileNameTable[i, 1] == Path.GetFileName(inListEntry)) {
					return fileNameTable[i, 0];
				}
			}
			return Path.GetFileName(inListEntry);
		}


		/// <summary>
		/// Toggles the item by hand; the CheckedChanged handler below copies the state to TopMost.
		/// </summary>
		private void alwasOnTopToolStripMenuItem_Click(object sender, EventArgs e) {
			alwasOnTopToolStripMenuItem.Checked = !alwasOnTopToolStripMenuItem.Checked;
		}

		private void alwasOnTopToolStripMenuItem_CheckedChanged(object sender, EventArgs e) {
			TopMost = alwasOnTopToolStripMenuItem.Checked;
		}

		private void button2_Click(object sender, EventArgs e) {
			FileFormatDialog dialog = new FileFormatDialog(userControl12);
			dialog.Show();
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) {
			try {
				ICANDataRender render = new CANOpenRender(new ObjectDirectory(WorkingDir.Path + "EdsFiles" + Path.DirectorySeparatorChar + buildFileName(comboBox1.SelectedItem.ToString())));
				userControl12.setCANDataRender(render);
			} catch (Exception) {
				userControl12.setCANDataRender(new CANRender());
			}
		}

		private void checkBox1_CheckedChanged(object sender, EventArgs e) {
			userControl12.JumpToEnd = checkBox1.Checked;
		}

		private void button1_Click_1(object sender, EventArgs e) {
			userControl12.clearTrace();
		}

		private void checkBox2_CheckedChanged(object sender, EventArgs e) {
			userControl12.Running = checkBox2.Checked;
		}

		private void button3_Click(object sender, EventArgs e) {
			SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "CSV Files|*.csv|All Files|*.*";
            dialog.DefaultExt = "csv";
			if (dialog.ShowDialog() != DialogResult.OK) return;
			userControl12.saveToFile(dialog.FileName);
		}

		/// <summary>
		/// Explicit ITool members forward to the Form's own Show and Close.
		/// </summary>
		void ITool.Show() { Show(); }
		void ITool.Close() { Close(); }

		#region Windows Form Designer generated code

		private Button button1;
		private ContextMenuStrip contextMenuStrip1;
		private System.ComponentModel.IContainer components;
		private ToolStripMenuItem alwasOnTopToolStripMenuItem;
		private Button button2;
		private ComboBox comboBox1;
		private CheckBox checkBox1;
		private CheckBox checkBox2;
		private Button button3;
		private BaudrateSelector baudrateSelector1;

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrame));
			this.button1 = new Button();
			this.contextMenuStrip1 = new ContextMenuStrip(this.components);
			this.alwasOnTopToolStripMenuItem = new ToolStripMenuItem();
			this.button2 = new Button();
			this.comboBox1 = new ComboBox();
			this.checkBox1 = new CheckBox();
			this.checkBox2 = new CheckBox();
			this.button3 = new Button();
			this.baudrateSelector1 = new BaudrateSelector();
			this.userControl12 = new CANOpenTracer();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.button1.Location = new Point(855, 394);
			this.button1.Name = "button1";
			this.button1.Size = new Size(75, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "Clear Trace";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click_1);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.alwasOnTopToolStripMenuItem });
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new Size(152, 26);
			// 
			// alwasOnTopToolStripMenuItem
			// 
			this.alwasOnTopToolStripMenuItem.Name = "alwasOnTopToolStripMenuItem";
			this.alwasOnTopToolStripMenuItem.Size = new Size(151, 22);
			this.alwasOnTopToolStripMenuItem.Text = "Alwas On Top";
			this.alwasOnTopToolStripMenuItem.CheckedChanged += new EventHandler(this.alwasOnTopToolStripMenuItem_CheckedChanged);
			this.alwasOnTopToolStripMenuItem.Click += new EventHandler(this.alwasOnTopToolStripMenuItem_Click);
			// 
			// button2
			// 
			this.button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.button2.Location = new Point(744, 394);
			this.button2.Name = "button2";
			this.button2.Size = new Size(105, 23);
			this.button2.TabIndex = 2;
			this.button2.Text = "Import Trace File";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new EventHandler(this.button2_Click);
			// 
			// comboBox1
			// 
			this.comboBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new Point(310, 396);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new Size(172, 21);
			this.comboBox1.TabIndex = 3;
			this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// checkBox1
			// 
			this.checkBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.checkBox1.AutoSize = true;
			this.checkBox1.Checked = true;
			this.checkBox1.CheckState = CheckState.Checked;
			this.checkBox1.Location = new Point(12, 398);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new Size(89, 17);
			this.checkBox1.TabIndex = 4;
			this.checkBox1.Text = "Jump To End";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
			// 
			// checkBox2
			// 
			this.checkBox2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.checkBox2.AutoSize = true;
			this.checkBox2.Location = new Point(107, 398);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new Size(66, 17);
			this.checkBox2.TabIndex = 6;
			this.checkBox2.Text = "Running";
			this.checkBox2.UseVisualStyleBackColor = true;
			this.checkBox2.CheckedChanged += new EventHandler(this.checkBox2_CheckedChanged);
			// 
			// button3
			// 
			this.button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.button3.Location = new Point(633, 394);
			this.button3.Name = "button3";
			this.button3.Size = new Size(105, 23);
			this.button3.TabIndex = 7;
			this.button3.Text = "Export Trace File";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new EventHandler(this.button3_Click);
			// 
			// baudrateSelector1
			// 
			this.baudrateSelector1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.baudrateSelector1.Board = null;
			this.baudrateSelector1.Location = new Point(488, 396);
			this.baudrateSelector1.Name = "baudrateSelector1";
			this.baudrateSelector1.Size = new Size(120, 21);
			this.baudrateSelector1.TabIndex = 8;
			// 
			// userControl12
			// 
			this.userControl12.AllowFrameRetransmision = false;
			this.userControl12.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.userControl12.JumpToEnd = false;
			this.userControl12.Location = new Point(12, 9);
			this.userControl12.Name = "userControl12";
			this.userControl12.Running = false;
			this.userControl12.Size = new Size(918, 376);
			this.userControl12.TabIndex = 5;
			// 
			// MainFrame
			// 
			this.ClientSize = new Size(942, 429);
			this.ContextMenuStrip = this.contextMenuStrip1;
			this.Controls.Add(this.button3);
			this.Controls.Add(this.baudrateSelector1);
			this.Controls.Add(this.checkBox2);
			this.Controls.Add(this.userControl12);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.button1);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MinimumSize = new Size(950, 150);
			this.Name = "MainFrame";
			this.Text = "CANOpen Tracer";
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
