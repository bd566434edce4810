/*
 * Saves the contents of selected input controls to a text file beside the executable when a chosen
 * form closes, and restores them when that form is next shown. Assigning ParentControl hooks the
 * form's Shown and FormClosing events, and both handlers walk SaveableControls. Each control
 * becomes one "Name:value" line, and only TextBox, ComboBox, NumericUpDown and CheckBox types are
 * handled. At design time, SaverDesigner points ParentControl at a form in the designer container.
 * FormSelectionEditor offers a drop-down of the container's forms, and SaverEntryEditor opens a
 * dialog for ticking which supported controls to save.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.IO;
using System.Linq;
namespace VisualComponents
{
    [Designer(typeof(SaverDesigner))]
    public class ControlContentSaver : Component
    {
        /// <summary>
        /// Changed only through the ParentControl setter, which keeps the event subscriptions
        /// matched to the form stored here.
        /// </summary>
        Form parentControl;

        /// <summary>
        /// Starts empty, so until controls are chosen nothing is written on close and nothing is
        /// restored on show.
        /// </summary>
        Control[] entries = new Control[0];

        public ControlContentSaver()
        {
            // Resolved against Application.StartupPath in both handlers, so the file sits beside
            // the executable, not in the working directory.
            FileName = "prefs.txt";
        }

        [EditorAttribute(typeof(SaverEntryEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        public Control[] SaveableControls
        {
            get
            {
                return entries;
            }
            set
            {
                entries = value;
            }
        }
        [EditorAttribute(typeof(FormSelectionEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        public Form ParentControl
        {
            get
            {
                return parentControl;
            }
            set
            {
                // Unhooking the old form first means a replaced form no longer saves into this
                // file. Assigning the same form twice still leaves one subscription per event, and
                // assigning null just detaches.
                if (parentControl != null)
                {
                    parentControl.Shown -= parentControl_Load;
                    parentControl.FormClosing -= parentControl_FormClosing;
                }
                parentControl = value;
                if (parentControl != null)
                {
                    // Restoring is attached to Shown, despite the handler's name, so values are
                    // applied after the form's own Load code has run.
                    parentControl.Shown += parentControl_Load;
                    parentControl.FormClosing += parentControl_FormClosing;
                }
            }
        }
        public string FileName { get; set; }

        void parentControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // StreamWriter truncates any existing file, so each close rewrites the whole file and
            // drops entries for controls no longer listed.
            var sw = new StreamWriter(Application.StartupPath + Path.DirectorySeparatorChar + FileName);
            foreach (var t in SaveableControls)
            {
                // These are separate ifs, not else-ifs, and a control of any other type writes no
                // line. For example, a TextBox named txtUser holding "a:b" writes "txtUser:a:b".
                if (typeof(TextBox).IsAssignableFrom(t.GetType()) || typeof(ComboBox).IsAssignableFrom(t.GetType()))
                {
                    sw.WriteLine(t.Name + ":" + t.Text);
                }
                if (typeof(NumericUpDown).IsAssignableFrom(t.GetType()))
                {
                    // Decimal text uses the current culture, which is the same culture
                    // Convert.ToDecimal reads with on restore.
                    sw.WriteLine(t.Name + ":" + ((NumericUpDown)t).Value);
                }
                if (typeof(CheckBox).IsAssignableFrom(t.GetType()))
                {
                    // Writes the enum name, such as Checked or Indeterminate, which Enum.Parse
                    // turns back into the value on restore.
                    sw.WriteLine(t.Name + ":" + ((CheckBox)t).CheckState);
                }
            }
            sw.Close();
        }
        void parentControl_Load(object sender, EventArgs e)
        {
            // Any failure, such as a missing file on first run, a bad number or an unknown
            // CheckState name, is swallowed. Controls read before the failure keep their restored
            // values and the rest keep their designer values. The file is closed in any case.
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(Application.StartupPath + Path.DirectorySeparatorChar + FileName);
                while (true)
                {
                    var s = sr.ReadLine();
                    if (s == null)
                        break;
                    // The split limit of 2 cuts only at the first colon, so "txtUser:a:b" yields
                    // "txtUser" and "a:b". A line with no colon has no second element, and that
                    // exception ends the restore at that line.
                    string spalte1 = s.Split(new[] { ':' }, 2)[0];
                    string spalte2 = s.Split(new[] { ':' }, 2)[1];
                    // Every listed control with a matching name is set, names not in the list are
                    // ignored, and a name repeated in the file ends with its last line's value.
                    foreach (var t in SaveableControls)
                    {
                        if (t.Name == spalte1)
                        {
                            if (typeof(TextBox).IsAssignableFrom(t.GetType()) || typeof(ComboBox).IsAssignableFrom(t.GetType()))
                            {
                                t.Text = spalte2;
                            }
                            if (typeof(NumericUpDown).IsAssignableFrom(t.GetType()))
                            {
                                ((NumericUpDown)t).Value = Convert.ToDecimal(spalte2);
                            }
                            if (typeof(CheckBox).IsAssignableFrom(t.GetType()))
                            {
                                ((CheckBox)t).CheckState = ((CheckState)Enum.Parse(typeof(CheckState), spalte2));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // sr stays null when the file could not be opened, so there is nothing to close.
                if (sr != null)
                    sr.Close();
            }
        }

        /// <summary>
        /// Property editor for ParentControl that lists the forms in the designer container in a
        /// drop-down.
        /// </summary>
        class FormSelectionEditor : UITypeEditor
        {
            IWindowsFormsEditorService edSvc;

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                if (context != null && context.Instance != null && provider != null)
                {
                    // Kept in a field so the list's event handlers can close the drop-down.
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    var lb = new ListBox();
                    foreach (Component cb in ((Component)context.Instance).Site.Container.Components)
                    {
                        if (typeof(System.Windows.Forms.Form).IsAssignableFrom(cb.GetType()))
                        {
                            lb.Items.Add(cb);
                        }
                    }
                    lb.SelectedIndexChanged += lb_SelectedIndexChanged;
                    lb.DoubleClick += lb_DoubleClick;
                    // DropDownControl blocks until CloseDropDown is called. Picking an item closes
                    // it at once, so the picked form becomes the new value. Closing it without a
                    // pick returns null, which clears ParentControl.
                    edSvc.DropDownControl(lb);
                    return lb.SelectedItem;

                }
                return value;
            }
            void lb_DoubleClick(object sender, EventArgs e)
            {
                edSvc.CloseDropDown();
            }
            void lb_SelectedIndexChanged(object sender, EventArgs e)
            {
                edSvc.CloseDropDown();
            }
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // A drop-down style is offered only when there is an instance to edit; otherwise
                // the base style applies.
                if (context != null && context.Instance != null)
                {
                    return UITypeEditorEditStyle.DropDown;
                }
                return base.GetEditStyle(context);
            }
        }
        /// <summary>
        /// Modal editor for SaveableControls that returns the controls ticked in EntryDialog.
        /// </summary>
        class SaverEntryEditor : UITypeEditor
        {
            IWindowsFormsEditorService edSvc;
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                MessageBox.Show(context + "\r\n" + provider + "\r\n" + value);
                if (context != null && context.Instance != null && provider != null)
                {
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        // The current array is passed in so the controls already chosen start out
                        // ticked.
                        EntryDialog dlg = new EntryDialog(context.Instance as Component, (Component[])value);
                        DialogResult dr = edSvc.ShowDialog(dlg);
                        if (dr == System.Windows.Forms.DialogResult.OK)
                        {
                            // OK yields a new array of the ticked controls, while any other result
                            // keeps the old value.
                            return dlg.listObj();
                        }
                        return value;
                    }
                }
                return value;
            }
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                if (context != null && context.Instance != null)
                {

                    return UITypeEditorEditStyle.Modal;
                }
                return base.GetEditStyle(context);
            }
            private class EntryDialog : System.Windows.Forms.Form
            {
                private CheckedListBox checkedListBox1;
                private Button button1;
                private Button button2;

                /// <summary>
                /// Lists every component in the designer container that is one of the four
                /// supported types, in container order.
                /// </summary>
                public EntryDialog(Component c, Component[] selectedItems)
                {
                    InitializeComponent();
                    checkedListBox1.Items.Clear();
                    foreach (Component cb in c.Site.Container.Components)
                    {
                        if (typeof(ComboBox).IsAssignableFrom(cb.GetType()) || typeof(TextBox).IsAssignableFrom(cb.GetType()) || typeof(NumericUpDown).IsAssignableFrom(cb.GetType()) || typeof(CheckBox).IsAssignableFrom(cb.GetType()))
                        {
                            // The item is ticked when the current selection holds that same
                            // component.
                            checkedListBox1.Items.Add(cb, selectedItems.ToList().IndexOf(cb) != -1);
                        }
                    }
                }
                /// <summary>
                /// Returns the ticked items in list order, so the saved order follows container
                /// order, not the order of ticking.
                /// </summary>
                public Control[] listObj()
                {
                    List<Control> temp = new List<Control>();
                    foreach (var i in checkedListBox1.CheckedItems)
                    {
                        temp.Add((Control)i);
                    }
                    return temp.ToArray();
                }
                private void InitializeComponent()
                {
                    this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
                    this.button1 = new Button();
                    this.button2 = new Button();
                    this.SuspendLayout();
                    this.checkedListBox1.FormattingEnabled = true;
                    this.checkedListBox1.Location = new System.Drawing.Point(12, 12);
                    this.checkedListBox1.Name = "checkedListBox1";
                    this.checkedListBox1.Size = new System.Drawing.Size(330, 349);
                    this.checkedListBox1.TabIndex = 0;
                    this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.button1.Location = new System.Drawing.Point(267, 367);
                    this.button1.Name = "button1";
                    this.button1.Size = new System.Drawing.Size(75, 23);
                    this.button1.TabIndex = 1;
                    this.button1.Text = "Ok";
                    this.button1.UseVisualStyleBackColor = true;
                    this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.button2.Location = new System.Drawing.Point(186, 367);
                    this.button2.Name = "button2";
                    this.button2.Size = new System.Drawing.Size(75, 23);
                    this.button2.TabIndex = 1;
                    this.button2.Text = "Abbruch";
                    this.button2.UseVisualStyleBackColor = true;
                    this.AcceptButton = this.button1;
                    this.CancelButton = this.button2;
                    this.ClientSize = new System.Drawing.Size(349, 399);
                    this.Controls.Add(this.button2);
                    this.Controls.Add(this.button1);
                    this.Controls.Add(this.checkedListBox1);
                    this.Name = "EntryDialog";
                    this.ResumeLayout(false);
                }
            }
        }

        /// <summary>
        /// Minimal designer that needs the component to be sited in a container when Initialize is
        /// called.
        /// </summary>
        class SaverDesigner : IDesigner, IDisposable
        {
            ControlContentSaver s;
            public System.ComponentModel.IComponent Component
            {
                get { return s; }
            }

            public void DoDefaultAction()
            {
                string prop = "SaveableControls";
                // Looks up the editor attached to SaveableControls through TypeDescriptor and
                // calls it with the designer's service provider.
                IServiceProvider serviceProvider = (IServiceProvider)s.GetService(typeof(IServiceProvider));
                PropertyDescriptorCollection propCollect = TypeDescriptor.GetProperties(typeof(ControlContentSaver));
                PropertyDescriptor pd = propCollect[prop];
                UITypeEditor ed = (UITypeEditor)pd.GetEditor(typeof(UITypeEditor));
                ed.EditValue(serviceProvider, null);
            }

            public void Initialize(System.ComponentModel.IComponent component)
            {
                s = component as ControlContentSaver;
                // With several forms in the container, the last one enumerated becomes
                // ParentControl.
                foreach (Component cb in s.Site.Container.Components)
                {
                    if (typeof(System.Windows.Forms.Form).IsAssignableFrom(cb.GetType()))
                    {
                        s.ParentControl = (Form)cb;
                    }
                }
            }

            public System.ComponentModel.Design.DesignerVerbCollection Verbs
            {
                // A new empty collection on each call, so the designer adds no menu verbs.
                get { return new DesignerVerbCollection(); }
            }

            public void Dispose()
            {
            }
        }
    }
}
