// Stand-in for the third-party syntax-highlighting code editor control (CodeEditorControl,
// SyntaxDocument, LineMarginRender, ActiveView) used by the tracer's FileFormatDialog and
// TraceToFile. Only the members those forms call; the text is edited in a plain multiline text
// box, and Document.Text is what the user typed. Highlighting, undo and split views are left out:
// their settings are only stored.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AIMS.Libraries.CodeEditor.WinForms {
	public enum ActiveView { TopLeft, TopRight, BottomLeft, BottomRight }

	public class LineMarginRender {
		public Rectangle Bounds { get; set; }
	}
}

namespace AIMS.Libraries.CodeEditor.Syntax {
	/// <summary>
	/// Holds the edited text; the control showing it follows every change.
	/// </summary>
	public class SyntaxDocument : Component {
		private string text = "";
		internal event EventHandler Changed;

		public SyntaxDocument(IContainer container) {
			if (container != null) container.Add(this);
		}

		public string Text {
			get { return text; }
			set {
				text = value ?? "";
				Modified = true;
				if (Changed != null) Changed(this, EventArgs.Empty);
			}
		}

		public string[] Lines {
			get { return text.Replace("\r\n", "\n").Split('\n'); }
			set { Text = string.Join(Environment.NewLine, value); }
		}

		public string SyntaxFile { get; set; }
		public int MaxUndoBufferSize { get; set; }
		public bool Modified { get; set; }
		public int UndoStep { get; set; }
	}
}

namespace AIMS.Libraries.CodeEditor {
	using AIMS.Libraries.CodeEditor.Syntax;
	using AIMS.Libraries.CodeEditor.WinForms;

	public class CodeEditorControl : Control {
		private TextBox box = new TextBox();
		private SyntaxDocument document;
		private bool updating;

		public CodeEditorControl() {
			box.Multiline = true;
			box.AcceptsReturn = true;
			box.AcceptsTab = true;
			box.WordWrap = false;
			box.ScrollBars = ScrollBars.Both;
			box.Font = new Font(FontFamily.GenericMonospace, 9F);
			box.Dock = DockStyle.Fill;
			box.TextChanged += delegate {
				if (updating || document == null) return;
				updating = true;
				document.Text = box.Text;
				updating = false;
			};
			Controls.Add(box);
			Document = new SyntaxDocument(null);
		}

		public SyntaxDocument Document {
			get { return document; }
			set {
				if (document != null) document.Changed -= document_Changed;
				document = value;
				document.Changed += document_Changed;
				document_Changed(document, EventArgs.Empty);
			}
		}

		private void document_Changed(object sender, EventArgs e) {
			if (updating) return;
			updating = true;
			// The text box shows Windows line ends; the document keeps what it was given.
			box.Text = document.Text.Replace("\r\n", "\n").Replace("\n", "\r\n");
			updating = false;
		}

		public ActiveView ActiveView { get; set; }
		public object AutoListPosition { get; set; }
		public string AutoListSelectedText { get; set; }
		public bool AutoListVisible { get; set; }
		public bool CopyAsRTF { get; set; }
		public string FileName { get; set; }
		public int InfoTipCount { get; set; }
		public object InfoTipPosition { get; set; }
		public int InfoTipSelectedIndex { get; set; }
		public bool InfoTipVisible { get; set; }
		public LineMarginRender LineMarginRender { get; set; }
		public bool LockCursorUpdate { get; set; }
		public bool Saved { get; set; }
		public bool ShowScopeIndicator { get; set; }
		public bool SmoothScroll { get; set; }
		public int SplitviewH { get; set; }
		public int SplitviewV { get; set; }
		public Color TabGuideColor { get; set; }
		public Color WhitespaceColor { get; set; }
	}
}
