/*
 * Asks SelectBoxDialog for a started CAN board, runs MainFrame on it until the window closes, then
 * frees the board.
 */
using System;
using System.Windows.Forms;
using CAN;

namespace CANOpenTracerName {
	static class Program {
		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			CANBoard board = SelectBoxDialog.getStartetCANBoard(true, "CANOpenTracer", typeof(MainFrame));
			if (board != null) {
				Application.Run(new MainFrame(board));
				board.free();
			}
		}
	}
}
