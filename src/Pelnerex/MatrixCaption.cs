/*
 * Items have no shape until RecalculateSize runs, which happens on every resize; after adding or
 * changing items a caller must call it, since painting and hit testing skip any item whose
 * CaptionPath is null. OnPaint and HitTest both work in unscrolled item coordinates shifted by the
 * two scroll offsets. A press and release on the same group's button is reported as one click by
 * list index. The shared edit box is opened by a double-click and closed by EndEdit, which commits
 * or discards its text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The row or the column captions of the matrix: one item per grid row or column, in order,
    /// each EdgeWidth long; empty items are gaps, and the leading ones stand beside the grid's
    /// fixed rows or columns, so they do not scroll. Column captions (Orientation Vertical) stand
    /// on a foot BottomMargin high and lean right by Angle degrees; row captions (Horizontal) are
    /// strips. An item's icon, or a group's expand button, sits at its ImageOffset in the foot or
    /// the left margin; its name is on the inner label (set in by the margins) from LeadingSpace
    /// plus its Indent. Clicking a group's button raises CaptionExpandButtonClicked; a name
    /// double-clicked is edited in place, and Enter commits it: the item's text changes
    /// (CaptionTextChanged) and Validated is raised for the bindings of the items.
    /// </summary>
    public class MatrixCaption : Control
    {
        /// <summary>
        /// Order matters: an item's position is the sum of the EdgeWidths before it, and event
        /// indexes are positions in this list.
        /// </summary>
        private List<MatrixCaptionItem> captions = new List<MatrixCaptionItem>();
        private int hScrollPosition;
        private int vScrollPosition;
        /// <summary>
        /// A single text box, a child of this control, is reused for every in-place edit and hidden
        /// between edits.
        /// </summary>
        private TextBox editBox = new TextBox();
        /// <summary>
        /// The item being edited, or null. EndEdit clears it first, so a second call, such as from
        /// Leave after Enter, does nothing.
        /// </summary>
        private MatrixCaptionItem editItem;
        /// <summary>
        /// The group whose button took the last press, so the click is raised only when the button
        /// is released over that same item.
        /// </summary>
        private MatrixCaptionItem pressedItem;

        public event CaptionItemImageClickedEvent CaptionExpandButtonClicked;
        public event CaptionItemTextChangedEvent CaptionTextChanged;

        public MatrixCaption()
        {
            // Drawn entirely in OnPaint, double-buffered, and redrawn whole on resize, since the
            // item shapes depend on the size.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Orientation = Orientation.Vertical;
            HeaderVisible = true;
            Header = string.Empty;
            editBox.Visible = false;
            editBox.KeyDown += new KeyEventHandler(editBox_KeyDown);
            // Leaving the box commits like Enter; only Escape and ClearCaptions discard the edit.
            editBox.Leave += delegate { EndEdit(true); };
            Controls.Add(editBox);
        }

        public Orientation Orientation { get; set; }
        public float Angle { get; set; }
        public float LeadingSpace { get; set; }
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        public string Header { get; set; }
        public Font HeaderFont { get; set; }
        public bool HeaderVisible { get; set; }
        public Bitmap GroupExpandButtonPressedToggled { get; set; }
        public Bitmap GroupExpandButtonPressedUntoggled { get; set; }
        public Bitmap GroupExpandButtonUnpressedToggled { get; set; }
        public Bitmap GroupExpandButtonUnpressedUntoggled { get; set; }
        public Bitmap MonoInputBitmap { get; set; }
        public Bitmap MonoOutputBitmap { get; set; }
        public Bitmap MonoMixBitmap { get; set; }
        public Bitmap StereoInputBitmap { get; set; }
        public Bitmap StereoOutputBitmap { get; set; }
        public Bitmap StereoMixBitmap { get; set; }

        public List<MatrixCaptionItem> Captions
        {
            get { return captions; }
        }

        /// <summary>
        /// Drawing offsets of the captions: zero or negative, following the grid's scrolling.
        /// </summary>
        public int HScrollPosition
        {
            get { return hScrollPosition; }
            set { hScrollPosition = value; Invalidate(); }
        }

        public int VScrollPosition
        {
            get { return vScrollPosition; }
            set { vScrollPosition = value; Invalidate(); }
        }

        public void AddCaption(MatrixCaptionItem item)
        {
            // The handler is a method of this control, so the matching removal in ClearCaptions
            // finds it.
            item.CaptionTextChanged += new CaptionItemTextChangedEvent(item_CaptionTextChanged);
            captions.Add(item);
        }

        /// <summary>
        /// Removes the items together with their bindings.
        /// </summary>
        public void ClearCaptions()
        {
            // Cancels an edit in progress before its item goes, without committing its text.
            EndEdit(false);
            pressedItem = null;
            foreach (MatrixCaptionItem item in captions)
            {
                item.CaptionTextChanged -= new CaptionItemTextChangedEvent(item_CaptionTextChanged);
                if (item.BindingCollection != null)
                    item.BindingCollection.RemoveAllBindings();
                item.CaptionPath = null;
                item.InnerPath = null;
            }
            captions.Clear();
        }

        /// <summary>
        /// Lays the items out again from their EdgeWidths and the control's size.
        /// </summary>
        public void RecalculateSize()
        {
            // along is the running offset, in pixels, of the current item's start along the edge.
            float along = 0;
            float foot = Height - BottomMargin;
            // lean is the horizontal shift across the slanted part. With the foot 100 pixels below
            // TopMargin and Angle 45, a column caption's top is 100 pixels right of its foot.
            float lean = (float)((foot - TopMargin) * Math.Tan(Angle * Math.PI / 180));
            foreach (MatrixCaptionItem item in captions)
            {
                float w = item.EdgeWidth;
                // Empty items get no shapes but still advance along, leaving a gap.
                if (!item.IsEmpty && Orientation == Orientation.Vertical)
                {
                    item.UpperLeft = new PointF(along + lean, TopMargin);
                    // The outline rises from the control's bottom edge through the foot, up the
                    // slant to a top edge the item's width wide, and back down.
                    item.CaptionPath = Polygon(along, Height, along, foot, along + lean, TopMargin, along + lean + w, TopMargin, along + w, foot, along + w, Height);
                    // The inner label is the slanted part only, narrowed by LeftMargin and
                    // RightMargin.
                    item.InnerPath = Polygon(along + LeftMargin, foot, along + LeftMargin + lean, TopMargin, along + w - RightMargin + lean, TopMargin, along + w - RightMargin, foot);
                    item.ImageRectangle = new RectangleF(new PointF(along + item.ImageOffset.X, foot + item.ImageOffset.Y), item.ImageSize);
                    // Text is anchored at the item's middle on the foot line; OnPaint rotates it
                    // there.
                    item.TextOffset = new PointF(along + w / 2, foot);
                }
                else if (!item.IsEmpty)
                {
                    item.UpperLeft = new PointF(0, along);
                    // Row captions span the width less one pixel, so the right side of the outline
                    // is drawn inside the control.
                    item.CaptionPath = Polygon(0, along, Width - 1, along, Width - 1, along + w, 0, along + w);
                    float left = LeftMargin + item.Indent;
                    float right = Width - 1 - RightMargin;
                    item.InnerPath = Polygon(left, along + TopMargin, right, along + TopMargin, right, along + w - BottomMargin, left, along + w - BottomMargin);
                    item.ImageRectangle = new RectangleF(new PointF(item.ImageOffset.X, along + item.ImageOffset.Y), item.ImageSize);
                    item.TextOffset = new PointF(LeadingSpace + item.Indent, along + w / 2);
                }
                along += w;
            }
        }

        private static GraphicsPath Polygon(params float[] xy)
        {
            // Coordinates come in x, y pairs; an odd trailing value is ignored.
            PointF[] points = new PointF[xy.Length / 2];
            for (int i = 0; i < points.Length; i++)
                points[i] = new PointF(xy[2 * i], xy[2 * i + 1]);
            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(points);
            return path;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RecalculateSize();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (HeaderVisible && !string.IsNullOrEmpty(Header))
                g.DrawString(Header, HeaderFont ?? Font, Brushes.White, 4, 4);

            // The leading empty items lie beside the grid's fixed rows or columns: nothing scrolls there.
            float fixedExtent = 0;
            // Two leading empty items of width 20 give a fixed extent of 40, so nothing scrolled
            // is drawn in the first 40 pixels.
            for (int i = 0; i < captions.Count && captions[i].IsEmpty; i++)
                fixedExtent += captions[i].EdgeWidth;
            if (Orientation == Orientation.Vertical)
                g.SetClip(new RectangleF(fixedExtent, 0, Width, Height));
            else
                g.SetClip(new RectangleF(0, fixedExtent, Width, Height));
            // The header was drawn before the clip and translation, so it neither scrolls nor is
            // clipped. The items are moved by the zero or negative scroll offsets.
            g.TranslateTransform(hScrollPosition, vScrollPosition);

            foreach (MatrixCaptionItem item in captions)
            {
                if (item.IsEmpty || item.CaptionPath == null)
                    continue;
                using (Brush back = new SolidBrush(item.BackColor))
                    g.FillPath(back, item.CaptionPath);
                using (Brush inner = new SolidBrush(item.Highlighted ? item.HighlightColor : item.InnerBackColor))
                    g.FillPath(inner, item.InnerPath);
                g.DrawPath(Pens.DimGray, item.CaptionPath);

                Bitmap image = item.Image;
                // A group shows an expand button in place of its own image. The bitmap is picked
                // by pressed state and by Expanded, with the untoggled ones shown while expanded.
                if (item.IsGroup && item.MouseDownOnImage)
                    image = item.Expanded ? GroupExpandButtonPressedUntoggled : GroupExpandButtonPressedToggled;
                else if (item.IsGroup)
                    image = item.Expanded ? GroupExpandButtonUnpressedUntoggled : GroupExpandButtonUnpressedToggled;
                if (image != null)
                    g.DrawImage(image, item.ImageRectangle);

                // Saving the state keeps the clip to InnerPath and the text transforms from
                // carrying over to the next item.
                GraphicsState state = g.Save();
                g.SetClip(item.InnerPath, CombineMode.Intersect);
                using (Brush text = new SolidBrush(item.ForeColor))
                {
                    if (Orientation == Orientation.Vertical)
                    {
                        g.TranslateTransform(item.TextOffset.X, item.TextOffset.Y);
                        // Rotating by Angle - 90 makes the text run from the foot up along the
                        // slant; at Angle 0 it reads straight up.
                        g.RotateTransform(Angle - 90);
                        // Along the rotated axis the text starts LeadingSpace less BottomMargin
                        // from the foot, at least 2 pixels, plus the indent, and is centred on the
                        // item's middle line.
                        g.DrawString(item.Text, Font, text, Math.Max(2, LeadingSpace - BottomMargin) + item.Indent, -Font.Height / 2f);
                    }
                    else
                    {
                        g.DrawString(item.Text, Font, text, item.TextOffset.X, item.TextOffset.Y - Font.Height / 2f);
                    }
                }
                g.Restore(state);
            }
        }

        /// <summary>
        /// The index of the item at a point (on its expand button only, with onButton), or -1.
        /// </summary>
        private int HitTest(Point point, bool onButton)
        {
            // Undoes the scroll offsets so the point can be tested against the paths that
            // RecalculateSize built.
            PointF at = new PointF(point.X - hScrollPosition, point.Y - vScrollPosition);
            for (int i = 0; i < captions.Count; i++)
            {
                MatrixCaptionItem item = captions[i];
                if (item.IsEmpty || item.CaptionPath == null)
                    continue;
                // With onButton, only groups are tested against ImageRectangle; otherwise the
                // whole outline counts. The first match in list order wins.
                if (onButton ? item.IsGroup && item.ImageRectangle.Contains(at) : item.CaptionPath.IsVisible(at))
                    return i;
            }
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only a press on a group's button is tracked; presses elsewhere go straight to the
            // base handler.
            int index = HitTest(e.Location, true);
            if (index >= 0)
            {
                pressedItem = captions[index];
                pressedItem.MouseDown = true;
                pressedItem.MouseDownOnImage = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            MatrixCaptionItem item = pressedItem;
            if (item != null)
            {
                pressedItem = null;
                item.MouseDown = false;
                item.MouseDownOnImage = false;
                Invalidate();
                int index = HitTest(e.Location, true);
                // If the button is released anywhere other than over the same item's button, the
                // item is just unpressed and no click is raised.
                if (index >= 0 && captions[index] == item && CaptionExpandButtonClicked != null)
                    CaptionExpandButtonClicked(this, index);
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            int index = HitTest(e.Location, false);
            // A double-click on a group's button does not start an edit.
            if (index >= 0 && captions[index].AllowEdit && HitTest(e.Location, true) < 0)
                BeginEdit(captions[index]);
            base.OnMouseDoubleClick(e);
        }

        private void BeginEdit(MatrixCaptionItem item)
        {
            editItem = item;
            // The label's bounds are moved by the scroll offsets into control coordinates.
            Rectangle label = Rectangle.Round(item.InnerPath.GetBounds());
            label.Offset(hScrollPosition, vScrollPosition);
            if (Orientation == Orientation.Vertical)
                editBox.SetBounds(label.X, label.Bottom - editBox.Height, 120, editBox.Height);
            else
                editBox.SetBounds(label.X, label.Y + (label.Height - editBox.Height) / 2, label.Width, editBox.Height);
            editBox.Text = item.Text;
            editBox.Visible = true;
            editBox.Focus();
            editBox.SelectAll();
        }

        private void EndEdit(bool commit)
        {
            MatrixCaptionItem item = editItem;
            if (item == null)
                return;
            editItem = null;
            editBox.Visible = false;
            // Empty or unchanged text is dropped. Otherwise the item's text is set and Validated
            // is raised once.
            if (commit && editBox.Text.Length > 0 && editBox.Text != item.Text)
            {
                item.Text = editBox.Text;
                OnValidated(EventArgs.Empty);
            }
        }

        private void editBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                // Enter commits and Escape discards; in both cases the box hides.
                EndEdit(e.KeyCode == Keys.Enter);
                // Keeps the key from reaching the text box as input.
                e.SuppressKeyPress = true;
            }
        }

        private void item_CaptionTextChanged(MatrixCaptionItem item, string newText)
        {
            // Repaints for any change of an item's text, including ones that did not come from the
            // edit box, then passes the change on.
            Invalidate();
            if (CaptionTextChanged != null)
                CaptionTextChanged(item, newText);
        }
    }
}
