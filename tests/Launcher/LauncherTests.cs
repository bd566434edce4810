/*
 * Opens the launcher on a dummy board over the program folder and checks the listed tool names and
 * their order by priority. It then activates CANMaster through its private handler and has it open
 * a control and the tracer, and checks that closing the launcher disposes both windows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CAN;
using CANOpenTracerName;
using Launcher;
using Xunit;

namespace Tests.LauncherStart
{
    public class LauncherTests
    {
        /// <summary>
        /// The tools of the program folder are listed highest priority first; a chosen factory opens
        /// its tool on the board, and closing the launcher closes it and the tracer it opened itself.
        /// </summary>
        [Fact]
        public void ListsToolsByPriorityOpensOneAndClosesItAndItsWindowsWithTheLauncher()
        {
            LauncherForm launcher = new LauncherForm(new DummyCANBoard(), WorkingDir.Path);
            launcher.Show();
            ListView list = launcher.Controls.OfType<ListView>().Single();
            ListViewItem[] items = list.Items.Cast<ListViewItem>().ToArray();
            // Superset means every listed name must be one of these six, though not all six need
            // to be present.
            Assert.Superset(new[] { "CANMaster", "Netscan", "CANOpenTracer", "TraceToFile", "ConfigurationMaster", "FirmwareMaster" }.ToHashSet(),
                items.Select(i => i.Text).ToHashSet());
            // OrderByDescending is stable, so tools with equal priorities still compare equal to
            // the list as shown.
            double[] priorities = items.Select(i => ((IToolInformation)i.Tag).getPriority()).ToArray();
            Assert.Equal(priorities.OrderByDescending(p => p), priorities);

            // The item is selected before activation, as a double-click leaves it.
            items.First(i => i.Text == "CANMaster").Selected = true;
            Tests.Tracer.TracerTests.call(launcher, "lvTools_ItemActivate", list, EventArgs.Empty);
            // Single fails if activation opened no CANMaster window or more than one.
            global::CANMaster.CANMaster master = Application.OpenForms.OfType<global::CANMaster.CANMaster>().Single();
            Tests.Tracer.TracerTests.call(master, "newControlToolStripMenuItem_Click", master, EventArgs.Empty);
            Tests.Tracer.TracerTests.call(master, "tracerToolStripMenuItem_Click", master, EventArgs.Empty);
            MainFrame tracer = Application.OpenForms.OfType<MainFrame>().Single();
            launcher.Close();
            Assert.True(master.IsDisposed);
            Assert.True(tracer.IsDisposed);
        }
    }
}
