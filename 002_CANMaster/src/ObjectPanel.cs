/*
 * A scrollable tab page that holds object controls bound to one EDS file: setESDFile loads an
 * ObjectDirectory from the file and hands it to each child that implements IObjectDictionary.
 * Double-clicking the page asks for a new title and then a new EDS file. getFreeSpaceFor finds a
 * grid position where a new control of a given size overlaps no child. readAll and writeAll run a
 * read or write on each child that implements IObjectFunctionality and pass the result to children
 * that implement IColorIndication.
 */
using CAN;
using CAN.CANOpen;
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace CANMaster {
    public class ObjectPanel : TabPage {

        private ObjectDirectory od;
        private string sourceFile = null;
        private string edsFile;

        /// <summary>
        /// Children that do not implement IObjectDictionary fail the cast. That exception, and any
        /// exception from refreshOd, is swallowed, so one failing child does not stop the others. A
        /// new ToolTip is created on each call.
        /// </summary>
        public void setESDFile(String file) {
            this.od = new ObjectDirectory(file);
            ToolTip tt = new ToolTip();
            tt.SetToolTip(this, "Used EDS-File: " + file);
            this.edsFile = file;
            foreach (Control c in this.Controls) {
                try {
                    ((global::CANMaster.Forms.IObjectDictionary)c).refreshOd(od);
                } catch (Exception) { }
            }
        }

        public string getEDSFileName() {
            return edsFile;
        }

        public ObjectDirectory getOD() {
            return od;
        }

        public string getSourceFile() {
            return sourceFile;
        }

        public void setSourceFile(string file) {
            this.sourceFile = file;
        }

        public ObjectPanel() {
            AutoScroll = true;
            DoubleClick += new EventHandler(ObjectPanel_DoubleClick);
        }

        /// <summary>
        /// Each dialog can be cancelled separately: cancelling the title keeps the current text,
        /// and cancelling the file keeps the current directory.
        /// </summary>
        void ObjectPanel_DoubleClick(object sender, EventArgs e) {
            InputDialog dlg = new InputDialog("Enter The Title", this.Text);
            if (dlg.ShowDialog() == DialogResult.OK)
                this.Text = dlg.Text;

            OpenFileDialog odlg = new OpenFileDialog();
            odlg.Filter = "EDS-File|*.eds|All Files|*.*";
            // WorkingDir.Path is joined to "EdsFiles" with no separator, so it needs a trailing
            // one to name a subfolder.
            odlg.InitialDirectory = WorkingDir.Path + "EdsFiles";
            odlg.FileName = getEDSFileName();
            if (odlg.ShowDialog() == DialogResult.OK)
                setESDFile(odlg.FileName);
        }

        /// <summary>
        /// Scans grid points along anti-diagonals from the origin, alternating direction, and
        /// returns the first point where a rectangle of the given size overlaps no child. With step
        /// 10, the order is (0,0), (0,10), (10,0), (20,0), (10,10), (0,20), (0,30), and so on. The
        /// loop has no bound and runs until a free spot is found.
        /// </summary>
        public Point getFreeSpaceFor(Size size) {
            int stepSize = Grid.GlobalGrid;
            int posX = 0;
            int posY = 0;
            bool goRight = false;

            while (true) {
                if (isFree(new Rectangle(new Point(posX,posY), size)))
                    return new Point(posX, posY);

                if (goRight)
                {
                    if (posY <= 0)
                    {
                        posX += stepSize;
                        posY = 0;
                        goRight = !goRight;
                    }
                    else
                    {
                        posY -= stepSize;
                        posX += stepSize;
                    }
                }
                else
                {
                    if (posX <= 0)
                    {
                        posY += stepSize;
                        posX = 0;
                        goRight = !goRight;
                    }
                    else
                    {
                        posX -= stepSize;
                        posY += stepSize;
                    }
                }
            }
        }


        /// <summary>
        /// A rectangle is free when it intersects none of the children's bounds.
        /// </summary>
        private bool isFree(Rectangle rect)
        {
            foreach (Control c in this.Controls)
            {
                if (c.Bounds.IntersectsWith(rect))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads children in collection order and stops at the first Timeout, returning false and
        /// leaving later children unread; any other result continues. With no such children it
        /// returns true.
        /// </summary>
        public bool readAll() {
            foreach (Control c in this.Controls) {
                if (typeof(global::CANMaster.Forms.IObjectFunctionality).IsAssignableFrom(c.GetType())) {
                    global::CANMaster.Forms.IObjectFunctionality objFunc = (global::CANMaster.Forms.IObjectFunctionality)c;
                    global::CANMaster.Forms.UpdateResult ret = objFunc.updateValue();
                    
                    if (typeof(global::CANMaster.Forms.IColorIndication).IsAssignableFrom(c.GetType()))
                        ((global::CANMaster.Forms.IColorIndication)c).setState(ret);

                    if (ret == global::CANMaster.Forms.UpdateResult.Timeout)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same pattern as readAll, calling writeValue instead of updateValue.
        /// </summary>
        public bool writeAll() {
            foreach (Control c in this.Controls) {
                if (typeof(global::CANMaster.Forms.IObjectFunctionality).IsAssignableFrom(c.GetType())) {
                    global::CANMaster.Forms.IObjectFunctionality objFunc = (global::CANMaster.Forms.IObjectFunctionality)c;
                    global::CANMaster.Forms.UpdateResult ret = objFunc.writeValue();

                    if (typeof(global::CANMaster.Forms.IColorIndication).IsAssignableFrom(c.GetType()))
                        ((global::CANMaster.Forms.IColorIndication)c).setState(ret);

                    if (ret == global::CANMaster.Forms.UpdateResult.Timeout)
                        return false;
                }
            }
            return true;
        }

    }
}
