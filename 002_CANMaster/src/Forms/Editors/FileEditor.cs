/*
 * A text box holds a file path, which the IFile getters and setters read and write directly. The
 * browse button opens a file dialog seeded with that path and with the filter given to the
 * constructor. It copies the chosen path back only when the dialog returns OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    /// <summary>
    /// Edits a file path; the "..." button opens a file picker with the control's filter.
    /// </summary>
    public class FileEditor : UserControl, IFile, IConfiguration
    {
        private Label label1;
        private System.Windows.Forms.TextBox tbFile;
        private Button btBrowse;
        private string fileFilter;

        public FileEditor(string fileFilter)
        {
            // This is stored before InitializeComponent; the browse dialog and getFileFilter both
            // read it.
            this.fileFilter = fileFilter;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbFile = new System.Windows.Forms.TextBox();
            this.btBrowse = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Text = "File:";
            // 
            // tbFile
            // 
            this.tbFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbFile.Location = new Point(3, 25);
            this.tbFile.Name = "tbFile";
            this.tbFile.Size = new Size(300, 20);
            this.tbFile.TabIndex = 0;
            // 
            // btBrowse
            // 
            this.btBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btBrowse.Location = new Point(306, 23);
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Size = new Size(30, 23);
            this.btBrowse.TabIndex = 1;
            this.btBrowse.Text = "...";
            this.btBrowse.Click += new EventHandler(this.btBrowse_Click);
            // 
            // FileEditor
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbFile);
            this.Controls.Add(this.btBrowse);
            this.Name = "FileEditor";
            this.Size = new Size(340, 51);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = fileFilter;
            dialog.FileName = tbFile.Text;
            // The starting folder is set only for a file that exists; a typed path that doesn't
            // exist leaves the dialog on its default folder.
            if (File.Exists(tbFile.Text))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(tbFile.Text);
            }
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                tbFile.Text = dialog.FileName;
            }
        }

        #region IFile Members

        public string getFile()
        {
            return tbFile.Text;
        }

        public void setFile(string file)
        {
            tbFile.Text = file;
        }

        public string getFileFilter()
        {
            return fileFilter;
        }

        #endregion
    }
}
