using System;
using System.Windows.Forms;
using CAN;

namespace Launcher
{
    static class Program
    {
        /// <summary>
        /// Starts a board as the tools do, then lists the tools found beside this program.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // As the framework does without a handler: an error in a tool's event handler shows the
            // exception dialog and the tools stay open (Mono would end the process).
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort)
                {
                    Application.Exit();
                }
            };
            CANBoard board = SelectBoxDialog.getStartetCANBoard(true, "Launcher", typeof(LauncherForm));
            if (board != null)
            {
                Application.Run(new LauncherForm(board, Application.StartupPath));
                // The tools opened by the launcher are closed with it, so the board is free to go.
                board.free();
            }
        }
    }
}
