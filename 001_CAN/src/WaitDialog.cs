/*
 * Shows a borderless splash form with a looping progress bar on its own UI thread while the caller
 * keeps working. The WaitDialog constructor starts a thread that builds PleaseWait and runs its
 * message loop, then blocks on a semaphore released from inside that loop after the form loads, so
 * form exists before changeText or close touch it. changeText posts new label text through
 * BeginInvoke, and close first waits out any remaining minimum display time, then disposes the
 * form on its own thread, which ends Application.Run there.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using CANOpenLibrary.Properties;
using System.Threading;
using System.Drawing;

namespace CAN
{
    class PleaseWait : Form
    {
        public PleaseWait(String text, String applicationName, String applicationVersion)
        {
            InitializeComponent();
            label1.Text = text;
            lbApplication.Text = applicationName;
            lbVersion.Text = applicationVersion;

        }

        public void updateText(String text)
        {
            try
            {

                // Callers run on other threads, so the label change is posted to the form's
                // thread; an exception here, for example when the form is already disposed, is
                // swallowed.
                this.BeginInvoke(new textFunction(updateSyncText), new object[] { text });
            }
            catch (Exception)
            {
                
            }
            
        }

        private delegate void textFunction(string a);
        private void updateSyncText(string text)
        {

            try
            {
                label1.Text = text;
            }
            catch (Exception)
            {
                
            }
           
        }

        /// <summary>
        /// Counts the bar up to its Maximum of 50, then restarts at Minimum, so it loops as a busy
        /// indicator and shows no real progress.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (progressBar1.Value < progressBar1.Maximum)
            {
                progressBar1.Value += 1;

            }
            else
            {
                progressBar1.Value = progressBar1.Minimum;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbApplication = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.Color.White;
            this.progressBar1.Location = new System.Drawing.Point(69, 431);
            this.progressBar1.Maximum = 50;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(531, 16);
            this.progressBar1.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(66, 388);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(313, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "Wait ...";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CANOpenLibrary.Properties.Resources.splash;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(600, 450);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // lbVersion
            // 
            this.lbVersion.BackColor = System.Drawing.Color.White;
            this.lbVersion.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbVersion.Location = new System.Drawing.Point(64, 56);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(472, 70);
            this.lbVersion.TabIndex = 6;
            this.lbVersion.Text = "Version";
            // 
            // lbApplication
            // 
            this.lbApplication.BackColor = System.Drawing.Color.White;
            this.lbApplication.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbApplication.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(52)))), ((int)(((byte)(152)))));
            this.lbApplication.Location = new System.Drawing.Point(63, 18);
            this.lbApplication.Name = "lbApplication";
            this.lbApplication.Size = new System.Drawing.Size(473, 38);
            this.lbApplication.TabIndex = 5;
            this.lbApplication.Text = "Appplikation";
            // 
            // PleaseWait
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 450);
            this.ControlBox = false;
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbApplication);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Cursor = System.Windows.Forms.Cursors.AppStarting;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PleaseWait";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Please Wait";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.Label lbApplication;
       
    }

    /// <summary>
    /// Shows PleaseWait on a separate thread. The constructor returns only after the form is
    /// shown and its message loop runs, so form is set and shown before changeText or close.
    /// </summary>
    public class WaitDialog
    {
        String text;
        System.Threading.Semaphore semaphore;
        DateTime minimalEndTime;
        PleaseWait form;
        string applicationName;
        string applicationVersion;

        public WaitDialog(String text)
            : this(text, "", "", 0)
        {
            
        }

        public WaitDialog(String text,String applicationName, string applicationVersion, int minimalTimeMs)
        {
            this.text = text;
            // Starts at 0 with a maximum of 1; form_Load has it released exactly once, from the
            // message loop.
            this.semaphore = new Semaphore(0, 1);
            // Earliest moment close() may remove the form; with minimalTimeMs 0 it has already
            // passed, so close disposes at once.
            this.minimalEndTime = DateTime.Now.Add(new TimeSpan(0,0,0,0, minimalTimeMs));
            this.applicationName = applicationName;
            this.applicationVersion = applicationVersion;

            Thread t = new Thread(showIt);
            t.Start();



            // Waits with no timeout (-1) until form_Load's posted release, so a form that never
            // loads keeps the caller blocked here.
            semaphore.WaitOne(-1, false);
        }
       


        public void changeText(String text)
        {
            this.form.updateText(text);
        }

        void showIt()
        {

            this.form = new PleaseWait(text, applicationName, applicationVersion);
            this.form.Load += new EventHandler(form_Load);
            
            // Shows the form and pumps its messages on this thread until the form is disposed.
            Application.Run(form);
        }

        void form_Load(object sender, EventArgs e)
        {
            form.BringToFront();
            form.Focus();
            form.TopMost = true;
            // Posted, so it runs in the message loop once the form is shown; close() may dispose it then.
            form.BeginInvoke(new ThreadStart(delegate() { semaphore.Release(); }));
            
        }

        public void close()
        {
            double minTime = minimalEndTime.Subtract(DateTime.Now).TotalMilliseconds;
            if (minTime > 0.0)
            {
                this.changeText("...");
                // Example: created with 2000 ms and closed after 500 ms, minTime is about 1500, so
                // the text becomes "..." and the caller sleeps that long.
                Thread.Sleep((int)minTime);
            }
            // Invoke blocks until the form's own thread has disposed it.
            form.Invoke(new ThreadStart(delegate() 
            {
                form.Dispose();
            
            
            }));


        }


    }
}
