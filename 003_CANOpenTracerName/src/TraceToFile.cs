/*
 * Writes all RX, TX and error traffic of a CAN board to a file, while an event detector compiled
 * from the editor text flags frames in an event log. Ticking checkBox1 checks the file name, asks
 * before overwriting and compiles the script. start() then hooks board handlers that push frames
 * into a synchronized queue and signal an auto-reset event. A Worker thread drains the queue into
 * the file and posts events and failures back to the UI with BeginInvoke. Unticking the box
 * removes the handlers and joins the worker once the rest of the queue is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using CAN;
using CAN.CANOpen;
using System.IO;
using System.Threading;
using System.CodeDom.Compiler;
using OtherComponents;


namespace CANOpenTracerName {
	public class TraceToFile : Form, ITool {
		public TraceToFile(CANBoard board) {
			InitializeComponent();
			this.board = board;

			// Frames are enqueued by the board handlers and dequeued on the worker thread. The
			// capacity is only the initial size. The event is auto-reset, so several Sets before a
			// wait wake the worker once, which is why it drains the whole queue each time it
			// wakes.
			frameQueue = Queue.Synchronized(new Queue(4*1024));
			queueTrigger = new EventWaitHandle(false, EventResetMode.AutoReset);
			this.tbCode.Document.SyntaxFile = Application.StartupPath + Path.DirectorySeparatorChar + "CSharp.syn";
			tbCode.Document.Text = standardClass;
		}

		/// <summary>
		/// Shared by the double click and the Change button; the name changes only on OK.
		/// </summary>
		private void textBox1_DoubleClick(object sender, EventArgs e) {
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.FileName = textBox1.Text;
			if (dialog.ShowDialog() != DialogResult.OK) return;
			textBox1.Text = dialog.FileName;
		}

		/// <summary>
		/// Template placed in the editor: a detector that reports no frame as an event.
		/// </summary>
		const string standardClass = 
@"using System;
using System.Collections.Generic;
using System.Text;
using CAN;
using CAN.CANOpen;

namespace CANOpenTracerName {
    public class EventDetector : IEventDetector {
        public bool isEvent(int frameNr, CANFrame frame) {
            return false;
        }
    }
}
";

		private void checkBox1_CheckedChanged(object sender, EventArgs e) {
			if (checkBox1.Checked) {
				//Checkbox wurde angeschalten

				//Prüfen ob ein Dateiname ausgewählt wurde
				if (textBox1.Text.Length == 0) {
					// Unticking here re-enters this handler's else branch, so a refused start
					// still runs stop() and appends a stop line to the log.
					checkBox1.Checked = false;
					return;
				}

				//Falls die Datei schon existiert Nachfragen
				if (File.Exists(textBox1.Text))
					if (MessageBox.Show("Dou you want to overwrite the file " + textBox1.Text + "?", "Remark", MessageBoxButtons.OKCancel) != DialogResult.OK) {
						checkBox1.Checked = false;
						return;
					}

				//Compiling
				ScriptCompiler<IEventDetector> compiler = new ScriptCompiler<IEventDetector>(tbCode.Document.Text);
				// Warnings also appear in Errors and are printed, but only real errors set
				// HasErrors and block the start.
				CompilerResults results = compiler.CompileScript();
				
				//Compiling Results
				tbConsole.AppendText("Errors:\r\n");
				foreach (CompilerError error in results.Errors) {
					tbConsole.AppendText(error.ToString() + "\r\n");
				}
				if (results.Errors.HasErrors) {
					checkBox1.Checked = false;
					return;
				}

				//Instanz vom Event Detector
				eventDetector = (IEventDetector)compiler.GetCompiledClass();

				//Wenn keine Klasse gefunden wurde
				if (eventDetector == null) {
					tbConsole.AppendText("Es kann keine EventDetector Klasse gefunden werden!\r\n");
					checkBox1.Checked = false;
					return;
				}
				
				//Event Log gestartet am ...
				tbLog.AppendText("Logger gestartet am " + DateTime.Now + "\r\n");
				//Datenerfassung starten
				start(textBox1.Text);
			} else {
				//Checkbox wurde abgeschaltet
				stop();

				tbLog.AppendText("Logger beendet am " + DateTime.Now + "\r\n\r\n\r\n");

				tsStatus.Text = "Stopped";
			}
			// Reached only when the box state was accepted; the timer runs and the editor is
			// locked exactly while logging.
			timer1.Enabled = checkBox1.Checked;
			tbCode.Enabled = !checkBox1.Checked;
		}


		private void TraceToFile_FormClosing(object sender, FormClosingEventArgs e) {
			// Unticking runs stop(), which joins the worker, so the file is written and closed
			// before the form closes.
			checkBox1.Checked = false;
		}

		private void timer1_Tick(object sender, EventArgs e) {
			// Counters are incremented by the board handlers and only read here for display.
			tsStatus.Text = "Running / RX:" + rxFrames + " TX:" + txFrames + " ERROR:" + errorFrames + " Events:" + events;
		}

		#region Datenverarbeitung

		CANBoard board;

		/// <summary>
		/// Hier werden alle Daten in das Log File geschrieben
		/// </summary>
		class Worker {
			Queue queue;
			EventWaitHandle trigger;
			string fileName;
			/// <summary>
			/// Set by closeAndWait and checked each time the worker wakes.
			/// </summary>
			bool terminate;
			Thread thread;
			TraceToFile traceToFile;
			/// <summary>
			/// Kept as a field so the failure handler can close the file.
			/// </summary>
			StreamWriter writer;
			public Worker(Queue queue, EventWaitHandle trigger, string fileName, TraceToFile traceToFile) {
				this.queue = queue;
				this.trigger = trigger;
				this.fileName = fileName;
				this.terminate = false;
				this.traceToFile = traceToFile;
				// A file that cannot be opened or written, or a detector that throws, ends the run:
				// the frames written so far are kept and the form is told, which stops logging.
				thread = new Thread(delegate() {
					try {
						run();
					} catch (Exception e) {
						try {
							if (writer != null) writer.Close();
						} catch (IOException) { }
						// BeginInvoke returns at once; logFailure then runs on the UI thread.
						traceToFile.BeginInvoke(new LogFailure(traceToFile.logFailure), new object[] { e.Message });
					}
				});
				thread.Start();

			}

			private void run() {
				// Opens the file for writing, replacing any existing content; frameNr counts every
				// queued frame from zero, including error frames.
				writer = new StreamWriter(fileName);
				int frameNr = 0;
				while (!terminate) {
					// -1 waits without timeout until a handler or closeAndWait sets the trigger.
					trigger.WaitOne(-1, true);
					while (queue.Count > 0) {
						CANFrame frame = (CANFrame)queue.Dequeue();
						CANOpenTracer.appendTracerFrameToWriter(frame, writer);
						// The detector runs on this worker thread, and only the logging is moved
						// to the UI thread.
						if (traceToFile.eventDetector.isEvent(frameNr, frame)) {
							traceToFile.BeginInvoke(new LogEvent(traceToFile.logEvent), new object[] { frameNr, frame });
						}
						frameNr++;
					}
				}
				// Final drain for frames queued between the last wake and the terminate check.
				while (queue.Count > 0) {
					CANFrame frame = (CANFrame)queue.Dequeue();
					CANOpenTracer.appendTracerFrameToWriter(frame, writer);
					if (traceToFile.eventDetector.isEvent(frameNr, frame)) {
						traceToFile.BeginInvoke(new LogEvent(traceToFile.logEvent), new object[] { frameNr, frame });
					}
					frameNr++;
				}
				writer.Close();
			}

			public void closeAndWait() {
				// terminate must be set before the trigger. Otherwise the worker could wake, find
				// terminate false and wait forever, and Join would hang the UI thread.
				terminate = true;
				trigger.Set();
				thread.Join();
			}
		}

		/// <summary>
		/// Stays set after stop(); a later stop() joins a thread that has already ended.
		/// </summary>
		Worker worker = null;

		int rxFrames, txFrames, errorFrames;
		Queue frameQueue;
		EventWaitHandle queueTrigger;
		IEventDetector eventDetector;

		/// <summary>
		/// Clears leftovers from an earlier run and resets all counters. Frames that arrive before
		/// the worker starts wait in the queue, and the set trigger wakes the worker on its first
		/// wait.
		/// </summary>
		private void start(string file) {
			frameQueue.Clear();
			errorFrames = txFrames = rxFrames = events = 0;
			board.onRXCan +=new CANBoard.onRXCanHandler(board_onRXCan);
			board.onTXCan +=new CANBoard.onTXCanHandler(board_onTXCan);
			board.onErrorCan += new CANBoard.onErrorCanHandler(board_onErrorCan);
			worker = new Worker(frameQueue, queueTrigger, file, this);
		}

		/// <summary>
		/// Handlers are removed before the join, so no new frames are queued and the worker writes
		/// the rest.
		/// </summary>
		private void stop() {
			board.onRXCan -=new CANBoard.onRXCanHandler(board_onRXCan);
			board.onTXCan -=new CANBoard.onTXCanHandler(board_onTXCan);
			board.onErrorCan -= new CANBoard.onErrorCanHandler(board_onErrorCan);

			if (worker != null) worker.closeAndWait();
		}

		void board_onErrorCan(CANBoard.CanError errorType, ulong timeStampNs) {
			// Wrapping errors as frames lets them share the queue, file format and frame
			// numbering.
			frameQueue.Enqueue(new CANOpenTracer.CANErrorFrame(errorType, timeStampNs));
			queueTrigger.Set();
			errorFrames++;
		}

		void board_onTXCan(CANFrame data, object sender) {
			frameQueue.Enqueue(data);
			queueTrigger.Set();
			txFrames++;
		}

		void board_onRXCan(CANFrame data, object sender) {
			frameQueue.Enqueue(data);
			queueTrigger.Set();
			rxFrames++;
		}

		#endregion

		#region Event Logger

		delegate void LogEvent(int frameNr, CANFrame frame);

		int events;

		/// <summary>
		/// Runs on the UI thread through BeginInvoke, so events is only changed here and reset in
		/// start.
		/// </summary>
		void logEvent(int frameNr, CANFrame frame) {
			events++;
			tbLog.AppendText("Logger Event am " + DateTime.Now +"\r\n");
			tbLog.AppendText("  Frame Nr: " + frameNr + "\r\n");
			tbLog.AppendText("  Frame Inhalt: " + frame + "\r\n\r\n");
		}

		delegate void LogFailure(string message);

		/// <summary>
		/// Runs on the UI thread via BeginInvoke after the worker ended on an error; unticking the
		/// box detaches the handlers as the user would.
		/// </summary>
		void logFailure(string message) {
			tbLog.AppendText("Logger Fehler am " + DateTime.Now + "\r\n  " + message + "\r\n");
			checkBox1.Checked = false;
		}

		#endregion

		void ITool.Show() { Show(); }
		void ITool.Close() { Close(); }

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private TextBox textBox1;
		private Button button1;
		private CheckBox checkBox1;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel tsStatus;
		private System.Windows.Forms.Timer timer1;
		private TabControl tabControl1;
		private TabPage tabPage2;
		private TabPage tabPage1;
		private TextBox tbLog;
		private TextBox tbConsole;
		private AIMS.Libraries.CodeEditor.CodeEditorControl tbCode;
		private AIMS.Libraries.CodeEditor.Syntax.SyntaxDocument syntaxDocument1;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			AIMS.Libraries.CodeEditor.WinForms.LineMarginRender lineMarginRender1 = new AIMS.Libraries.CodeEditor.WinForms.LineMarginRender();
			this.textBox1 = new TextBox();
			this.button1 = new Button();
			this.checkBox1 = new CheckBox();
			this.statusStrip1 = new StatusStrip();
			this.tsStatus = new ToolStripStatusLabel();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.tabControl1 = new TabControl();
			this.tabPage2 = new TabPage();
			this.tabPage1 = new TabPage();
			this.tbLog = new TextBox();
			this.tbConsole = new TextBox();
			this.tbCode = new AIMS.Libraries.CodeEditor.CodeEditorControl();
			this.syntaxDocument1 = new AIMS.Libraries.CodeEditor.Syntax.SyntaxDocument(this.components);
			this.statusStrip1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBox1.Location = new Point(12, 14);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size(439, 20);
			this.textBox1.TabIndex = 0;
			this.textBox1.DoubleClick += new EventHandler(this.textBox1_DoubleClick);
			// 
			// button1
			// 
			this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.button1.Location = new Point(457, 12);
			this.button1.Name = "button1";
			this.button1.Size = new Size(75, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "Change";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.textBox1_DoubleClick);
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new Point(12, 40);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new Size(89, 17);
			this.checkBox1.TabIndex = 2;
			this.checkBox1.Text = "Trace To File";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.tsStatus });
			this.statusStrip1.Location = new Point(0, 537);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new Size(544, 22);
			this.statusStrip1.TabIndex = 3;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// tsStatus
			// 
			this.tsStatus.Name = "tsStatus";
			this.tsStatus.Size = new Size(47, 17);
			this.tsStatus.Text = "Stopped";
			// 
			// timer1
			// 
			this.timer1.Tick += new EventHandler(this.timer1_Tick);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Location = new Point(12, 63);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(520, 471);
			this.tabControl1.TabIndex = 4;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.tbCode);
			this.tabPage2.Controls.Add(this.tbConsole);
			this.tabPage2.Location = new Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new Padding(3);
			this.tabPage2.Size = new Size(512, 445);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Event Detector";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.tbLog);
			this.tabPage1.Location = new Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new Padding(3);
			this.tabPage1.Size = new Size(512, 445);
			this.tabPage1.TabIndex = 2;
			this.tabPage1.Text = "Event Log";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tbLog
			// 
			this.tbLog.Dock = DockStyle.Fill;
			this.tbLog.Location = new Point(3, 3);
			this.tbLog.Multiline = true;
			this.tbLog.Name = "tbLog";
			this.tbLog.ScrollBars = ScrollBars.Vertical;
			this.tbLog.Size = new Size(506, 439);
			this.tbLog.TabIndex = 0;
			// 
			// tbConsole
			// 
			this.tbConsole.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tbConsole.Location = new Point(3, 360);
			this.tbConsole.Multiline = true;
			this.tbConsole.Name = "tbConsole";
			this.tbConsole.ScrollBars = ScrollBars.Vertical;
			this.tbConsole.Size = new Size(506, 82);
			this.tbConsole.TabIndex = 1;
			// 
			// tbCode
			// 
			this.tbCode.ActiveView = AIMS.Libraries.CodeEditor.WinForms.ActiveView.BottomRight;
			this.tbCode.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tbCode.AutoListPosition = null;
			this.tbCode.AutoListSelectedText = "";
			this.tbCode.AutoListVisible = false;
			this.tbCode.CopyAsRTF = false;
			this.tbCode.Document = this.syntaxDocument1;
			this.tbCode.FileName = null;
			this.tbCode.InfoTipCount = 1;
			this.tbCode.InfoTipPosition = null;
			this.tbCode.InfoTipSelectedIndex = 0;
			this.tbCode.InfoTipVisible = false;
			lineMarginRender1.Bounds = new Rectangle(19, 0, 19, 16);
			this.tbCode.LineMarginRender = lineMarginRender1;
			this.tbCode.Location = new Point(6, 6);
			this.tbCode.LockCursorUpdate = false;
			this.tbCode.Name = "tbCode";
			this.tbCode.Saved = false;
			this.tbCode.ShowScopeIndicator = false;
			this.tbCode.Size = new Size(500, 348);
			this.tbCode.SmoothScroll = false;
			this.tbCode.SplitviewH = -4;
			this.tbCode.SplitviewV = -4;
			this.tbCode.TabGuideColor = Color.FromArgb(222, 219, 214);
			this.tbCode.TabIndex = 2;
			this.tbCode.Text = "codeEditorControl1";
			this.tbCode.WhitespaceColor = SystemColors.ControlDark;
			// 
			// syntaxDocument1
			// 
			this.syntaxDocument1.Lines = new string[] { "" };
			this.syntaxDocument1.MaxUndoBufferSize = 1000;
			this.syntaxDocument1.Modified = false;
			this.syntaxDocument1.UndoStep = 0;
			// 
			// TraceToFile
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(544, 559);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.textBox1);
			this.Name = "TraceToFile";
			this.Text = "TraceToFile";
			this.FormClosing += new FormClosingEventHandler(this.TraceToFile_FormClosing);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}

	/// <summary>
	/// Tool factory that opens the trace window on a given board, with the name and priority under
	/// which it is offered.
	/// </summary>
	public class CANOpenTracerFactory : IToolFactory, IToolInformation {

		public ITool create(CANBoard board) {
			return new MainFrame(board);
		}
		public string getName() {
			return "CANOpenTracer";
		}

		public double getPriority() {
			return 0.7;
		}

	}

	/// <summary>
	/// Tool factory that opens the file logger on a given board.
	/// </summary>
	public class TraceToFileFactory : IToolFactory, IToolInformation {

		public ITool create(CANBoard board) {
			return new TraceToFile(board);
		}
		public string getName() {
			return "TraceToFile";
		}

		public double getPriority() {
			return 0.65;
		}

	}

}
