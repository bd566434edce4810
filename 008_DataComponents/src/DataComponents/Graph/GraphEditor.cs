/*
 * A Windows Forms control that plots one or more cyclic sample graphs over an x range in radians,
 * with a value scale on the left, a rotated degree scale along the bottom and a colour legend at
 * the top right. Graphs, their point lists in datas and their legend entries in descriptions are
 * kept in parallel arrays that share one index, which is also the index passed to
 * GraphPointChanged and to the legend context menu. The view is held as offsets and scales, and
 * the conversion methods use these both to draw and to map mouse positions back to graph values.
 * Dragging a point bends a window of filterOnMove neighbouring samples, dragging empty space pans,
 * and double-clicking zooms around the view's centre. Releasing a drag raises GraphPointChanged
 * for each touched sample, and the legend menu rewrites a graph in place or adds derived graphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DataComponents.Graph
{
    public class GraphEditor : Control
    {
        #region member variables
        
        /// <summary>
        /// Backing delegate for GraphPointChanged. It is null while no handler is attached, so
        /// every raise checks it first.
        /// </summary>
        private GraphPointChangedHandler graphPointChanged;

        /// <summary>
        /// Selected point as (graph index, point index into datas). A key of -1 means nothing is
        /// selected, and painting and dragging test only the key.
        /// </summary>
        protected KeyValuePair<int, int> selectedPoint = new KeyValuePair<int, int>(-1, -1);

        /// <summary>
        /// Point grabbed by the last mouse down. A key of -1 means a drag pans the view instead of
        /// editing values.
        /// </summary>
        private KeyValuePair<int, int> mouseDownPoint = new KeyValuePair<int, int>(-1, -1);

        /// <summary>
        /// Number of samples moved together by a drag, centred on the grabbed one. With 7 the
        /// window covers the grabbed point and three on each side; with an even value such as 6 the
        /// offsets run from -3 to +2.
        /// </summary>
        private int filterOnMove = 7;
        /// <summary>
        /// Half-width in pixels of the square around the cursor that getPoint searches.
        /// </summary>
        private int clickTolerance = 5;

        /// <summary>
        /// Added to graph coordinates before scaling. The visible range starts at -xOffset and
        /// -yOffset.
        /// </summary>
        protected double xOffset;
        protected double yOffset;
        /// <summary>
        /// Fraction of the drawing area covered by one graph unit, which is the reciprocal of the
        /// visible range. For a width of 2π, xScale is 1/(2π).
        /// </summary>
        protected double yScale = 1;
        protected double xScale = 1;

        /// <summary>
        /// Requested number of grid intervals across the view. The drawn step is rounded to a power
        /// of the matching step base.
        /// </summary>
        private int stepsX = 10;
        private int stepsY = 10;
        /// <summary>
        /// Bases for grid step rounding. X steps are in degrees, so base 22.5 gives steps of 22.5,
        /// 506.25, 1 and so on.
        /// </summary>
        private double stepBaseX = 10;
        private double stepBaseY = 10;

        /// <summary>
        /// Horizontal reference lines keyed by their description text; they are drawn only in
        /// normal paint.
        /// </summary>
        private List<Level> levels = new List<Level>();

        /// <summary>
        /// Graphs shown, in legend order.
        /// </summary>
        private TimeDiscreteCyclicGraph[] graphs = new TimeDiscreteCyclicGraph[0];
        /// <summary>
        /// Point lists built from the graphs with ToList. Painting, hit testing and dragging read
        /// and write these lists, not the graphs.
        /// </summary>
        private List<Tuppel>[] datas = new List<Tuppel>[0];
        /// <summary>
        /// Legend text and line colour for each graph, at the same index.
        /// </summary>
        private KeyValuePair<string, Color>[] descriptions = new KeyValuePair<string, Color>[0];

        /// <summary>
        /// Menu opened on a right click that does not hit a legend row.
        /// </summary>
        private ContextMenuStrip contextMenuStrip;

        protected bool allowPointOperations = true;

        protected bool drawEdges = true;

        /// <summary>
        /// Mouse down state: the pixel position, the window's original values, and the view offsets
        /// saved for panning.
        /// </summary>
        private Point mouseDownLocation;
        /// <summary>
        /// Original X and Y values of the drag window. Each move applies the total displacement
        /// since mouse down to these, so moves don't accumulate.
        /// </summary>
        private double[] mouseDownX;
        private double[] mouseDownY;
        private double mouseDownOffsetX;
        private double mouseDownOffsetY;
        /// <summary>
        /// Arms panning only after a mouse down in this control. Mouse up clears it.
        /// </summary>
        private bool mouseDownSet = false;
        /// <summary>
        /// Set by any left-button move. Mouse up raises change events only if it is set, so a plain
        /// click on a point only toggles the selection.
        /// </summary>
        private bool moveOperationOccured = false;

        /// <summary>
        /// When set, painting divides each graph by its largest absolute value.
        /// </summary>
        private bool superScaling = false;
        #endregion

        #region constructor
        /// <summary>
        /// The step settings here override the field initializers. The starting view is 0..2π on x
        /// and 0..1 on y.
        /// </summary>
        public GraphEditor()
        {
            // Every mouse move repaints the whole control, so drawing goes to a buffer first.
            this.DoubleBuffered = true;

            this.stepsX = 10;
            this.stepsY = 5;
            this.stepBaseX = 22.5;
            this.stepBaseY = 10;

            // Through the Scaling setter this gives xOffset = 0, yOffset = 0, xScale = 1/(2π) and
            // yScale = 1.
            this.Scaling = new RectangleF(0, 0, 2 * (float)Math.PI, 1);
            selectedPoint = new KeyValuePair<int, int>(-1, -1);

            this.MouseDown += new MouseEventHandler(GraphEditor_MouseDown);
            this.MouseMove += new MouseEventHandler(GraphEditor_MouseMove);
            this.MouseUp += new MouseEventHandler(GraphEditor_MouseUp);
            this.MouseDoubleClick += new MouseEventHandler(GraphEditor_MouseDoubleClick);
            this.MouseClick += new MouseEventHandler(GraphEditor_MouseClick);
            this.Paint += new PaintEventHandler(GraphEditor_Paint);
            this.Resize += new EventHandler(GraphEditor_Resize);
        }

        /// <summary>
        /// All layout values derive from Width and Height, so a resize needs a full repaint.
        /// </summary>
        void GraphEditor_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Raises GraphPointChanged once for each sample index from 0 to SamplesPerRound-1 of the
        /// given graph. Menu actions use it after rewriting a whole graph.
        /// </summary>
        protected void fireGraphPointChangedForFullGraph(object sender, int graphNumber)
        {
            for (int i = 0; i < this.graphs[graphNumber].SamplesPerRound; i++)
                if (graphPointChanged != null)
                    graphPointChanged(sender, graphNumber, i);
        }

        #endregion

        #region public accessors

        /// <summary>
        /// Lock-free subscription. Combine or Remove builds a new delegate, and CompareExchange
        /// stores it only if the field still holds the value that was read. Otherwise the loop
        /// retries with the current value, so concurrent adds and removes are not lost.
        /// </summary>
        public event GraphPointChangedHandler GraphPointChanged
        {
            add
            {
                GraphPointChangedHandler handler = graphPointChanged;
                GraphPointChangedHandler initialHandler;
                do
                {
                    initialHandler = handler;
                    GraphPointChangedHandler newHandler = (GraphPointChangedHandler)Delegate.Combine(initialHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<GraphPointChangedHandler>(ref this.graphPointChanged, newHandler, initialHandler);
                }
                while (handler != initialHandler);
            }
            remove
            {
                GraphPointChangedHandler handler = graphPointChanged;
                GraphPointChangedHandler initialHandler;
                do
                {
                    initialHandler = handler;
                    GraphPointChangedHandler newHandler = (GraphPointChangedHandler)Delegate.Remove(initialHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<GraphPointChangedHandler>(ref this.graphPointChanged, newHandler, initialHandler);
                }
                while (handler != initialHandler);
            }
        }

        /// <summary>
        /// graphNumber indexes graphs and datas; pointNr is the sample index within that graph.
        /// </summary>
        public delegate void GraphPointChangedHandler(object sender, int graphNumber, int pointNr);

        /// <summary>
        /// No repaint is needed here. Mouse down sizes its snapshot arrays from this value, and
        /// move and up read it again.
        /// </summary>
        public int FilterOnMove
        {
            get { return this.filterOnMove; }
            set { this.filterOnMove = value; }
        }

        /// <summary>
        /// Takes effect on the next hit test.
        /// </summary>
        public int ClickTolerance
        {
            get { return this.clickTolerance; }
            set { this.clickTolerance = value; }
        }

        /// <summary>
        /// Setting any of the grid properties repaints at once.
        /// </summary>
        public int StepsX
        {
            get { return this.stepsX; }
            set { this.stepsX = value; this.Invalidate(); }
        }

        public int StepsY
        {
            get { return this.stepsY; }
            set { this.stepsY = value; this.Invalidate(); }
        }

        public double StepBaseX
        {
            get { return this.stepBaseX; }
            set { this.stepBaseX = value; this.Invalidate(); }
        }

        public double StepBaseY
        {
            get { return this.stepBaseY; }
            set { this.stepBaseY = value; this.Invalidate(); }
        }

        /// <summary>
        /// Presents the view as a rectangle in graph units: the left and top are the start of the
        /// visible range, and the width and height are its extent. The setter inverts the extent
        /// into the scale, so a zero width or height gives an infinite scale.
        /// </summary>
        public RectangleF Scaling
        {
            get
            {
                return new RectangleF((float)-this.xOffset, (float)-this.yOffset, (float)(1 / this.xScale), (float)(1 / this.yScale));
            }
            set
            {
                this.xOffset = -value.X;
                this.yOffset = -value.Y;
                this.xScale = 1f / (float)value.Width;
                this.yScale = 1f / (float)value.Height;

                this.Invalidate();
            }
        }

        /// <summary>
        /// In super scaling every graph is drawn divided by its own peak, so a fixed -1..1 value
        /// range fits all of them. Otherwise the value range spans the lowest minimum and highest
        /// maximum over all graphs, and the x range is reset to 0..2π. With no graphs, min stays
        /// double.MaxValue and max double.MinValue, so the height is not finite. If all values are
        /// equal, the height is zero.
        /// </summary>
        public void doAutoscale()
        {
            if (this.SuperScaling)
            {
                this.Scaling = new RectangleF(0, -1, 2 * (float)Math.PI, 2);
                return;
            }
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (TimeDiscreteCyclicGraph graph in this.graphs)
            {
                min = Math.Min(min, graph.min());
                max = Math.Max(max, graph.max());
            }

            this.Scaling = new RectangleF(0, (float)min, (float)(2 * Math.PI), (float)(max - min));
        }

        /// <summary>
        /// Turning operations off clears both the selection and the grabbed point. Later drags then
        /// fall into the panning branch of MouseMove.
        /// </summary>
        public bool AllowPointOperations
        {
            set
            {
                this.allowPointOperations = value;
                if (!value)
                {
                    this.selectedPoint = new KeyValuePair<int, int>(-1, -1);
                    this.mouseDownPoint = new KeyValuePair<int, int>(-1, -1);
                    this.Invalidate();
                }
            }
            get { return this.allowPointOperations; }
        }

        public bool DrawEdges
        {
            set { this.drawEdges = value; this.Invalidate(); }
            get { return this.drawEdges; }
        }
	
	/// <summary>
	/// Stores the menu in a private field; MouseClick shows it when the click misses the legend
	/// rows.
	/// </summary>
	public override ContextMenuStrip ContextMenuStrip {
		get {
			return this.contextMenuStrip;
		}
		set {
			this.contextMenuStrip = value;
		}
	}

        #endregion

        #region Mouse Manipulation
        /// <summary>
        /// Starts either a pan or a point edit. The pixel position is recorded in both cases so
        /// MouseMove can measure the drag from it.
        /// </summary>
        private void GraphEditor_MouseDown(object sender, MouseEventArgs e)
        {
            this.mouseDownLocation = e.Location;

            // Without point operations every press only arms panning from the current offsets.
            if (!this.allowPointOperations)
            {
                this.mouseDownOffsetX = this.xOffset;
                this.mouseDownOffsetY = this.yOffset;
                this.mouseDownSet = true;
                return;
            }

            // The search scans graphs in order, so where curves overlap the lower graph index
            // wins.
            KeyValuePair<int, int> mouseDown = this.getPoint(e.Location);

            this.mouseDownPoint = new KeyValuePair<int, int>(mouseDown.Key, mouseDown.Value);

            // A press on empty space deselects and arms panning.
            if (mouseDown.Key == -1)
            {
                this.mouseDownOffsetX = this.xOffset;
                this.mouseDownOffsetY = this.yOffset;
                this.selectedPoint = new KeyValuePair<int, int>(-1, -1);
                this.mouseDownSet = true;
                this.Invalidate();
                return;
            }

            // Pressing the selected point again deselects it. The press still grabs the point, so
            // a following drag edits it and reselects it.
            if (mouseDown.Key == this.selectedPoint.Key && mouseDown.Value == this.selectedPoint.Value)
                this.selectedPoint = new KeyValuePair<int, int>(-1, -1);
            else
                this.selectedPoint = new KeyValuePair<int, int>(mouseDown.Key, mouseDown.Value);

            // Saves the original values of the window around the grabbed point. Indices wrap
            // cyclically: with count 100, filterOnMove 7 and point 1, the window covers 98, 99, 0,
            // 1, 2, 3 and 4. Adding count keeps the index non-negative while filterOnMove/2 does
            // not exceed count.
            this.mouseDownX = new double[this.filterOnMove];
            this.mouseDownY = new double[this.filterOnMove];

            int count = this.datas[this.mouseDownPoint.Key].Count;

            for (int i = 0; i < this.filterOnMove; i++)
            {
                this.mouseDownX[i] = this.datas[this.mouseDownPoint.Key][(this.mouseDownPoint.Value + i - this.filterOnMove / 2 + count) % count].X;
                this.mouseDownY[i] = this.datas[this.mouseDownPoint.Key][(this.mouseDownPoint.Value + i - this.filterOnMove / 2 + count) % count].Y;
            }

            this.moveOperationOccured = false;
            this.Invalidate();
        }

        /// <summary>
        /// Sets the cursor, then with the left button held either pans or reshapes the grabbed
        /// window.
        /// </summary>
        private void GraphEditor_MouseMove(object sender, MouseEventArgs e)
        {
			Point p = e.Location;
			// Help cursor over the legend rows that open a graph menu: the right LegendWidth
			// pixels and 20 pixels per graph from the top.
			if (p.X > this.Width-LegendWidth && e.Location.Y < 20 * this.datas.Count())
			{
				this.Cursor = Cursors.Help;
			}
			else
			{
				this.Cursor=  Cursors.NoMove2D;
			}
            // Moves without the left button only update the cursor.
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
                return;

            this.moveOperationOccured = true;

            // No point grabbed: pan, but only if a press in this control armed it.
            if (this.mouseDownPoint.Key == -1)
            {
                if (!this.mouseDownSet)
                    return;
                // The pixel delta becomes a graph delta with Y negated, so content follows the
                // cursor. Dragging down by d pixels lowers yOffset by d/(yScale·DrawingHeight),
                // which moves every point down by d pixels.
                SizeF differenc = this.ComponentSizeToGraphSize(new Size(e.X - this.mouseDownLocation.X, e.Y - this.mouseDownLocation.Y));
                this.xOffset = this.mouseDownOffsetX + differenc.Width;
                this.yOffset = this.mouseDownOffsetY + differenc.Height;

                this.Invalidate();
                return;
            }

            // A drag keeps the grabbed point selected even if the press had toggled it off.
            this.selectedPoint = this.mouseDownPoint;
            SizeF dif = this.ComponentSizeToGraphSize(new Size(e.X - this.mouseDownLocation.X, e.Y - this.mouseDownLocation.Y));

            int count = this.datas[this.mouseDownPoint.Key].Count;

            for (int i = 0; i < this.filterOnMove; i++)
            {
                // Weight falls off linearly from the centre, 1 - 2·dis/filterOnMove. With 7 the
                // weights for dis 0 to 3 are 1, 5/7, 3/7 and 1/7, so the grabbed point follows the
                // cursor fully. Only Y changes; X stays put.
                int dis = Math.Abs(this.filterOnMove / 2 - i);

                int pos = (this.mouseDownPoint.Value + i - this.filterOnMove / 2 + count) % count;
                this.datas[this.mouseDownPoint.Key][pos].Y = this.mouseDownY[i] + dif.Height * (1.0 - dis * 2.0 / this.filterOnMove);
            }

            this.Invalidate();
        }

        /// <summary>
        /// Ends panning. After a real drag of a grabbed point it reports every sample of the
        /// window, using the same wrapped indices as MouseDown.
        /// </summary>
        private void GraphEditor_MouseUp(object sender, MouseEventArgs e)
        {
            this.mouseDownSet = false;
            if (this.mouseDownPoint.Key == -1)
                return;
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
                return;
            if (!this.moveOperationOccured)
                return;
            if (this.graphPointChanged != null)
            {
                int count = this.datas[this.mouseDownPoint.Key].Count;
                for (int i = 0; i < this.filterOnMove; i++)
                    this.graphPointChanged(this, this.mouseDownPoint.Key, (this.mouseDownPoint.Value + i - this.filterOnMove / 2 + count) % count);
            }
        }

        /// <summary>
        /// Zooms in by 2 with the left button and out by 2 with the right. The centre of the
        /// visible range is kept. Holding Shift keeps the x scale and holding Control keeps the y
        /// scale.
        /// </summary>
        private void GraphEditor_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            double factor = 1;

            PointF componentPoint = this.ComponentPointToGraphPoint(e.Location);
            componentPoint.X -= (float)this.xOffset;
            componentPoint.Y -= (float)this.yOffset;

            // Centre of the visible range, -offset + 0.5/scale. In the default view x gives π.
            double arithmetic_xOffset2 = (0.5 / this.xScale) - this.xOffset;
            double arithmetic_yOffset2 = (0.5 / this.yScale) - this.yOffset;

            if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
                factor = 0.5;
            else factor = 2;

            // After scaling, the offset is solved so the centre stays. From the default view a
            // left double-click gives xScale = 1/π and xOffset = π/2 - π = -π/2, which shows
            // π/2..3π/2.
            if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
            {
                this.xScale *= factor;
                this.xOffset = 0.5 / this.xScale - arithmetic_xOffset2;
            }
            if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                this.yScale *= factor;
                this.yOffset = 0.5 / this.yScale - arithmetic_yOffset2;
            }
            this.Invalidate();
        }
        #endregion

        #region interface

        /// <summary>
        /// Only switches the paint mode and repaints on change. The fitting -1..1 range comes from
        /// doAutoscale.
        /// </summary>
        public bool SuperScaling
        {
            get
            {
                return this.superScaling;
            }
            set
            {
                if (this.superScaling != value)
                    this.Invalidate();

                this.superScaling = value;
            }
        }

        /// <summary>
        /// Adds a reference line, or updates the colour and value of the one with the same
        /// description. Nothing is repainted here.
        /// </summary>
        public void SetLevel(double value, Color color, string description)
        {
            foreach (Level level in this.levels)
            {
                if (level.text == description)
                {
                    level.value = value;
                    level.color = color;
                    return;
                }
            }
            Level l = new Level();
            l.text = description;
            l.value = value;
            l.color = color;
            this.levels.Add(l);

        }

        /// <summary>
        /// Drops all reference lines without repainting.
        /// </summary>
        public void ClearLevels()
        {
            this.levels = new List<Level>();
        }

        /// <summary>
        /// Appends the graph and its legend entry to copies of the arrays. It then rebuilds every
        /// point list from its graph, so all of datas is refreshed, not only the new entry. The
        /// selection keeps its index, which still refers to the same graph.
        /// </summary>
        public void addGraph(TimeDiscreteCyclicGraph graph, Color color, string description)
        {
            KeyValuePair<string, Color>[] newDescriptions = new KeyValuePair<string, Color>[this.descriptions.Length + 1];
            TimeDiscreteCyclicGraph[] newGraphs = new TimeDiscreteCyclicGraph[this.graphs.Length + 1];
            this.graphs.CopyTo(newGraphs, 0);
            this.descriptions.CopyTo(newDescriptions, 0);

            newGraphs[newGraphs.Length - 1] = graph;
            newDescriptions[newDescriptions.Length - 1] = new KeyValuePair<string, Color>(description, color);


            this.graphs = newGraphs;
            this.descriptions = newDescriptions;

            this.datas = new List<Tuppel>[this.graphs.Length];
            for (int i = 0; i < this.graphs.Length; i++)
                this.datas[i] = this.graphs[i].ToList();

            this.Invalidate();
        }

        /// <summary>
        /// Removes by shifting the later entries down one place. Index must lie within the current
        /// graphs; on an empty editor the new array length is -1 and creation throws.
        /// </summary>
        public void removeGraph(int index)
        {
            KeyValuePair<string, Color>[] newDescriptions = new KeyValuePair<string, Color>[this.descriptions.Length - 1];
            TimeDiscreteCyclicGraph[] newGraphs = new TimeDiscreteCyclicGraph[this.graphs.Length - 1];


            for (int i = 0; i < index; i++)
            {
                newGraphs[i] = this.graphs[i];
                newDescriptions[i] = this.descriptions[i];
            }

            for (int i = index; i < this.graphs.Length - 1; i++)
            {
                newGraphs[i] = this.graphs[i + 1];
                newDescriptions[i] = this.descriptions[i + 1];
            }

            this.graphs = newGraphs;
            this.descriptions = newDescriptions;
            this.datas = new List<Tuppel>[this.graphs.Length];
            for (int i = 0; i < this.graphs.Length; i++)
                this.datas[i] = this.graphs[i].ToList();
            // The selection indexes graphs by position, which no longer holds.
            this.selectedPoint = new KeyValuePair<int, int>(-1, -1);

            this.Invalidate();
        }

        /// <summary>
        /// Returns the stored graph; edits in datas are not copied into it here.
        /// </summary>
        public TimeDiscreteCyclicGraph getGraph(int index)
        {
            return this.graphs[index];
        }

        /// <summary>
        /// Removes all graphs and the selection. Reference lines are kept.
        /// </summary>
        public void clear()
        {
            this.graphs = new TimeDiscreteCyclicGraph[0];
            this.datas = new List<Tuppel>[0];
            this.descriptions = new KeyValuePair<string, Color>[0];
            this.selectedPoint = new KeyValuePair<int, int>(-1, -1);
            this.Invalidate();
        }

        /// <summary>
        /// Replaces all graphs with three views of one graph, at indices 0 (Max), 1 (Min) and 2
        /// (Avg), each sampled with the given step count.
        /// </summary>
        public void paintSingleAnalogGraph(Graph graph, Color color, string description, int steps)
        {
            this.clear();
            // The Max curve is drawn 20 units lighter and the Min curve 20 units darker. The
            // colour channels are clamped to the range 0 to 255.
            this.addGraph(new TimeDiscreteCyclicGraph(graph, steps, TimeDiscreteCyclicGraph.DiscretizationMethod.Max), Color.FromArgb(Math.Min(255, color.R + 20), Math.Min(255, color.G + 20), Math.Min(255, color.B + 20)), "[Max]" + description);
            this.addGraph(new TimeDiscreteCyclicGraph(graph, steps, TimeDiscreteCyclicGraph.DiscretizationMethod.Min), Color.FromArgb(Math.Max(0, color.R - 20), Math.Max(0, color.G - 20), Math.Max(0, color.B - 20)), "[Min]" + description);

            this.addGraph(new TimeDiscreteCyclicGraph(graph, steps, TimeDiscreteCyclicGraph.DiscretizationMethod.Standard), color, "[Avg]" + description);
        }

        #endregion

        #region Paint
        /// <summary>
        /// Both paint paths share axes and legend; they differ in how graph values are scaled.
        /// </summary>
        private void GraphEditor_Paint(object sender, PaintEventArgs e)
        {
            if (this.superScaling)
            {
                this.superScalingPaint(sender, e);
                return;
            }
            this.normalPaint(sender, e);
        }

        /// <summary>
        /// Drawing order matters. Grid lines come first, then white bands cover the margins where
        /// labels go, and then the curves, selection, levels and legend are drawn on top. Any
        /// exception is painted as red text instead of being thrown.
        /// </summary>
        private void normalPaint(object sender, PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.White, 0, 0, this.Width, this.Height);

            // In the designer only a marker is drawn.
            if (this.DesignMode)
            {
                e.Graphics.DrawString("DESIGN MODE", this.Font, Brushes.Red, 0, 0);
                return;
            }

            try
            {

                //###########################################
                //Vertikale Achse (X-Achse Wert) (unten)
                //###########################################
                double xStepLength = 1 / this.xScale / this.stepsX / Math.PI * 180;
                // X step in degrees, rounded to a power of stepBaseX. With the default width of
                // 360° and 10 steps, the raw step is 36; log base 22.5 of 36 is about 1.15, which
                // rounds to 1, so lines fall every 22.5° and the loop draws 17 of them.
                double xActualStepLength = Math.Pow(this.stepBaseX, Math.Round(Math.Log(xStepLength, this.stepBaseX)));
                double xBegin = -this.xOffset / Math.PI * 180;
                // Aligns the first line to a multiple of the step. The C# remainder keeps the sign
                // of xBegin, so a negative start is moved toward zero.
                double xStep = xBegin % xActualStepLength;
                xBegin -= xStep;
                for (uint i = 0; i <= 1 / this.xScale / Math.PI * 180 / xActualStepLength; i++)
                {
                    double xActualValue = (xBegin + i * xActualStepLength) / xActualStepLength * xActualStepLength;

                    int displayPosition = this.GraphPointToComponentPoint(new PointF((float)(xActualValue / 180 * Math.PI), 0)).X;
                    // The zero line is drawn black; all others are light grey.
                    if (xActualValue == 0)
                    {
                        e.Graphics.DrawLine(new Pen(Color.Black), displayPosition, 0, displayPosition, this.DrawingHeight);
                    }
                    else
                        e.Graphics.DrawLine(new Pen(Color.LightGray), displayPosition, 0, displayPosition, this.DrawingHeight);
                }

                //###########################################
                //Horizontale Achse (Y-Achse Wert) (links)
                //###########################################
                double yStepLength = 1 / this.yScale / this.stepsY;
                // Y step by the same rule. With height 1 and 5 steps, the raw step 0.2 has log10
                // of about -0.7, which rounds to -1, giving lines every 0.1 from 0 to 1.
                double yActualStepLength = Math.Pow(this.stepBaseY, Math.Round(Math.Log(yStepLength, this.stepBaseY)));
                double yBegin = -this.yOffset;
                double yStep = yBegin % yActualStepLength;
                yBegin -= yStep;

                for (uint i = 0; i <= 1 / this.yScale / yActualStepLength; i++)
                {
                    double yActualValue = (yBegin + i * yActualStepLength) / yActualStepLength * yActualStepLength;

                    int displayPosition = this.GraphPointToComponentPoint(new PointF(0, (float)yActualValue)).Y;
                    if (yActualValue == 0)
                        e.Graphics.DrawLine(new Pen(Color.Black), LeftBorder, displayPosition, this.Width, displayPosition);
                    else
                        e.Graphics.DrawLine(new Pen(Color.LightGray), LeftBorder, displayPosition, this.Width, displayPosition);
                }

                // Covers the left margin so the labels don't sit on grid lines reaching into it.
                e.Graphics.FillRectangle(Brushes.White, 0, 0, LeftBorder, this.DrawingHeight);

                for (uint i = 0; i <= 1 / this.yScale / yActualStepLength; i++)
                {
                    double yActualValue = (yBegin + i * yActualStepLength) / yActualStepLength * yActualStepLength;

                    int displayPosition = this.GraphPointToComponentPoint(new PointF(0, (float)yActualValue)).Y;
                    // Labels are placed 5 pixels above each line so the text is roughly centred on
                    // it.
                    e.Graphics.DrawString(PrefixUnitFormatter.format(yActualValue, "", 4), this.Font, Brushes.Black, 0, displayPosition - 5);
                }


                //###########################################
                //Vertikale Achse (X-Achse Wert) (unten)
                //###########################################

                xStepLength = 1 / this.xScale / this.stepsX / Math.PI * 180;
                xActualStepLength = Math.Pow(this.stepBaseX, Math.Round(Math.Log(xStepLength, this.stepBaseX)));
                xBegin = -this.xOffset / Math.PI * 180;
                xStep = xBegin % xActualStepLength;
                xBegin -= xStep;

                // Clears the bottom band for the x labels.
                e.Graphics.FillRectangle(Brushes.White, 0, this.DrawingHeight, this.DrawingWidth, this.BottomBorder);

                // After a -90° rotation, a drawing point (x, y) lands at device (y, -x). Drawing
                // at (-Height, pos - 5) therefore starts the text at the bottom edge at column pos
                // - 5, reading upward.
                e.Graphics.RotateTransform(-90);

                for (uint i = 0; i <= 1 / this.xScale / Math.PI * 180 / xActualStepLength; i++)
                {
                    double xActualValue = (xBegin + i * xActualStepLength) / xActualStepLength * xActualStepLength;

                    int displayPosition = this.GraphPointToComponentPoint(new PointF((float)(xActualValue / 180 * Math.PI), 0)).X;
                    e.Graphics.DrawString(PrefixUnitFormatter.format(xActualValue, "", 4), this.Font, Brushes.Black, -Height, displayPosition - 5);

                }

                // Undoes the rotation before the curves are drawn.
                e.Graphics.RotateTransform(90);

                //Draw the graph

                double start = this.Scaling.Left / (2 * Math.PI);
                // Visible x range as fractions of a full cycle. These map to sample indices as if
                // point j lay near X = 2π·j/count.
                double end = this.Scaling.Right / (2 * Math.PI);


                for (int i = 0; i < this.datas.Length; i++)
                {
                    // Index window widened by one before and two after, then clamped. With 360
                    // samples and a view of 0..π it runs from 0 to 182.
                    int dataStart = (int)(start * this.datas[i].Count - 1);
                    int dataEnd = (int)(end * this.datas[i].Count + 2);

                    if (dataStart < 0) dataStart = 0;
                    if (dataEnd > this.datas[i].Count) dataEnd = this.datas[i].Count;

                    // Edge markers are 3×3 circles centred on each sample.
                    if (this.drawEdges)
                        for (int j = dataStart; j < dataEnd; j++)
                        {
                            Point p = this.GraphPointToComponentPoint(new PointF((float)this.datas[i][j].X, (float)this.datas[i][j].Y));
                            e.Graphics.DrawEllipse(new Pen(descriptions[i].Value), p.X - 1, p.Y - 1, 3, 3);
                        }
                    // Consecutive samples are joined; the last sample is not joined back to the
                    // first.
                    for (int j = dataStart + 1; j < dataEnd; j++)
                    {
                        Point p1 = this.GraphPointToComponentPoint(new PointF((float)this.datas[i][j - 1].X, (float)this.datas[i][j - 1].Y));
                        Point p2 = this.GraphPointToComponentPoint(new PointF((float)this.datas[i][j].X, (float)this.datas[i][j].Y));
                        e.Graphics.DrawLine(new Pen(descriptions[i].Value), p1, p2);

                    }


                }

                // Selection shows a red 10×10 square, a black dot and a light blue crosshair
                // through the point.
                if (this.selectedPoint.Key != -1)
                {
                    Point center = this.GraphPointToComponentPoint(new PointF((float)this.datas[this.selectedPoint.Key][this.selectedPoint.Value].X, (float)this.datas[this.selectedPoint.Key][this.selectedPoint.Value].Y));
                    e.Graphics.DrawRectangle(new Pen(Color.Red), center.X - 5, center.Y - 5, 10, 10);
                    e.Graphics.DrawEllipse(Pens.Black, center.X - 1, center.Y - 1, 3, 3);

                    e.Graphics.DrawLine(Pens.LightBlue, center.X, 0, center.X, this.DrawingHeight);
                    e.Graphics.DrawLine(Pens.LightBlue, this.LeftBorder, center.Y, this.Width, center.Y);
                }

                RectangleF currentScaling = this.Scaling;

                // Levels outside the visible value range, from Top (= -yOffset) to Bottom, are
                // skipped. The x passed to the conversion does not matter because only Y is used.
                foreach (Level level in this.levels)
                {
                    if (level.value < currentScaling.Top)
                        continue;
                    if (level.value > currentScaling.Bottom)
                        continue;
                    Point p = this.GraphPointToComponentPoint(new PointF(1, (float)level.value));
                    e.Graphics.DrawLine(new Pen(level.color), this.LeftBorder, p.Y, this.LeftBorder + this.DrawingWidth, p.Y);

                }

                // Legend background is 20 pixels per row, for graphs and then levels, so it covers
                // both lists.
                int z = this.datas.Length + this.levels.Count;

                e.Graphics.FillRectangle(Brushes.White, this.Width - this.LegendWidth, 0, this.LegendWidth, z * 20);

                for (int i = 0; i < this.descriptions.Length; i++)
                    e.Graphics.DrawString(this.descriptions[i].Key, this.Font, new SolidBrush(this.descriptions[i].Value), this.Width - this.LegendWidth, 20 * i);
                // Level rows follow the graph rows. MouseClick only maps the graph rows to a menu.
                for (int i = 0; i < this.levels.Count; i++)
                    e.Graphics.DrawString(this.levels[i].text, this.Font, new SolidBrush(this.levels[i].color), this.Width - this.LegendWidth, 20 * (i + this.descriptions.Length));
            }
            catch (Exception ex)
            {
                // Shows the exception text in the control rather than letting the paint event
                // fail.
                e.Graphics.DrawString(ex.Message + "\r\n" + ex.StackTrace, this.Font, Brushes.Red, 0, 0);
            }
        }
        /// <summary>
        /// Same axes as normalPaint, but each graph is divided by its peak so all fit the -1..1
        /// range that doAutoscale sets. Selection and levels are not drawn in this mode.
        /// </summary>
        private void superScalingPaint(object sender, PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.White, 0, 0, this.Width, this.Height);

            if (this.DesignMode)
            {
                e.Graphics.DrawString("DESIGN MODE", this.Font, Brushes.Red, 0, 0);
                return;
            }


            try
            {

                //###########################################
                //Vertikale Achse (X-Achse Wert) (unten)
                //###########################################
                double xStepLength = 1 / this.xScale / this.stepsX / Math.PI * 180;
                double xActualStepLength = Math.Pow(this.stepBaseX, Math.Round(Math.Log(xStepLength, this.stepBaseX)));
                double xBegin = -this.xOffset / Math.PI * 180;
                double xStep = xBegin % xActualStepLength;
                xBegin -= xStep;
                for (uint i = 0; i <= 1 / this.xScale / Math.PI * 180 / xActualStepLength; i++)
                {
                    double xActualValue = (xBegin + i * xActualStepLength) / xActualStepLength * xActualStepLength;

                    int displayPosition = this.GraphPointToComponentPoint(new PointF((float)(xActualValue / 180 * Math.PI), 0)).X;
                    if (xActualValue == 0)
                    {
                        e.Graphics.DrawLine(new Pen(Color.Black), displayPosition, 0, displayPosition, this.DrawingHeight);
                    }
                    else
                        e.Graphics.DrawLine(new Pen(Color.LightGray), displayPosition, 0, displayPosition, this.DrawingHeight);
                }

                //###########################################
                //Horizontale Achse (Y-Achse Wert) (links)
                //###########################################

                double yStepLength = 1 / this.yScale / this.stepsY;
                double yActualStepLength = Math.Pow(this.stepBaseY, Math.Round(Math.Log(yStepLength, this.stepBaseY)));
                double yBegin = -this.yOffset;
                double yStep = yBegin % yActualStepLength;
                yBegin -= yStep;

                for (uint i = 0; i <= 1 / this.yScale / yActualStepLength; i++)
                {
                    double yActualValue = (yBegin + i * yActualStepLength) / yActualStepLength * yActualStepLength;

                    int displayPosition = this.GraphPointToComponentPoint(new PointF(0, (float)yActualValue)).Y;
                    if (yActualValue == 0)
                        e.Graphics.DrawLine(new Pen(Color.Black), LeftBorder, displayPosition, this.Width, displayPosition);
                    else
                        e.Graphics.DrawLine(new Pen(Color.LightGray), LeftBorder, displayPosition, this.Width, displayPosition);
                }

                e.Graphics.FillRectangle(Brushes.White, 0, 0, LeftBorder, this.DrawingHeight);

                for (uint i = 0; i <= 1 / this.yScale / yActualStepLength; i++)
                {
                    double yActualValue = (yBegin + i * yActualStepLength) / yActualStepLength * yActualStepLength;

                    int displayPosition = this.GraphPointToComponentPoint(new PointF(0, (float)yActualValue)).Y;
                    e.Graphics.DrawString(PrefixUnitFormatter.format(yActualValue, "", 4), this.Font, Brushes.Black, 0, displayPosition - 5);
                }

                //###########################################
                //Vertikale Achse (X-Achse Wert) (unten)
                //###########################################

                xStepLength = 1 / this.xScale / this.stepsX / Math.PI * 180;
                xActualStepLength = Math.Pow(this.stepBaseX, Math.Round(Math.Log(xStepLength, this.stepBaseX)));
                xBegin = -this.xOffset / Math.PI * 180;
                xStep = xBegin % xActualStepLength;
                xBegin -= xStep;

                e.Graphics.FillRectangle(Brushes.White, 0, this.DrawingHeight, this.DrawingWidth, this.BottomBorder);

                e.Graphics.RotateTransform(-90);

                for (uint i = 0; i <= 1 / this.xScale / Math.PI * 180 / xActualStepLength; i++)
                {
                    double xActualValue = (xBegin + i * xActualStepLength) / xActualStepLength * xActualStepLength;

                    int displayPosition = this.GraphPointToComponentPoint(new PointF((float)(xActualValue / 180 * Math.PI), 0)).X;
                    e.Graphics.DrawString(PrefixUnitFormatter.format(xActualValue, "", 4), this.Font, Brushes.Black, -Height, displayPosition - 5);
                }

                e.Graphics.RotateTransform(90);

                //Draw the graph

                double start = this.Scaling.Left / (2 * Math.PI);
                double end = this.Scaling.Right / (2 * Math.PI);

                for (int i = 0; i < this.datas.Length; i++)
                {
                    int dataStart = (int)(start * this.datas[i].Count - 1);
                    int dataEnd = (int)(end * this.datas[i].Count + 2);

                    if (dataStart < 0) dataStart = 0;
                    if (dataEnd > this.datas[i].Count) dataEnd = this.datas[i].Count;

                    // Peak magnitude, the larger of the maximum and the negated minimum. A graph
                    // between -4 and 2 is divided by 4, so it spans -1..0.5.
                    double max = Math.Max(this.graphs[i].max(), -this.graphs[i].min());

                    if (this.drawEdges)
                        for (int j = dataStart; j < dataEnd; j++)
                        {
                            Point p = this.GraphPointToComponentPoint(new PointF((float)this.datas[i][j].X, (float)(this.datas[i][j].Y / max)));
                            e.Graphics.DrawEllipse(new Pen(descriptions[i].Value), p.X - 1, p.Y - 1, 3, 3);
                        }
                    for (int j = dataStart + 1; j < dataEnd; j++)
                    {
                        Point p1 = this.GraphPointToComponentPoint(new PointF((float)this.datas[i][j - 1].X, (float)(this.datas[i][j - 1].Y / max)));
                        Point p2 = this.GraphPointToComponentPoint(new PointF((float)this.datas[i][j].X, (float)(this.datas[i][j].Y / max)));
                        e.Graphics.DrawLine(new Pen(descriptions[i].Value), p1, p2);
                    }
                }

                // Legend covers only graph rows here, since no level rows are drawn.
                e.Graphics.FillRectangle(Brushes.White, this.Width - this.LegendWidth, 0, this.LegendWidth, this.datas.Length * 20);

                for (int i = 0; i < this.descriptions.Length; i++)
                    e.Graphics.DrawString(this.descriptions[i].Key, this.Font, new SolidBrush(this.descriptions[i].Value), this.Width - this.LegendWidth, 20 * i);
            }
            catch (Exception ex)
            {
                e.Graphics.DrawString(ex.Message + "\r\n" + ex.StackTrace, this.Font, Brushes.Red, 0, 0);
            }
        }
        #endregion

        #region Coordinate Conversion

        /// <summary>
        /// Fixed layout in pixels. The plot spans from LeftBorder to the right edge and from the
        /// top to DrawingHeight. The legend is painted over the plot's top right corner.
        /// </summary>
        private int LeftBorder
        {
            get { return 70; }
        }
        private int BottomBorder
        {
            get { return 50; }
        }
        private int DrawingHeight
        {
            get { return this.Height - this.BottomBorder; }
        }
        private int DrawingWidth
        {
            get { return this.Width - this.LeftBorder; }
        }

        private int LegendWidth
        {
            get { return 150; }
        }

        /// <summary>
        /// Scales a size in graph units to pixels, ignoring offsets. Height is negated because
        /// screen Y grows downward.
        /// </summary>
        public Size GraphSizeToComponentSize(SizeF p)
        {
            return new Size((int)(p.Width * this.xScale * this.DrawingWidth), -(int)(p.Height * this.yScale * this.DrawingHeight));
        }

        /// <summary>
        /// Inverse of GraphSizeToComponentSize; used for drag deltas and click tolerance.
        /// </summary>
        public SizeF ComponentSizeToGraphSize(Size p)
        {
            return
                new SizeF((float)(p.Width / this.xScale / this.DrawingWidth), -(float)(p.Height / this.yScale / this.DrawingHeight));
        }

        /// <summary>
        /// X = (x + xOffset)·xScale·DrawingWidth + LeftBorder, Y = (1 - (y +
        /// yOffset)·yScale)·DrawingHeight. In the default view with a 790×450 control, (π, 0.5)
        /// maps to (430, 200).
        /// </summary>
        public Point GraphPointToComponentPoint(PointF p)
        {
            return
                new Point((int)((p.X + this.xOffset) * this.xScale * this.DrawingWidth) + this.LeftBorder,
                (int)((1 - (p.Y + this.yOffset) * this.yScale) * this.DrawingHeight));
        }

        /// <summary>
        /// Inverse of GraphPointToComponentPoint: pixel (430, 200) in that example returns (π,
        /// 0.5).
        /// </summary>
        public PointF ComponentPointToGraphPoint(Point p)
        {
            return
                new PointF(
                    (float)((p.X - this.LeftBorder) / this.xScale / this.DrawingWidth - this.xOffset),
                    (float)((1 - (double)p.Y / (double)this.DrawingHeight) / this.yScale - this.yOffset));
        }

        /// <summary>
        /// Returns the first sample, by graph then index, inside the tolerance square around the
        /// pixel, or (-1, -1) when none is found.
        /// </summary>
        public KeyValuePair<int, int> getPoint(Point componentPoint)
        {
            PointF p = this.ComponentPointToGraphPoint(componentPoint);
            // The negative height cancels the negation in the conversion, giving a positive
            // tolerance. At 5 pixels with a 720×400 plot area showing 2π by 1, this is about 0.044
            // in x and 0.0125 in y.
            SizeF tol = this.ComponentSizeToGraphSize(new Size(this.clickTolerance, -this.clickTolerance));
            for (int i = 0; i < this.datas.Length; i++)
                for (int j = 0; j < this.datas[i].Count; j++)
                    if (Math.Abs(this.datas[i][j].X - p.X) <= tol.Width)
                        if (Math.Abs(this.datas[i][j].Y - p.Y) <= tol.Height)
                            return new KeyValuePair<int, int>(i, j);
            return new KeyValuePair<int, int>(-1, -1);
        }

        /// <summary>
        /// A right click on a legend graph row opens that graph's menu. Any other right click opens
        /// the assigned menu, if one is set.
        /// </summary>
        private void GraphEditor_MouseClick(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
            {
				Point p = e.Location;
                if (p.X > this.Width - LegendWidth)
				{
					Point p2 = e.Location;
                    // Rows are 20 pixels high from the top, so y = 45 selects graph 2. Level rows
                    // below the graph rows fall through to the general menu.
                    if (p2.Y < 20 * this.datas.Count())
					{
						int graphIndex = e.Location.Y / 20;
						KontextMenu km =
							new KontextMenu(this.graphs[e.Location.Y / 20], this.descriptions[e.Location.Y / 20].Key, this.descriptions[e.Location.Y / 20].Value, this, graphIndex, this.allowPointOperations);

						km.Show(this, e.Location);
						return;
					}
				}

                if (this.contextMenuStrip != null)
				{
                    this.contextMenuStrip.Show(this, e.Location);
				}
            }
        }

        #endregion

        #region aggregation

        /// <summary>
        /// A reference line: value is drawn as Y, color is its pen and legend colour, and text
        /// names it and is the key SetLevel matches on.
        /// </summary>
        private class Level
        {
            public double value;
            public Color color;
            public string text;
        }

        /// <summary>
        /// Per-graph menu built from the legend. Actions act on the stored graph object and report
        /// back through the editor passed in.
        /// </summary>
        private class KontextMenu : ContextMenuStrip
        {
            private TimeDiscreteCyclicGraph graph;
            private GraphEditor caller;
            private string desc;
            private int number;

            /// <summary>
            /// Item order: a disabled title, the editing actions when allowed, disabled statistics,
            /// then save, which is always present.
            /// </summary>
            public KontextMenu(TimeDiscreteCyclicGraph graph, string desc, Color color, GraphEditor caller, int number, bool allowOperations)
                : base()
            {
                this.graph = graph;
                this.caller = caller;

                this.desc = desc;
                this.number = number;

                ToolStripMenuItem item = new ToolStripMenuItem(desc);
                item.Enabled = false;
                this.Items.Add(item);
                this.Items.Add(new ToolStripSeparator());

                if (allowOperations)
                {

                    item = new ToolStripMenuItem("Graphen Nullsetzen");
                    item.Click += new EventHandler(item_Click);

                    this.Items.Add(item);

                    item = new ToolStripMenuItem("Graphen Glätten (3)");
                    item.Click += new EventHandler(glatten3);
                    this.Items.Add(item);


                    item = new ToolStripMenuItem("Graphen Glätten (7)");
                    item.Click += new EventHandler(glatten7);
                    this.Items.Add(item);


                    item = new ToolStripMenuItem("Graphen Glätten (31)");
                    item.Click += new EventHandler(glatten31);
                    this.Items.Add(item);


                    item = new ToolStripMenuItem("Graphen Ableiten");
                    item.Click += new EventHandler(diff);
                    this.Items.Add(item);


                    item = new ToolStripMenuItem("FFT Betrag Hinzufügen");
                    item.Click += new EventHandler(fftAbs);
                    this.Items.Add(item);

                    item = new ToolStripMenuItem("FFT Winkel Hinzufügen");
                    item.Click += new EventHandler(fftAngle);
                    this.Items.Add(item);

                    item = new ToolStripMenuItem("Oberwellen Filter");
                    item.Click += new EventHandler(oberwellen);
                    this.Items.Add(item);

                    item = new ToolStripMenuItem("MegaFunktions Filter");
                    item.Click += new EventHandler(megaFunktion);
                    this.Items.Add(item);

                    item = new ToolStripMenuItem("Graphen Kopieren");
                    item.Click += new EventHandler(copy);
                    this.Items.Add(item);

                    this.Items.Add(new ToolStripSeparator());

                }
                // The statistics are computed once, when the menu is built.
                item = new ToolStripMenuItem("Maximum :" + graph.max());
                item.Enabled = false;
                this.Items.Add(item);

                item = new ToolStripMenuItem("Minimum :" + graph.min());
                item.Enabled = false;
                this.Items.Add(item);

                item = new ToolStripMenuItem("Average :" + graph.average());
                item.Enabled = false;
                this.Items.Add(item);

                this.Items.Add(new ToolStripSeparator());

                item = new ToolStripMenuItem("Graphen Speichern");
                item.Click += new EventHandler(save);
                this.Items.Add(item);
            }

            /// <summary>
            /// Sets every sample value of the graph to zero, reports all of its indices, then
            /// repaints.
            /// </summary>
            void item_Click(object sender, EventArgs e)
            {
                foreach (Tuppel tupple in this.graph)
                    tupple.Value = 0;

                this.caller.fireGraphPointChangedForFullGraph(sender, this.number);

                this.caller.Invalidate();
            }

            /// <summary>
            /// Replaces the graph's samples in place with filterFIROnes(3), then reports all of its
            /// indices. The 7 and 31 variants differ only in the argument.
            /// </summary>
            void glatten3(object sender, EventArgs e)
            {
                this.graph.copyFrom(this.graph.filterFIROnes(3));
                this.caller.fireGraphPointChangedForFullGraph(sender, this.number);
                this.caller.Invalidate();
            }

            void glatten7(object sender, EventArgs e)
            {
                this.graph.copyFrom(this.graph.filterFIROnes(7));
                this.caller.fireGraphPointChangedForFullGraph(sender, this.number);
                this.caller.Invalidate();
            }
            void glatten31(object sender, EventArgs e)
            {
                this.graph.copyFrom(this.graph.filterFIROnes(31));
                this.caller.fireGraphPointChangedForFullGraph(sender, this.number);
                this.caller.Invalidate();
            }

            /// <summary>
            /// Adds a new graph built from this one, shown in gray. The source stays unchanged, and
            /// addGraph already repaints.
            /// </summary>
            void copy(object sender, EventArgs e)
            {
                this.caller.addGraph(new TimeDiscreteCyclicGraph(this.graph, this.graph.SamplesPerRound, false), Color.Gray, "Kopie von " + this.desc);
                this.caller.Invalidate();
            }

            /// <summary>
            /// Cancelling the dialog writes nothing.
            /// </summary>
            void save(object sender, EventArgs e)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                GraphReader.export(this.graph, dialog.FileName);
            }

            /// <summary>
            /// Adds the result as a new graph. The description is appended to the prefix with no
            /// space between them.
            /// </summary>
            void fftAbs(object sender, EventArgs e)
            {
                this.caller.addGraph(this.graph.fftAbs(), Color.Violet, "FFT Abs" + this.desc);
                this.caller.Invalidate();
            }

            void fftAngle(object sender, EventArgs e)
            {
                this.caller.addGraph(this.graph.fftAngle(), Color.Magenta, "FFT Angle" + this.desc);
                this.caller.Invalidate();
            }

            /// <summary>
            /// Asks for a harmonic count (default 5), transforms the graph, removes the higher
            /// bins, transforms back and adds the real part as a new graph. The source graph is not
            /// changed and no change event is raised.
            /// </summary>
            void megaFunktion(object sender, EventArgs e)
            {
                VisualComponents.NumericInput input = new VisualComponents.NumericInput("Eingabe FFT", "Anzahl zu benutzende Oberwellen");
                input.Value = 5;
                if (input.ShowDialog() != DialogResult.OK)
                    return;

                TimeDiscreteCyclicGraph.TimeDiscreteCyclicGraphComplex gComplex = new TimeDiscreteCyclicGraph.TimeDiscreteCyclicGraphComplex(this.graph);
                TimeDiscreteCyclicGraph.TimeDiscreteCyclicGraphComplex fftResult = gComplex.fft();

                // Removes the bins above the chosen harmonic, together with their mirrored
                // partners. Bin i is paired with SamplesPerRound-i.
                for (int i = 0; i <= this.graph.SamplesPerRound / 2; i++)
                {
                    // With SamplesPerRound 16 and input 5, bins 6 to 8 and their partners 10 to 8
                    // are zeroed, leaving 0 to 5 and 11 to 15. At i = 8 the partner is the bin
                    // itself.
                    if (i > input.Value)
                    {
                        fftResult.real[i] = 0;
                        fftResult.imaginary[i] = 0;

                        fftResult.real[this.graph.SamplesPerRound - i] = 0;
                        fftResult.imaginary[this.graph.SamplesPerRound - i] = 0;
                    }
                }
                TimeDiscreteCyclicGraph.TimeDiscreteCyclicGraphComplex backResult = fftResult.ifft();

                caller.addGraph(backResult.getReal(), Color.Orange, "MegaFunktion" + this.desc);
            }

            /// <summary>
            /// Like megaFunktion, but the graph itself is replaced with waveFFTFilter using the
            /// entered count, and all indices are reported.
            /// </summary>
            void oberwellen(object sender, EventArgs e)
            {
                VisualComponents.NumericInput input = new VisualComponents.NumericInput("Eingabe FFT", "Anzahl zu benutzende Oberwellen (ohne DC Wert)");
                input.Value = 5;
                if (input.ShowDialog() != DialogResult.OK)
                    return;

                this.graph.copyFrom(this.graph.waveFFTFilter((int)input.Value));
                this.caller.fireGraphPointChangedForFullGraph(sender, this.number);
                this.caller.Invalidate();
            }

            /// <summary>
            /// Replaces the graph in place with difference(), reports all indices and repaints.
            /// </summary>
            void diff(object sender, EventArgs e)
            {
                this.graph.copyFrom(this.graph.difference());
                this.caller.fireGraphPointChangedForFullGraph(sender, this.number);
                this.caller.Invalidate();
            }
        }
        #endregion
    }
}
