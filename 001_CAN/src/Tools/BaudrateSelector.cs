/*
 * Drop-down control that lists every rate in Baudrate.rates and keeps its selection in step with
 * an attached CANBoard. Choosing an entry restarts the board at that rate. When the board reports
 * a change through onBaudrateChange, the handler marshals to the UI thread and selects the
 * matching entry, with externalEvent raised so that this selection does not restart the board a
 * second time. Setting Board moves the subscription from the old board to the new one and shows
 * the new board's current rate at once.
 */
using System;
using System.Windows.Forms;

namespace CAN.Tools
{
    /// <summary>
    /// Mit diesem Control und seinen Properties können Baudrateninformationen angezeigt und geändert werden
    /// </summary>
    public class BaudrateSelector : UserControl
    {
        private CANBoard board;
        private ComboBox combobox;
        /// <summary>
        /// True only while baudrateUpdatedOutside changes the selection, telling the change handler
        /// that the rate came from the board.
        /// </summary>
        private Boolean externalEvent;

        public BaudrateSelector()
		{            
			this.combobox = new System.Windows.Forms.ComboBox();
            
			this.Controls.Add(combobox);
            
            combobox.Dock = DockStyle.Fill;
            this.Height = 21;
			board = null;
            combobox.Items.Clear();
            foreach (int brate in Baudrate.rates)
            {
                combobox.Items.Add(brate+"KBaud");
            }
            // Index 2 is 50 KBaud in Baudrate.rates; it is set before the change handler is
            // attached, so it starts no board.
            combobox.SelectedIndex = 2;
            combobox.DropDownStyle = ComboBoxStyle.DropDownList;
            combobox.SelectedIndexChanged += new EventHandler(BaudrateSelector_SelectedIndexChanged);
		}

        private void baudrateUpdatedOutside(Baudrate newBaudrate, Baudrate oldBaudrate)
        {

            externalEvent = true;
            // Shows the first entry, 10 KBaud, if the reported rate is not in the list; a match in
            // the loop below overrides it.
            combobox.SelectedIndex = 0;

            for (int i = 0; i < Baudrate.rates.Length; i++)
            {
                if (newBaudrate.getRateInKBaud() == Baudrate.rates[i])
                {
                    combobox.SelectedIndex = i;
                }
            }
            this.Update();
            externalEvent = false; 

        }

        void BaudrateSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!externalEvent)
            {
                if (board != null)
                {
                    // Entries were added in Baudrate.rates order, so the selected index maps
                    // straight back to a valid rate.
                    board.start(new Baudrate(Baudrate.rates[combobox.SelectedIndex]));
                }
            }
        }
        /// <summary>
        /// gibt die Referenz auf den verwendeten Aufrufer zurück oder vergibt sie neu
        /// </summary>
        public CANBoard Board
        {
            get { return board; }
            set { if(board != null)
            	  {
            	  	board.onBaudrateChange -= board_onBaudrateChange;;
            	  }
                board = value;
                if (board != null)
                {
                    baudrateUpdatedOutside(board.getCurrentBaudrate(), null);
                    board.onBaudrateChange += new CANBoard.onBaudrateChangeHandler(board_onBaudrateChange);
                }
            }
        }

        void board_onBaudrateChange(Baudrate b1, Baudrate b2)
        {
            try
            {
                // BeginInvoke runs the update on the control's UI thread. Without a window handle
                // yet it fails, and the box is updated at once instead.
                this.BeginInvoke(new CANBoard.onBaudrateChangeHandler(baudrateUpdatedOutside), new object[] { b1, b2 });
            }
            catch (Exception)
            {
                if (!IsHandleCreated) baudrateUpdatedOutside(b1, b2);
            }
        }
    }   
}
