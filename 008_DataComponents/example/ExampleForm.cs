using System;
using System.Drawing;
using System.Windows.Forms;
using DataComponents.Graph;
using VisualComponents;

namespace DataComponentsExample
{
    /// <summary>
    /// Builds a Graph from noisy samples of a sine with one harmonic, makes a TimeDiscreteCyclicGraph of it
    /// and shows it in a GraphEditor; a right click on the curve's legend entry opens the editor's menu.
    /// The fields are kept between runs by a ControlContentSaver.
    /// </summary>
    public class ExampleForm : Form
    {
        private NumericUpDown measurePoints = new NumericUpDown();
        private NumericUpDown harmonic = new NumericUpDown();
        private NumericUpDown harmonicAmplitude = new NumericUpDown();
        private NumericUpDown noise = new NumericUpDown();
        private NumericUpDown samplesPerRound = new NumericUpDown();
        private TextBox title = new TextBox();
        private CheckBox superScaling = new CheckBox();
        private GraphEditor editor = new GraphEditor();
        private ControlContentSaver saver = new ControlContentSaver();
        private Graph measured;

        public ExampleForm()
        {
            this.Text = "DataComponents Beispiel";
            this.ClientSize = new Size(1000, 600);

            Panel fields = new Panel();
            fields.Dock = DockStyle.Left;
            fields.Width = 200;
            int y = 10;
            addField(fields, "Messpunkte", measurePoints, 10, 100000, 0, 500, ref y);
            addField(fields, "Oberwelle", harmonic, 0, 100, 0, 3, ref y);
            addField(fields, "Amplitude Oberwelle", harmonicAmplitude, 0, 10, 2, 0.2m, ref y);
            addField(fields, "Rauschen", noise, 0, 10, 2, 0.05m, ref y);
            addField(fields, "Samples pro Umdrehung", samplesPerRound, 4, 4096, 0, 256, ref y);
            addField(fields, "Titel", title, 0, 0, 0, 0, ref y);
            title.Name = "title";
            title.Text = "Messung";
            superScaling.Name = "superScaling";
            superScaling.Text = "Super Scaling";
            superScaling.Location = new Point(10, y);
            superScaling.CheckedChanged += delegate { editor.SuperScaling = superScaling.Checked; editor.doAutoscale(); };
            fields.Controls.Add(superScaling);
            y += 30;
            y = addButton(fields, "Erzeugen", y, delegate { create(); });
            y = addButton(fields, "Min / Max / Mittel", y, delegate
            {
                editor.paintSingleAnalogGraph(measured, Color.Blue, title.Text, (int)samplesPerRound.Value);
                editor.doAutoscale();
            });
            y = addButton(fields, "An Debugger senden", y, delegate { measured.sendToDebugger(title.Text); });

            editor.Dock = DockStyle.Fill;
            this.Controls.Add(editor);
            this.Controls.Add(fields);

            saver.FileName = "DataComponentsExample.txt";
            saver.SaveableControls = new Control[] { measurePoints, harmonic, harmonicAmplitude, noise, samplesPerRound, title, superScaling };
            saver.ParentControl = this;
            // The saver restores the fields on Shown, so the first curve is made after that.
            this.Shown += delegate { create(); };
        }

        private void addField(Panel panel, string text, Control field, int min, int max, int decimals, decimal value, ref int y)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(10, y);
            label.AutoSize = true;
            panel.Controls.Add(label);
            field.Location = new Point(10, y + 18);
            field.Width = 180;
            field.Name = text.Replace(" ", "");
            NumericUpDown number = field as NumericUpDown;
            if (number != null)
            {
                number.Minimum = min;
                number.Maximum = max;
                number.DecimalPlaces = decimals;
                number.Increment = decimals == 0 ? 1 : 0.05m;
                number.Value = value;
            }
            panel.Controls.Add(field);
            y += 48;
        }

        private int addButton(Panel panel, string text, int y, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Location = new Point(10, y);
            button.Width = 180;
            button.Click += click;
            panel.Controls.Add(button);
            return y + 30;
        }

        /// <summary>
        /// Samples sin(x) + a·sin(h·x) plus noise at random angles, then discretises the samples.
        /// </summary>
        private void create()
        {
            Random random = new Random();
            measured = new Graph();
            for (int i = 0; i < (int)measurePoints.Value; i++)
            {
                double x = random.NextDouble() * 2 * Math.PI;
                measured.add(x, Math.Sin(x) + (double)harmonicAmplitude.Value * Math.Sin((double)harmonic.Value * x) + (double)noise.Value * (random.NextDouble() - 0.5));
            }
            editor.clear();
            editor.addGraph(new TimeDiscreteCyclicGraph(measured, (int)samplesPerRound.Value, false), Color.Blue, title.Text);
            editor.doAutoscale();
        }
    }
}
