/*
 * Shows a live, scrollable list of CAN frames and bus errors from a board, and can save the list
 * to a semicolon-separated text file. Frames reach addValue from the board's RX, TX and error
 * events while Running is true, or from outside callers, and are appended to dataList under
 * dataListLock. A background Worker polls a redraw flag every 30 ms and calls Invalidate. Paint
 * then sizes the scrollbar, may jump to the newest frames, and has paintLines copy the visible
 * frames into paintList. A double-click uses paintList to send the clicked frame back to the
 * board.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Threading;
using System.IO;

namespace CANOpenTracerName {

    public class CANOpenTracer : Control {
        /// <summary>
        /// Wraps a board error and its timestamp as a frame so it can sit in the same list as real
        /// frames. Saving, resending and import recognise it by a type check.
        /// </summary>
        public class CANErrorFrame : CAN.CANFrame {
            public CAN.CANBoard.CanError error;
            public CANErrorFrame(CAN.CANBoard.CanError error, ulong timeStampNs) {
                this.error = error;
                this.timestamp = timeStampNs;
            }
        }

        private VScrollBar scrollbar;
        private Worker worker;

        private class Worker {
            private CANOpenTracer tracer;
            /// <summary>
            /// Set from any thread by invalidate and cleared by the worker loop, so a burst of
            /// addValue calls between two polls ends in a single Invalidate.
            /// </summary>
            private bool redraw;
            private Thread thread;
            private bool end;

            public void invalidate() {
                redraw = true;
            }

            public Worker(CANOpenTracer tracer) {
                this.tracer = tracer;
                thread = new Thread(
                    delegate() {
                        while (!end) {
                            if (redraw) {
                                redraw = false;
                                // If Invalidate throws, the loop ends and the control stops
                                // repainting on its own.
                                try{
                                tracer.Invalidate();
                                }
                                catch(Exception){
                                    //because of thread race conditions 
                                    //this is required
                                    end = true;

                                }
                            }
                            // A 30 ms poll caps automatic repaints at about 33 per second.
                            Thread.Sleep(30);
                        }
                    }
                    );
                // The thread starts in the constructor, so each tracer owns a running thread until
                // terminateAndWait is called.
                thread.Start();
            }
            /// <summary>
            /// Sets end and joins, so it returns once the loop notices the flag, at most one 30 ms
            /// sleep later.
            /// </summary>
            public void terminateAndWait() {
                this.end = true;
                this.thread.Join();
            }
        }

        private bool allowFrameRetransmision;
        private bool forceJump;
        private bool running;
        public bool AllowFrameRetransmision {
            get {
                return allowFrameRetransmision;
            }
            set {
                allowFrameRetransmision = value;
            }
        }

        public bool JumpToEnd {
            get {
                return forceJump;
            }
            set {
                forceJump = value;
            }
        }

        public bool Running {
            get {
                return running;
            }
            // All three handlers are removed before any are added, so setting true twice never
            // attaches them twice. They always bind to the current board, which is what setBoard
            // relies on.
            set {
                this.running = value;
                board.onErrorCan -= new CAN.CANBoard.onErrorCanHandler(board_onErrorCan);
                board.onRXCan -= new CAN.CANBoard.onRXCanHandler(board_onRXCan);
                board.onTXCan -= new CAN.CANBoard.onTXCanHandler(board_onTXCan);
                if (value) {//Activate
                    this.board.onErrorCan += new CAN.CANBoard.onErrorCanHandler(board_onErrorCan);
                    this.board.onRXCan += new CAN.CANBoard.onRXCanHandler(board_onRXCan);
                    this.board.onTXCan += new CAN.CANBoard.onTXCanHandler(board_onTXCan);
                }

            }
        }

        /// <summary>
        /// Starts with a dummy board so Running and sendObject work before setBoard is called.
        /// </summary>
        private CAN.CANBoard board = new CAN.DummyCANBoard();
        /// <summary>
        /// Every traced frame in arrival order. It is written from board event threads and read by
        /// Paint, paintLines and saveToFile, all under dataListLock.
        /// </summary>
        LinkedList<CAN.CANFrame> dataList = new LinkedList<CAN.CANFrame>();

        private Object dataListLock = new Object();
        /// <summary>
        /// Set by addValue and cleared by Paint, so the jump to the end happens only when frames
        /// arrived since the last paint.
        /// </summary>
        private bool newElement;

        private ICANDataRender colorizer = new CANRender();

        /// <summary>
        /// The frames drawn on the last paint, where index 0 is the first row under the caption. It
        /// is rebuilt on each paint, and unused slots stay null.
        /// </summary>
        private CAN.CANFrame[] paintList = new CAN.CANFrame[0];

        public CANOpenTracer() {
            this.scrollbar = new VScrollBar();
            this.scrollbar.Dock = DockStyle.Right;
            this.scrollbar.ValueChanged += new EventHandler(scrollbar_ValueChanged);
            this.Controls.Add(this.scrollbar);

            this.Paint += new PaintEventHandler(this.UserControl1_Paint);
            this.SizeChanged += new EventHandler(UserControl1_SizeChanged);

            //new improved mouse scroll
            this.MouseWheel += new MouseEventHandler(CANOpenTracer_MouseWheel);
            this.MouseEnter += new EventHandler(CANOpenTracer_MouseEnter);


            //Very nice - but slow
            this.DoubleBuffered = true;

            worker = new Worker(this);

            this.MouseDoubleClick += new MouseEventHandler(CANOpenTracer_MouseDoubleClick);
        }

        void CANOpenTracer_MouseDoubleClick(object sender, MouseEventArgs e) {
            if (!allowFrameRetransmision)
                return;

            if (e.Y < colorizer.getCaptionHeight(this.Font))
                return;

            // Maps a click to a row. With a 20 px caption and 15 px lines, Y=52 gives (52-20)/15 =
            // 2, the third visible row.
            int clicked = (e.Y - colorizer.getCaptionHeight(this.Font)) / colorizer.getLineHeight(this.Font);

            if (clicked >= paintList.Length)
                return;
            if (paintList[clicked] == null)
                return;
            // Error frames are not real CAN frames and are never resent.
            if (typeof(CANErrorFrame).IsAssignableFrom(paintList[clicked].GetType()))
                return;

            board.sendObject(paintList[clicked]);
        }

        void CANOpenTracer_MouseEnter(object sender, EventArgs e) {
            Control actual = this;
            // Climbs to the enclosing form and takes focus only while that form is active, so
            // wheel events reach the tracer without taking focus from another window.
            while (!actual.GetType().IsSubclassOf(typeof(Form)) && (actual.Parent != null)) {
                actual = actual.Parent;
            }
            if ((actual == null) || (Form.ActiveForm != actual))
                return;

            this.Focus();

        }


        void CANOpenTracer_MouseWheel(object sender, MouseEventArgs e) {
            // One standard wheel notch of 120 gives -5. Turning the wheel down (negative delta)
            // moves 5 rows forward.
            int delta = e.Delta / -24;

            if (scrollbar.Value + delta < scrollbar.Minimum) { 
                scrollbar.Value = scrollbar.Minimum;
                return;
            }

            // Maximum - LargeChange + 1 is the highest Value the scrollbar itself allows. For
            // example, Maximum 99 with LargeChange 20 gives 80.
            if (scrollbar.Value + delta > scrollbar.Maximum - scrollbar.LargeChange+1) {
                scrollbar.Value = scrollbar.Maximum - scrollbar.LargeChange+1;
                return;
            }

            scrollbar.Value += delta;
        }


        /// <summary>
        /// Stops first so the handlers leave the old board, then restores the earlier Running
        /// state, which attaches them to the new board.
        /// </summary>
        public void setBoard(CAN.CANBoard board) {
            bool running = Running;
            Running = false;
            this.board = board;
            Running = running;
        }


        void board_onErrorCan(CAN.CANBoard.CanError errorType, ulong timeStampNs) {
            addValue(new CANErrorFrame(errorType, timeStampNs));
        }

        /// <summary>
        /// Board events are detached before base disposal so no new frames arrive, and the worker
        /// is stopped last.
        /// </summary>
        protected override void Dispose(bool disposing) {
            Running = false;
            base.Dispose(disposing);
            worker.terminateAndWait();
        }

        public void setCANDataRender(ICANDataRender colorizer) {
            this.colorizer = colorizer;
            worker.invalidate();
        }

        /// <summary>
        /// Writes one line per frame as timestamp;COB-ID in 3 hex digits;d or r;length;bytes in hex
        /// with a trailing space each. For example, "1000;181;d;2;01 FF ". An error is written as
        /// timestamp;0;e;0;error name.
        /// </summary>
        public static void appendTracerFrameToWriter(CAN.CANFrame data, StreamWriter writer) {
            if (typeof(CANErrorFrame).IsAssignableFrom(data.GetType())) {

                writer.Write(data.timestamp.ToString() + ";0;");
                writer.Write("e;");
                writer.Write("0;");
                writer.Write(((CANErrorFrame)data).error);
                writer.WriteLine();
                return;
            }
            writer.Write(data.timestamp.ToString() + ";" + data.cobId.ToString("X3") + ";");

            //RTR
            if (data.rtr)
                writer.Write("r;");
            else
                writer.Write("d;");


            writer.Write(data.length + ";");
            for (int i = 0; i < data.length; i++) {
                writer.Write(data.data[i].ToString("X2") + " ");
            }
            writer.WriteLine();
        }

        /// <summary>
        /// The board is swapped for a dummy while writing, so no live frames arrive; the lock also
        /// blocks addValue from other threads. When writing fails the file is closed and the board
        /// given back before the error reaches the caller, so tracing goes on.
        /// </summary>
        public void saveToFile(string file) {
            CAN.CANBoard tmpBoard = board;
            setBoard(new CAN.DummyCANBoard());
            try {
                lock (dataListLock) {
                    StreamWriter writer = new StreamWriter(file);
                    try {
                        foreach (CAN.CANFrame data in dataList) {
                            appendTracerFrameToWriter(data, writer);

                        }
                    } finally {
                        writer.Close();
                    }
                }
            } finally {
                setBoard(tmpBoard);
            }
        }

        void UserControl1_SizeChanged(object sender, EventArgs e) {
            // One row is kept for the caption. With Height 300 and Font.Height 15, 20 rows fit and
            // LargeChange becomes 19.
            if (Height / Font.Height > 1) {
                this.scrollbar.LargeChange = (this.Height / Font.Height) - 1;
            }
            worker.invalidate();
        }

        void board_onTXCan(CAN.CANFrame data, Object sender) {
            addValue(data);
        }

        public void addValue(CAN.CANFrame data) {
            lock (dataListLock) {
                dataList.AddLast(data);
            }
            // Set outside the lock; Paint reads and clears it under the lock.
            newElement = true;
            worker.invalidate();
        }

        public void clearTrace() {
            lock (dataListLock) {
                dataList.Clear();
            }
            worker.invalidate();
        }


        void board_onRXCan(CAN.CANFrame data, Object sender) {
            addValue(data);
        }

        void scrollbar_ValueChanged(object sender, EventArgs e) {
            worker.invalidate();
        }

        void UserControl1_Paint(object sender, PaintEventArgs e) {
            //load from
            int count = Height / Font.Height;
            count--;
            if (count < 0)
                return;

            int from;

            lock (dataListLock) {
                // An empty list makes Maximum -1.
                scrollbar.Maximum = dataList.Count - 1;
                // Sets Value so the newest count frames fill the view. With 50 frames and 19 rows,
                // Value becomes 31 and rows 31..49 are shown.
                if ((newElement) && (forceJump) && (dataList.Count - count >= 0)) {
                    scrollbar.Value = dataList.Count - count;
                }
                newElement = false;
                // With no frames nothing is drawn, not even the caption.
                if (dataList.Count == 0)
                    return;
                from = scrollbar.Value;
                if (from >= dataList.Count)
                    from = dataList.Count - 1;
            }

            paintLines(e.Graphics, from, count);
        }

        /// <summary>
        /// LinkedList has no indexing, so the walk starts from the end nearer to from. With Count
        /// 100 and from 80, it starts at Last and steps back 19 times.
        /// </summary>
        private void paintLines(Graphics g, int from, int count) {
            int from2 = from;
            int count2 = count;
            paintList = new CAN.CANFrame[count2];

            lock (dataListLock) {
                //Add the requiered data to paint

                LinkedListNode<CAN.CANFrame> data = null;

                if (from2 < dataList.Count / 2) {
                    data = dataList.First;
                    for (int i = 0; i < from2; i++) {
                        data = data.Next;
                    }
                }
                else {
                    data = dataList.Last;
                    for (int i = dataList.Count - 1; i > from2; i--) {
                        data = data.Previous;
                    }
                }

                // When the list ends before count rows, count2 is cut so only real frames are
                // drawn.
                for (int i = 0; i < count2; i++) {
                    if (data == null) {
                        count2 = i;
                        break;
                    }
                    paintList[i] = data.Value;;
                    data = data.Next;
                }
            }

            int startPos = 0;

            //Draw caption
            using (Font bold = new Font(Font, FontStyle.Bold)) {
                // The caption uses a bold copy of the font, and its bold height offsets the first
                // line.
                colorizer.drawCaption(g, startPos, this.Width, bold);
                startPos += colorizer.getCaptionHeight(bold);
            }

            //Draw every Line
            for (int i = 0; i < count2; i++) {
                // The renderer draws each line, and each line advances by the renderer's line
                // height for the normal font.
                colorizer.drawLine(g, startPos, this.Width, Font, paintList[i]);
                startPos += colorizer.getLineHeight(Font);
            }

        }
    }
}
