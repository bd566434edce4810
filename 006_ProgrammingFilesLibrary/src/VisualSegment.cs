/*
 * Windows Forms control that labels one memory segment with its title and size, plus start and end
 * addresses in eight-digit hex when built with a start address. The size-only constructor removes
 * both address labels and stretches the title over the whole control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ProgrammingFilesLibrary
{
    public partial class VisualSegment : UserControl
    {
        public VisualSegment(String title, uint start, uint size)
        {
            InitializeComponent();

            lbStart.Text = "0x" + start.ToString("X08");
            // Last byte of the segment: start 0x1000 with size 0x100 shows 0x000010FF.
            lbEnd.Text = "0x" + (start + size - 1).ToString("X08");
            // Above 1024 bytes the size is shown in KBytes with one decimal, e.g. 1536 gives 1.5.
            if (size > 1024)
                lbTitle.Text = title + " (" + (size / 1024.0).ToString("0.0") + " KBytes)";
            else
                lbTitle.Text = title + " (" + size + " Bytes)";
        }

        public VisualSegment(string title, uint size)
        {
            InitializeComponent();

            this.Controls.Remove(lbEnd);
            this.Controls.Remove(lbStart);

            lbTitle.Top = 0;
            lbTitle.Height = this.Height;


            if (size > 1024)
                lbTitle.Text = title + " (" + (size / 1024.0).ToString("0.0") + " KBytes)";
            else
                lbTitle.Text = title + " (" + size + " Bytes)";
        }
    }
}
