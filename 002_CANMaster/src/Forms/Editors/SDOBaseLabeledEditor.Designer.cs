namespace CANMaster.Forms.Editors {
    partial class SDOBaseLabeledEditor {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.rb100px = new System.Windows.Forms.RadioButton();
            this.rb150px = new System.Windows.Forms.RadioButton();
            this.rb50px = new System.Windows.Forms.RadioButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.rbOther = new System.Windows.Forms.RadioButton();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(3, 7);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(104, 17);
            this.checkBox2.TabIndex = 9;
            this.checkBox2.Text = "Show Top Label";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbOther);
            this.groupBox3.Controls.Add(this.textBox1);
            this.groupBox3.Controls.Add(this.rbNone);
            this.groupBox3.Controls.Add(this.rb100px);
            this.groupBox3.Controls.Add(this.rb150px);
            this.groupBox3.Controls.Add(this.rb50px);
            this.groupBox3.Location = new System.Drawing.Point(3, 30);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(398, 48);
            this.groupBox3.TabIndex = 16;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Left Label Size";
            // 
            // rbNone
            // 
            this.rbNone.AutoSize = true;
            this.rbNone.Location = new System.Drawing.Point(6, 19);
            this.rbNone.Name = "rbNone";
            this.rbNone.Size = new System.Drawing.Size(51, 17);
            this.rbNone.TabIndex = 12;
            this.rbNone.TabStop = true;
            this.rbNone.Text = "None";
            this.rbNone.UseVisualStyleBackColor = true;
            // 
            // rb100px
            // 
            this.rb100px.AutoSize = true;
            this.rb100px.Location = new System.Drawing.Point(120, 19);
            this.rb100px.Name = "rb100px";
            this.rb100px.Size = new System.Drawing.Size(57, 17);
            this.rb100px.TabIndex = 15;
            this.rb100px.TabStop = true;
            this.rb100px.Text = "100 px";
            this.rb100px.UseVisualStyleBackColor = true;
            // 
            // rb150px
            // 
            this.rb150px.AutoSize = true;
            this.rb150px.Location = new System.Drawing.Point(183, 19);
            this.rb150px.Name = "rb150px";
            this.rb150px.Size = new System.Drawing.Size(57, 17);
            this.rb150px.TabIndex = 13;
            this.rb150px.TabStop = true;
            this.rb150px.Text = "150 px";
            this.rb150px.UseVisualStyleBackColor = true;
            // 
            // rb50px
            // 
            this.rb50px.AutoSize = true;
            this.rb50px.Location = new System.Drawing.Point(63, 19);
            this.rb50px.Name = "rb50px";
            this.rb50px.Size = new System.Drawing.Size(51, 17);
            this.rb50px.TabIndex = 14;
            this.rb50px.TabStop = true;
            this.rb50px.Text = "50 px";
            this.rb50px.UseVisualStyleBackColor = true;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(303, 18);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(89, 20);
            this.textBox1.TabIndex = 17;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // rbOther
            // 
            this.rbOther.AutoSize = true;
            this.rbOther.Cursor = System.Windows.Forms.Cursors.Default;
            this.rbOther.Location = new System.Drawing.Point(246, 19);
            this.rbOther.Name = "rbOther";
            this.rbOther.Size = new System.Drawing.Size(51, 17);
            this.rbOther.TabIndex = 18;
            this.rbOther.TabStop = true;
            this.rbOther.Text = "Other";
            this.rbOther.UseVisualStyleBackColor = true;
            // 
            // SDOBaseLabeledEditor
            // 
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.checkBox2);
            this.Name = "SDOBaseLabeledEditor";
            this.Size = new System.Drawing.Size(407, 88);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion        
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbNone;
        private System.Windows.Forms.RadioButton rb100px;
        private System.Windows.Forms.RadioButton rb150px;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.RadioButton rbOther;
        private System.Windows.Forms.RadioButton rb50px;
    }
}
