using System;
using System.Drawing;
using System.Windows.Forms;
using DataComponents.Graph;

namespace DataComponents.Debugger
{
    /** A viewer window for graphs sent while a program runs: every title gets its own tab with a GraphEditor,
     * and a graph sent again under the same title replaces the one shown.*/
    public class GraphDebugger : Form
    {
        private static GraphDebugger window;

        private TabControl tabs = new TabControl();

        private GraphDebugger()
        {
            this.Text = "Graph Debugger";
            this.ClientSize = new Size(800, 500);
            this.tabs.Dock = DockStyle.Fill;
            this.Controls.Add(this.tabs);
        }

        /** Shows a graph in the viewer, opening the viewer if it is not open.
         * @param graph The graph to show; its x-values are angles in radian (0 to 2PI).
         * @param title The title of the graph's tab.*/
        public static void sendGraph(DataComponents.Graph.Graph graph, string title)
        {
            if (window == null || window.IsDisposed)
                window = new GraphDebugger();
            TabPage page = window.tabs.TabPages[title];
            if (page == null)
            {
                window.tabs.TabPages.Add(title, title);
                page = window.tabs.TabPages[title];
                GraphEditor editor = new GraphEditor();
                editor.Dock = DockStyle.Fill;
                page.Controls.Add(editor);
            }
            GraphEditor shown = (GraphEditor)page.Controls[0];
            // 256 samples a round, a power of 2, so the editor's FFT jobs work on the curves.
            shown.paintSingleAnalogGraph(graph, Color.Blue, title, 256);
            shown.doAutoscale();
            window.tabs.SelectedTab = page;
            window.Show();
        }
    }
}
