/*
 * Tests the graph types, the GraphEditor legend menu and painting, GraphReader export and
 * ControlContentSaver. curve samples a function over one turn of 2π into n points at i·2π/n, and
 * assertCurve compares a graph with a function on the same grid. menu builds the editor's private
 * context menu by reflection and clicks one of its entries. A timer answers any NumericInput
 * dialog the entry opens, because that dialog blocks the click until it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataComponents.Graph;
using VisualComponents;
using Xunit;

namespace Tests.DataComponents
{
    public class DataComponentsTests
    {
        const int N = 16;

        static TimeDiscreteCyclicGraph curve(Func<double, double> f, int n)
        {
            // With n = 16 the step is π/8, so the last sample sits at 15π/8 and 2π itself is never
            // sampled.
            return new TimeDiscreteCyclicGraph(Enumerable.Range(0, n).Select(i => f(i * 2 * Math.PI / n)).ToArray());
        }

        static void assertCurve(Func<double, double> f, TimeDiscreteCyclicGraph g)
        {
            for (int i = 0; i < g.SamplesPerRound; i++)
                Assert.Equal(f(i * 2 * Math.PI / g.SamplesPerRound), g[i], 9);
        }

        /// <summary>Clicks an entry of the legend menu of the editor's curve number (as a right click on the
        /// legend opens it); a NumericInput the entry opens is answered with the given value.</summary>
        static void menu(GraphEditor editor, int number, string entry, decimal answer = 0)
        {
            Type type = typeof(GraphEditor).GetNestedType("KontextMenu", BindingFlags.NonPublic);
            // Activator picks the constructor that matches these six arguments in order.
            var km = (ContextMenuStrip)Activator.CreateInstance(type, editor.getGraph(number), "curve", Color.Blue, editor, number, true);
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // OpenForms is copied first because closing a dialog while looping would change
                // the collection being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f is NumericInput)
                    {
                        timer.Stop();
                        ((NumericInput)f).Value = answer;
                        // Setting DialogResult on a modal form closes it, and ShowDialog then
                        // returns OK.
                        f.DialogResult = DialogResult.OK;
                    }
            };
            timer.Start();
            // First throws if no entry has exactly this text, so a renamed entry fails loudly.
            km.Items.Cast<ToolStripItem>().First(i => i.Text == entry).PerformClick();
            timer.Dispose();
        }

        [Fact]
        public void GraphRangeCycleAndExtremeQueries()
        {
            Graph g = new Graph();
            // Three and a bit turns of a ramp sampled 64 times a turn, starting mid-turn.
            for (int i = 10; i < 3 * 64 + 5; i++)
                g.add((i % 64) * 2 * Math.PI / 64, i);
            Assert.Equal(new double[] { 10, 11 }, g.samplesInRange(10 * 2 * Math.PI / 64, 12 * 2 * Math.PI / 64));
            // i runs from 10 to 196 (3·64+5−1), which gives max 196 and min 10. i = 64 has x = 0
            // and i%64 = 63 gives the largest x.
            Assert.Equal(196, g.max());
            Assert.Equal(10, g.min());
            Assert.Equal(0, g.MinX);
            Assert.Equal(63 * 2 * Math.PI / 64, g.MaxX);
            Graph[] cycles = g.searchCycles(true);
            // The leading partial turn is dropped and the trailing one never closes; a turn starts
            // with its point at x = 0.
            Assert.Equal(2, cycles.Length);
            // Points at x = 0 occur at i = 64 and 128, so the first turn is i = 64..127, which is
            // 64 points. i = 192..196 never reaches x = 0 again.
            Assert.Equal(new double[] { 64, 127 }, new[] { cycles[0].First().Value, cycles[0].Last().Value });
            Assert.Equal(64, cycles[0].Count());
            Graph part = new Graph();
            part.add(1, 0);
            part.add(2, 0);
            // Two points that never return to x = 0 form no cycle.
            Assert.Empty(part.searchCycles(true));
        }

        [Fact]
        public void YCyclesStartAtTheOverjump()
        {
            Graph g = new Graph();
            // Five Y turns of eight samples each and one more sample.
            for (int i = 0; i <= 40; i++)
                g.add(i, (i % 8) * 2 * Math.PI / 8);
            Graph[] cycles = g.searchYCycles();
            // The two leading entries and the last complete turn are dropped.
            Assert.Equal(new[] { 8.0, 16, 24 }, cycles.Select(c => c.First().X));
            Assert.Equal(new[] { 15.0, 23, 31 }, cycles.Select(c => c.Last().X));
            Graph oneTurn = new Graph();
            oneTurn.add(0, 1);
            oneTurn.add(1, 6);
            // y only rises from 1 to 6 and never jumps back, so there is nothing to cut at.
            Assert.Empty(oneTurn.searchYCycles());
        }

        [Fact]
        public void DiscretisationAveragesIntervalsAndFillsGaps()
        {
            Graph g = new Graph();
            g.add(Math.PI, 4);
            g.add(0.1, 2);
            g.add(0, 0);
            var standard = new TimeDiscreteCyclicGraph(g, 8, TimeDiscreteCyclicGraph.DiscretizationMethod.Standard);
            // Both x = 0 and 0.1 fall into bin 0, which averages to (0+2)/2 = 1, and bin 4 at π
            // holds 4. The empty bins are filled linearly in steps of 0.75 on both sides of the
            // turn: 1.75, 2.5 and 3.25.
            Assert.Equal(new[] { 1, 1.75, 2.5, 3.25, 4, 3.25, 2.5, 1.75 }, standard.Select(t => t.Value).ToArray());
            var max = new TimeDiscreteCyclicGraph(g, 8, TimeDiscreteCyclicGraph.DiscretizationMethod.Max);
            // With Max, bin 0 keeps the larger of 0 and 2, and every other bin holds 4.
            Assert.Equal(new double[] { 2, 4, 4, 4, 4, 4, 4, 4 }, max.Select(t => t.Value).ToArray());

            // Angles on both sides of the 0/2PI seam average to the seam, not to PI.
            Graph angles = new Graph();
            angles.add(0, 6.2);
            angles.add(0.05, 0.1);
            // 6.2 is 2π − 0.0832, so the mean of −0.0832 and 0.1 is 0.0084. A plain mean of 6.2
            // and 0.1 would be 3.15.
            Assert.Equal(0.0084, new TimeDiscreteCyclicGraph(angles, 8, true)[0], 4);
        }

        [Fact]
        public void ResamplingDownAndUp()
        {
            var g = new TimeDiscreteCyclicGraph(new double[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            // 8 down to 4 averages neighbouring pairs: (1+2)/2 = 1.5 and so on.
            Assert.Equal(new[] { 1.5, 3.5, 5.5, 7.5 }, g.downUpSampleTo(4).Select(t => t.Value).ToArray());
            // Going up from 2 to 4 inserts midpoints cyclically: (1+3)/2 = 2 and, across the wrap,
            // (3+1)/2 = 2.
            Assert.Equal(new double[] { 1, 2, 3, 2 }, new TimeDiscreteCyclicGraph(new double[] { 1, 3 }).downUpSampleTo(4).Select(t => t.Value).ToArray());
            // 3 does not divide 8; Assert.Throws requires the exact type Exception.
            Assert.Throws<Exception>(() => g.downSample(3));
        }

        [Fact]
        public void SmoothingFromTheLegendMenu()
        {
            var editor = new GraphEditor();
            editor.addGraph(new TimeDiscreteCyclicGraph(new double[] { 0, 0, 3, 0, 0, 0 }), Color.Blue, "curve");
            var changed = new List<int>();
            editor.GraphPointChanged += (sender, graph, point) => changed.Add(point);
            menu(editor, 0, "Graphen Glätten (3)");
            // The window of three spreads the 3 at index 2 over indices 1 to 3 as 3/3 = 1 each.
            // The event then fires once for every point, in order.
            Assert.Equal(new double[] { 0, 1, 1, 1, 0, 0 }, editor.getGraph(0).Select(t => t.Value).ToArray());
            Assert.Equal(Enumerable.Range(0, 6), changed);
        }

        [Fact]
        public void FftAndHarmonicFilterFromTheLegendMenu()
        {
            var editor = new GraphEditor();
            editor.addGraph(curve(x => 1 + Math.Sin(x) + 0.5 * Math.Sin(2 * x), N), Color.Blue, "curve");
            menu(editor, 0, "FFT Betrag Hinzufügen");
            var abs = editor.getGraph(1);
            // The magnitudes come out scaled so the mean stays 1 and the unit sine shows as 0.5;
            // the 0.5 sine at bin 2 shows as 0.25. abs[N−2] mirrors bin 2.
            Assert.Equal(new[] { 1, 0.5, 0.25, 0 }, Enumerable.Range(0, 4).Select(i => Math.Round(abs[i], 9)));
            Assert.Equal(0.25, abs[N - 2], 9);
            // A 12-sample curve is rejected while the 16-sample one above is accepted.
            Assert.Throws<Exception>(() => curve(Math.Sin, 12).fftAbs());

            // Answered with 1, the filter works in place on graph 0 and removes the second
            // harmonic, leaving the mean and sin x.
            menu(editor, 0, "Oberwellen Filter", 1);
            assertCurve(x => 1 + Math.Sin(x), editor.getGraph(0));
        }

        [Fact]
        public void MegaFunktionsFilterClearsTheRightMirrorBin()
        {
            var editor = new GraphEditor();
            editor.addGraph(curve(x => Math.Sin(x) + 0.5 * Math.Sin(2 * x), N), Color.Blue, "curve");
            menu(editor, 0, "MegaFunktions Filter", 1);
            // This filter leaves graph 0 as it is and adds its result as graph 1.
            assertCurve(Math.Sin, editor.getGraph(1));
        }

        [Fact]
        public void HallAngleFromTwoElectricalTurns()
        {
            // atan2 of sin 2x and cos 2x wraps twice per turn; the extension unrolls the wraps so
            // the result equals the sample angle x.
            var angle = TimeDiscreteCyclicGraph.atan2AndHallExtension(curve(x => Math.Sin(2 * x), N), curve(x => Math.Cos(2 * x), N));
            assertCurve(x => x, angle);
        }

        [Fact]
        public void MaxAndMinCurvesAreLabelledAsSuch()
        {
            Graph g = new Graph();
            g.add(0, 1);
            g.add(0.01, 3);
            var editor = new GraphEditor();
            // Both points fall into the first of 8 bins, giving max 3, min 1 and average 2 as
            // three graphs. Their labels sit in a private field that is read by reflection.
            editor.paintSingleAnalogGraph(g, Color.Blue, "x", 8);
            var labels = (KeyValuePair<string, Color>[])typeof(GraphEditor).GetField("descriptions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
            Assert.Equal(new[] { "[Max]x", "[Min]x", "[Avg]x" }, labels.Select(l => l.Key));
            Assert.Equal(new double[] { 3, 1, 2 }, Enumerable.Range(0, 3).Select(i => editor.getGraph(i)[0]));
        }

        class ClickedEditor : GraphEditor
        {
            public void click(int graph, int point)
            {
                TimeDiscreteCyclicGraph g = this.getGraph(graph);
                // A point's x is its index times 2π over the sample count, mapped to pixels the
                // way the editor draws it.
                Point p = this.GraphPointToComponentPoint(new PointF((float)(point * 2 * Math.PI / g.SamplesPerRound), (float)g[point]));
                this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }

            /// <summary>Paints the editor and counts the red pixels: the selection box or an error text.</summary>
            public int redPixels()
            {
                using (Bitmap b = new Bitmap(this.Width, this.Height))
                {
                    using (Graphics gr = Graphics.FromImage(b))
                        this.OnPaint(new PaintEventArgs(gr, this.ClientRectangle));
                    // Only pixels exactly equal to Color.Red count, so anti-aliased edges are
                    // ignored.
                    return Enumerable.Range(0, b.Width * b.Height).Count(i => b.GetPixel(i % b.Width, i / b.Width).ToArgb() == Color.Red.ToArgb());
                }
            }
        }

        [Fact]
        public void SelectionDoesNotOutliveItsGraph()
        {
            var editor = new ClickedEditor { Size = new Size(400, 300) };
            editor.addGraph(new TimeDiscreteCyclicGraph(new double[8]), Color.Blue, "a");
            editor.addGraph(new TimeDiscreteCyclicGraph(Enumerable.Repeat(0.5, 16).ToArray()), Color.Green, "b");
            // Index 12 exists only in the 16-point graph b, so the selection must not carry over
            // to the 8-point graph a after the removal.
            editor.click(1, 12);
            Assert.NotEqual(0, editor.redPixels());
            editor.removeGraph(1);
            Assert.Equal(0, editor.redPixels());

            editor.click(0, 6);
            // Index 6 is out of range for the 4-point graph added after clear.
            editor.clear();
            editor.addGraph(new TimeDiscreteCyclicGraph(new double[4]), Color.Blue, "c");
            Assert.Equal(0, editor.redPixels());
        }

        [Fact]
        public void ExportWritesOneSampleALine()
        {
            string file = Path.Combine(Path.GetTempPath(), "dataComponentsExport.txt");
            GraphReader.export(new TimeDiscreteCyclicGraph(new[] { 0.5, -1 }), file);
            // Sample 1 sits at 1·2π/2 = π and is written with 17 significant digits. x and y are
            // separated by a semicolon and use a dot as the decimal separator.
            Assert.Equal(new[] { "0;0.5", "3.1415926535897931;-1" }, File.ReadAllLines(file));
        }

        [Fact]
        public void ControlContentSaverSavesOnCloseAndRestoresOnShow()
        {
            string name = "dataComponentsSaverTest.txt";
            // Removing any leftover file means the first show restores nothing.
            File.Delete(Path.Combine(Application.StartupPath, name));
            Form form = saverForm(name, out TextBox text, out NumericUpDown number, out CheckBox check);
            form.Show();
            Application.DoEvents();
            // A colon inside the value must survive, so a line is split at its first colon only.
            text.Text = "a:b";
            number.Value = 7;
            check.CheckState = CheckState.Indeterminate;
            form.Close();
            // Lines follow the order of SaveableControls, and the check box's state is saved by
            // name.
            Assert.Equal(new[] { "text:a:b", "number:7", "check:Indeterminate" }, File.ReadAllLines(Path.Combine(Application.StartupPath, name)));

            form = saverForm(name, out text, out number, out check);
            form.Show();
            Application.DoEvents();
            Assert.Equal("a:b", text.Text);
            Assert.Equal(7, number.Value);
            Assert.Equal(CheckState.Indeterminate, check.CheckState);
            form.Dispose();
            File.Delete(Path.Combine(Application.StartupPath, name));
        }

        [Fact]
        public void ControlContentSaverWithABadLineAndWithoutForm()
        {
            string name = "dataComponentsSaverBadLine.txt";
            string path = Path.Combine(Application.StartupPath, name);
            // "x" is no number, yet the text line before it is still restored.
            File.WriteAllLines(path, new[] { "text:a", "number:x" });
            Form form = saverForm(name, out TextBox text, out NumericUpDown number, out CheckBox check);
            form.Show();
            Application.DoEvents();
            Assert.Equal("a", text.Text);
            number.Value = 3;
            form.Close();
            // Close rewrites every line, and the check box, never loaded, is saved at its default
            // of Unchecked.
            Assert.Equal(new[] { "text:a", "number:3", "check:Unchecked" }, File.ReadAllLines(path));

            // A saver taken off its form no longer saves it.
            File.Delete(path);
            var saver = new ControlContentSaver { FileName = name };
            form = new Form();
            saver.ParentControl = form;
            saver.ParentControl = null;
            form.Show();
            form.Close();
            Assert.False(File.Exists(path));
        }

        static Form saverForm(string file, out TextBox text, out NumericUpDown number, out CheckBox check)
        {
            Form form = new Form();
            text = new TextBox { Name = "text" };
            number = new NumericUpDown { Name = "number" };
            check = new CheckBox { Name = "check", ThreeState = true };
            form.Controls.AddRange(new Control[] { text, number, check });
            // FileName is relative; the file ends up under Application.StartupPath, as the paths
            // in these tests show.
            var saver = new ControlContentSaver { FileName = file, SaveableControls = new Control[] { text, number, check } };
            saver.ParentControl = form;
            return form;
        }
    }
}
