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
        /// its tool on the board, and closing the launcher closes it.
        /// </summary>
        [Fact]
        public void ListsToolsByPriorityOpensOneAndClosesItWithTheLauncher()
        {
            LauncherForm launcher = new LauncherForm(new DummyCANBoard(), WorkingDir.Path);
            launcher.Show();
            ListView list = launcher.Controls.OfType<ListView>().Single();
            ListViewItem[] items = list.Items.Cast<ListViewItem>().ToArray();
            Assert.Superset(new[] { "CANMaster", "Netscan", "CANOpenTracer", "TraceToFile", "ConfigurationMaster", "FirmwareMaster" }.ToHashSet(),
                items.Select(i => i.Text).ToHashSet());
            double[] priorities = items.Select(i => ((IToolInformation)i.Tag).getPriority()).ToArray();
            Assert.Equal(priorities.OrderByDescending(p => p), priorities);

            items.First(i => i.Text == "CANOpenTracer").Selected = true;
            Tests.Tracer.TracerTests.call(launcher, "lvTools_ItemActivate", list, EventArgs.Empty);
            MainFrame tracer = Application.OpenForms.OfType<MainFrame>().Single();
            launcher.Close();
            Assert.True(tracer.IsDisposed);
        }
    }
}
