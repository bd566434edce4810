/*
 * Turns the controls of a panel into movable, resizable frames for layout editing, and turns them
 * back afterwards. makeAllChangeable wraps every child in a ChangeableComponent, a bordered panel
 * that holds the disabled control inset by borderSize, and reconvertAll unwraps them. While a
 * control is wrapped, MouseDown records the start position and the set of selected sibling frames.
 * MouseMove either picks a resize or move cursor from the pointer position or, with the left
 * button held, resizes or moves the frame snapped to Grid.GlobalGrid, and MouseClick updates the
 * selection. A double-click opens a settings dialog for the item, and a context menu changes
 * z-order or anchor or removes the frame.
 */
using CANMaster.Forms.Editors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CANMaster.Forms;

namespace CANMaster
{
    public class ChangeableComponent : Panel
    {
        public static void makeAllChangeable(Panel container)
        {
            // AutoScroll is switched off while the children are swapped for their frames and is
            // set back to its former value at the end; reconvertAll does the same.
            bool autoScroll = container.AutoScroll;
            container.AutoScroll = false;
            // Each wrap removes the control from the container and puts its frame back at the same
            // child index, so the z-order is kept.
            foreach (Control c in container.Controls)
                new ChangeableComponent(c);
            container.AutoScroll = autoScroll;
        }

        /// <summary>
        /// Unwraps every frame in the container. Children that are not ChangeableComponent fail the
        /// cast, and the exception is swallowed, so those children are left as they are.
        /// </summary>
        public static void reconvertAll(Panel container)
        {
            bool autoScroll = container.AutoScroll;
            container.AutoScroll = false;
            foreach (Control c in container.Controls)
                try
                {
                    ((ChangeableComponent)c).reConvert();
                }
                catch (Exception) { }
            container.AutoScroll = autoScroll;
        }

        /// <summary>
        /// Pointer position at MouseDown in parent coordinates (e.X plus panel.Left, e.Y plus
        /// panel.Top); drag offsets are measured from here.
        /// </summary>
        private Point startPanelPos = Point.Empty;
        /// <summary>
        /// Frame bounds at MouseDown, snapped so that the inner item sits on the grid; every resize
        /// step is computed from these, not from the current bounds.
        /// </summary>
        private Rectangle startComponentBounds = Rectangle.Empty;
        /// <summary>
        /// Container the item came from; the frame is inserted into it, and reConvert gives the
        /// item back to it.
        /// </summary>
        private Control parent;
        private Control item;
        /// <summary>
        /// Width in pixels of the edge zone where hovering picks a resize cursor instead of the
        /// move cursor.
        /// </summary>
        private int toleranceSize = 10;
        /// <summary>
        /// Gap in pixels between the frame's edge and the wrapped item on every side.
        /// </summary>
        private int borderSize = 5;
        /// <summary>
        /// Selected sibling frames gathered at MouseDown; a SizeAll drag moves all of them along
        /// with this frame.
        /// </summary>
        private List<Control> selectedControls = new List<Control>();

        /// <summary>
        /// The frame takes c's bounds, grown by borderSize on each side, and c's anchor, and c is
        /// placed inside at (borderSize, borderSize). Example with borderSize 5: c at (100, 50)
        /// sized 80x20 gives a frame at (95, 45) sized 90x30.
        /// </summary>
        public ChangeableComponent(Control c)
        {
            this.item = c;
            this.parent = c.Parent;
            // The index is read before c is removed, so that the frame can take c's place in the
            // z-order at the end.
            int oldIdx = parent.Controls.IndexOf(c);
            this.Bounds = c.Bounds;
            this.Anchor = c.Anchor;
            // c is disabled so that it cannot be operated while it is being edited.
            c.Enabled = false;
            // Anchoring on all four sides makes c grow and shrink with the frame when the frame is
            // resized.
            c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            parent.Controls.Remove(c);
            c.Left = borderSize;
            c.Top = borderSize;
            this.Left -= borderSize;
            this.Top -= borderSize;
            this.Width += 2 * borderSize;
            this.Height += 2 * borderSize;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(c);
            parent.Controls.Add(this);
            parent.Controls.SetChildIndex(this, oldIdx);


            this.MouseDown += new System.Windows.Forms.MouseEventHandler(panel_MouseDown);
            this.MouseMove += new MouseEventHandler(panel_MouseMove); 
            this.MouseEnter += new EventHandler(panel_MouseEnter); 
            this.MouseLeave += new EventHandler(panel_MouseLeave);
            this.MouseDoubleClick += new MouseEventHandler(ChangeableComponent_MouseDoubleClick);
            this.MouseClick += new MouseEventHandler(ChangeableComponent_MouseClick);
            // Selection is shown by background colour: dark gray while selected, the parent's
            // colour otherwise.
            this.GotMultiSelection += new EventHandler(ChangeableComponent_GotFocus);
            this.LostMultiSelection += new EventHandler(ChangeableComponent_LostFocus);
            createAndSetMenu();
        }
        
        public event EventHandler GotMultiSelection;
        public event EventHandler LostMultiSelection;
        
        private bool multiSelection = false;
        /// <summary>
        /// The setter raises GotMultiSelection or LostMultiSelection only when the value actually
        /// changes; setting the current value again does nothing.
        /// </summary>
        public bool MultiSelection { 
            get { return multiSelection; }
            set { 
                if(value == true && !multiSelection)
                {
                    multiSelection = value;
                    if(GotMultiSelection != null)
                        GotMultiSelection(this, new EventArgs());
                } 
                else if(value == false && multiSelection) {
                    multiSelection = value;
                    if (LostMultiSelection != null)
                        LostMultiSelection(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Clears the selection on every sibling frame in the same parent; siblings that are not
        /// frames are skipped, and this frame keeps its own state.
        /// </summary>
        public void DeselectAllOthers()
        {
            foreach (Control c in this.Parent.Controls)
                if (c != this && typeof(ChangeableComponent).IsAssignableFrom(c.GetType()))
                    ((ChangeableComponent)c).MultiSelection = false;
        }

        private void ChangeableComponent_LostFocus(object sender, EventArgs e)
        {
            this.BackColor = this.Parent.BackColor;
        }

        private void ChangeableComponent_GotFocus(object sender, EventArgs e)
        {
            this.BackColor = Color.DarkGray;
        }

        public Control getItem()
        {
            return item;
        }

        /// <summary>
        /// Uses hasMoved to tell a click from a drag. A click with only Ctrl held toggles this
        /// frame and keeps the others. A plain click toggles this frame and deselects all others.
        /// After any movement the frame simply stays selected.
        /// </summary>
        void ChangeableComponent_MouseClick(object sender, MouseEventArgs e)
        {
            if (!hasMoved)
            {
                // ModifierKeys must equal Control exactly, so Ctrl together with Shift or Alt
                // counts as a plain click.
                if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
                    this.MultiSelection = !this.MultiSelection;
                else
                { this.MultiSelection = !this.MultiSelection; DeselectAllOthers(); }
            }
            else
                this.MultiSelection = true;            
        }

        /// <summary>
        /// Opens a GenericDialog only if the item implements IConfiguration; otherwise the cast
        /// throws, and a message is written to the console. Any exception from the dialog is
        /// handled the same way.
        /// </summary>
        void ChangeableComponent_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                using (GenericDialog dialog = new GenericDialog((IConfiguration)item))
                    dialog.ShowDialog();
            }
            catch (Exception) { 
                Console.WriteLine("Can't Open Editor for "+ item); 
            }
        }

        /// <summary>
        /// Reverses the constructor. The item gets the frame's current bounds shrunk by borderSize
        /// on each side, the frame's anchor and the frame's z-index, and is enabled again. The
        /// empty frame is then disposed.
        /// </summary>
        public void reConvert()
        {
            this.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
            this.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.panel_MouseMove);
            this.MouseEnter -= new System.EventHandler(this.panel_MouseEnter);
            this.MouseLeave -= new System.EventHandler(this.panel_MouseLeave);
            this.MouseClick -= new MouseEventHandler(this.ChangeableComponent_MouseClick);
            // MouseEnter may have hidden the item; calling the leave handler makes it visible
            // again before it is handed back.
            panel_MouseLeave(this, null);
            // The frame's index is read before removal so that the item takes its place in the
            // z-order.
            int idx = parent.Controls.IndexOf(this);
            parent.Controls.Remove(this);
            item.Bounds = this.Bounds;
            item.Left += borderSize;
            item.Top += borderSize;
            item.Width -= 2*borderSize;
            item.Height -= 2 * borderSize;
            item.Anchor = this.Anchor;
            parent.Controls.Add(item);
            parent.Controls.SetChildIndex(item, idx);
            item.Enabled = true;
            Dispose();
        }

        /// <summary>
        /// Shows the wrapped item again when the pointer leaves the frame.
        /// </summary>
        void panel_MouseLeave(object sender, EventArgs e)
        {
            Control p = (Control)sender;
            foreach (Control c in p.Controls)
                c.Visible = true;
        }

        /// <summary>
        /// Hides the wrapped item while the pointer is over the frame, so that the frame itself is
        /// under the pointer across its whole area and gets the mouse events that drive moving and
        /// resizing.
        /// </summary>
        void panel_MouseEnter(object sender, EventArgs e)
        {
            Control p = (Control)sender;
            foreach (Control c in p.Controls)
                c.Visible = false;
        }

        /// <summary>
        /// Set by every MouseMove and cleared at MouseDown; MouseClick reads it to tell a click
        /// from a drag.
        /// </summary>
        bool hasMoved = false;
        /// <summary>
        /// Snapped offset already applied during the current move drag, so each MouseMove shifts
        /// frames only by the new part of the offset.
        /// </summary>
        Point deltaJump = new Point();

        /// <summary>
        /// With the left button held, applies the drag according to the cursor chosen earlier while
        /// hovering; without the button, only updates the cursor. The cursor therefore fixes the
        /// drag mode for the whole drag.
        /// </summary>
        void panel_MouseMove(object sender, MouseEventArgs e)
        {
            hasMoved = true;

            Control panel = (Control)sender;
            if (e.Button == MouseButtons.Left)
            {
                // Dragging a frame selects it.
                if (typeof(ChangeableComponent).IsAssignableFrom(panel.GetType()))
                    ((ChangeableComponent)panel).MultiSelection = true;

                // deltaPos is the pointer's travel since MouseDown, rounded to a multiple of
                // Grid.GlobalGrid. Adding panel.Left and panel.Top makes it independent of the
                // frame's own movement during the drag. Example with grid 10: a travel of 14 gives
                // (14 + 5) / 10 * 10 = 10, and 15 gives 20.
                Point deltaPos = new Point();
                deltaPos.Offset(e.X, e.Y);
                deltaPos.Offset(panel.Left, panel.Top);
                deltaPos.Offset(-startPanelPos.X, -startPanelPos.Y);
                deltaPos.X = (deltaPos.X + Grid.GlobalGrid / 2) / Grid.GlobalGrid * Grid.GlobalGrid;
                deltaPos.Y = (deltaPos.Y + Grid.GlobalGrid / 2) / Grid.GlobalGrid * Grid.GlobalGrid;
                
                // Each edge branch works from startComponentBounds and is skipped if the result
                // would be no more than 2 * borderSize. Corner cursors match two branches, so
                // PanNW changes both top and left. Example: dragging the top edge down by 20 on a
                // frame 90 high moves Top by 20 and leaves Height 70.
                if ((panel.Cursor == Cursors.PanNorth || panel.Cursor == Cursors.PanNW || panel.Cursor == Cursors.PanNE) &&
                    startComponentBounds.Height - deltaPos.Y > 2*borderSize)
                {
                    panel.Top = startComponentBounds.Top + deltaPos.Y;
                    panel.Height = startComponentBounds.Height - deltaPos.Y;
                }
                if ((panel.Cursor == Cursors.PanSouth || panel.Cursor == Cursors.PanSW || panel.Cursor == Cursors.PanSE) &&
                    startComponentBounds.Height + deltaPos.Y > 2 * borderSize)
                {
                    panel.Top = startComponentBounds.Top;
                    panel.Height = startComponentBounds.Height + deltaPos.Y;
                }
                if ((panel.Cursor == Cursors.PanEast || panel.Cursor == Cursors.PanNE || panel.Cursor == Cursors.PanSE) &&
                    startComponentBounds.Width + deltaPos.X > 2 * borderSize)
                {
                    panel.Left = startComponentBounds.Left;
                    panel.Width = startComponentBounds.Width + deltaPos.X;
                }
                if ((panel.Cursor == Cursors.PanWest || panel.Cursor == Cursors.PanNW || panel.Cursor == Cursors.PanSW) &&
                    startComponentBounds.Width - deltaPos.X > 2 * borderSize)
                {
                    panel.Left = startComponentBounds.Left + deltaPos.X;
                    panel.Width = startComponentBounds.Width - deltaPos.X;
                }
                // Moves every other selected frame, and then this one, by the difference between
                // the new snapped offset and the offset already applied; the panel != c check
                // keeps this frame from moving twice when it is in the list.
                if (panel.Cursor == Cursors.SizeAll)
                {
                    foreach (Control c in selectedControls)
                    {
                        if (panel != c)
                        {
                            c.Top += deltaPos.Y-deltaJump.Y;
                            c.Left += deltaPos.X-deltaJump.X;
                        }
                    }
                    panel.Top += deltaPos.Y-deltaJump.Y;
                    panel.Left += deltaPos.X-deltaJump.X;
                    // Remembers the applied offset for the next move event.
                    deltaJump.X = deltaPos.X;
                    deltaJump.Y = deltaPos.Y;
                }
            }
            else
            {
                // Hover case: within toleranceSize of one edge picks that edge's cursor, near two
                // edges a corner cursor, and anywhere inside SizeAll. Example with tolerance 10 on
                // a 90x30 frame: the pointer at (3, 25) is near left and bottom and gets PanSW; at
                // (40, 15) it gets SizeAll.
                if (e.X < toleranceSize)
                {
                    if (e.Y < toleranceSize)
                        panel.Cursor = Cursors.PanNW;
                    else 
                        if (e.Y > panel.Height - toleranceSize)
                            panel.Cursor = Cursors.PanSW;
                    else
                        panel.Cursor = Cursors.PanWest;
                }
                else
                {
                    if (e.X > panel.Width - toleranceSize)
                    {
                        if (e.Y < toleranceSize)
                            panel.Cursor = Cursors.PanNE;
                        else
                            if (e.Y > panel.Height - toleranceSize)
                                panel.Cursor = Cursors.PanSE;
                        else
                            panel.Cursor = Cursors.PanEast;
                    }
                    else
                    {
                        if (e.Y < toleranceSize)
                        {
                            if (e.X < toleranceSize)
                                panel.Cursor = Cursors.PanNW;
                            else
                                if (e.X > panel.Width - toleranceSize)
                                    panel.Cursor = Cursors.PanNE;
                            else
                                panel.Cursor = Cursors.PanNorth;
                        }
                        else
                        {
                            if (e.Y > panel.Height - toleranceSize)
                            {
                                if (e.X < toleranceSize)
                                    panel.Cursor = Cursors.PanSW;
                                else
                                    if (e.X > panel.Width - toleranceSize)
                                        panel.Cursor = Cursors.PanSE;
                                else
                                    panel.Cursor = Cursors.PanSouth;
                            }
                            else
                                panel.Cursor = Cursors.SizeAll;
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Prepares a drag: resets the move flag and the applied offset, records the start point
        /// and bounds, and fixes the selection set that a move will use.
        /// </summary>
        void panel_MouseDown(object sender, MouseEventArgs e)
        {
            hasMoved = false;
            Control panel = (Control)sender;
            this.startPanelPos = new Point(e.X + panel.Left, e.Y + panel.Top);
            this.startComponentBounds = panel.Bounds;
            deltaJump = new Point();
            
            selectedControls.Clear();
            // A plain press on an unselected frame deselects the others first, so a drag without
            // Ctrl moves only this frame; pressing on a selected frame or holding Ctrl keeps the
            // group.
            if (typeof(ChangeableComponent).IsAssignableFrom(panel.GetType()) && !((ChangeableComponent)panel).MultiSelection && Control.ModifierKeys != Keys.Control)
                ((ChangeableComponent)panel).DeselectAllOthers();
            
            // Collects every selected sibling, including this frame if it is selected, as the
            // group that a SizeAll drag moves.
            foreach (Control c in this.Parent.Controls)
            {
                if (typeof(ChangeableComponent).IsAssignableFrom(c.GetType()) && ((ChangeableComponent)c).MultiSelection)
                    selectedControls.Add(c);
            }
            
            // The start bounds are snapped so that the inner item lands on the grid: width and
            // height round the part inside the border, and X and Y round the item's corner and
            // then step back by the border. Example with grid 10 and border 5: width 93 has inner
            // 83, which rounds to 80, giving 90; X 47 puts the item at 52, which rounds to 50,
            // giving 45.
            startComponentBounds.Width = (startComponentBounds.Width-2*borderSize + Grid.GlobalGrid / 2) / Grid.GlobalGrid * Grid.GlobalGrid + 2*borderSize;
            startComponentBounds.Height = (startComponentBounds.Height-2*borderSize + Grid.GlobalGrid / 2) / Grid.GlobalGrid * Grid.GlobalGrid + 2*borderSize;

            startComponentBounds.X = (startComponentBounds.X + borderSize + Grid.GlobalGrid / 2) / Grid.GlobalGrid * Grid.GlobalGrid - borderSize;
            startComponentBounds.Y = (startComponentBounds.Y + borderSize + Grid.GlobalGrid / 2) / Grid.GlobalGrid * Grid.GlobalGrid - borderSize;
        }

        /// <summary>
        /// Builds the frame's context menu. Inside this method, the local item shadows the field of
        /// the same name.
        /// </summary>
        private void createAndSetMenu()
        {
            ToolStripMenuItem orderItem, item;
            ContextMenuStrip ctxMenu = new ContextMenuStrip();
            
            //OrderGroup
            orderItem = new ToolStripMenuItem("Order");
            ctxMenu.Items.Add(orderItem);

            item = new ToolStripMenuItem("To Front");
            item.Click += (o, args) => { Parent.Controls.SetChildIndex(this, 0); };
            orderItem.DropDownItems.Add(item);

            // Higher moves the frame one step toward the front and Lower one step toward the back;
            // both stop at the ends of the collection.
            item = new ToolStripMenuItem("Higher");
            item.Click += (o, args) =>
            {
                int c = Parent.Controls.IndexOf(this);
                if (c > 0)
                    Parent.Controls.SetChildIndex(this, c - 1);
            };
            orderItem.DropDownItems.Add(item);

            item = new ToolStripMenuItem("Lower");
            item.Click += (o, args) =>
            {
                int c = Parent.Controls.IndexOf(this);
                if (c < Parent.Controls.Count - 1)
                    Parent.Controls.SetChildIndex(this, c + 1);
            };
            orderItem.DropDownItems.Add(item);

            item = new ToolStripMenuItem("To Back");
            item.Click += (o, args) =>
            {
                Parent.Controls.SetChildIndex(this, Parent.Controls.Count - 1);
            };
            orderItem.DropDownItems.Add(item);

            //AnchorGroup
            orderItem = new ToolStripMenuItem("Anchor");
            ctxMenu.Items.Add(orderItem);

            ToolStripMenuItem itemTop = new ToolStripMenuItem("Top");
            itemTop.Checked = (Anchor & AnchorStyles.Top) == AnchorStyles.Top;
            itemTop.Click += (o, args) =>
            {
                itemTop.Checked = !itemTop.Checked;
                if (itemTop.Checked)
                    Anchor |= AnchorStyles.Top;
                else
                    Anchor &= ~AnchorStyles.Top;
            };
            orderItem.DropDownItems.Add(itemTop);

            ToolStripMenuItem itemRight = new ToolStripMenuItem("Right");
            itemRight.Checked = (Anchor & AnchorStyles.Right) == AnchorStyles.Right;
            itemRight.Click += (o, args) =>
            {
                itemRight.Checked = !itemRight.Checked;
                if (itemRight.Checked)
                    Anchor |= AnchorStyles.Right;
                else
                    Anchor &= ~AnchorStyles.Right;
            };
            orderItem.DropDownItems.Add(itemRight);

            ToolStripMenuItem itemBottom = new ToolStripMenuItem("Bottom");
            itemBottom.Checked = (Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom;
            itemBottom.Click += (o, args) =>
            {
                itemBottom.Checked = !itemBottom.Checked;
                if (itemBottom.Checked)
                    Anchor |= AnchorStyles.Bottom;
                else
                    Anchor &= ~AnchorStyles.Bottom;
            };
            orderItem.DropDownItems.Add(itemBottom);

            ToolStripMenuItem itemLeft = new ToolStripMenuItem("Left");
            itemLeft.Checked = (Anchor & AnchorStyles.Left) == AnchorStyles.Left;
            itemLeft.Click += (o, args) =>
            {
                itemLeft.Checked = !itemLeft.Checked;
                if (itemLeft.Checked)
                    Anchor |= AnchorStyles.Left;
                else
                    Anchor &= ~AnchorStyles.Left;
            };
            orderItem.DropDownItems.Add(itemLeft);

            // Remove Item
            ToolStripMenuItem removeItem = new ToolStripMenuItem("Remove Item");
            // Removing disposes the frame, and with it the wrapped item, which is its child; the
            // item is not returned to the parent.
            removeItem.Click += (o, args) => { Parent.Controls.Remove(this); Dispose(); };
            ctxMenu.Items.Add(removeItem);

            //SET MENU
            ContextMenuStrip = ctxMenu;
        }
    }
}
