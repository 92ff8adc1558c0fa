/*
 * Lays out and paints one section of a channel strip. Subclass constructors call AddControl,
 * AddToggle or AddNumber, which record each control with its place and expanded-only flag. Layout,
 * given an origin and width, positions the caption's expand button and the controls, hides
 * expanded-only ones while collapsed, and sets Bounds. Paint draws inside those Bounds, so it
 * shows nothing useful before Layout has run. Changing Expanded notifies the panel grid, since it
 * changes which controls show and so the subpanel's height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.LxControls;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// One section of a channel strip: an optional caption bar and light-weight controls placed
    /// relative to the area below it. Controls added for the expanded state only show while
    /// Expanded; such a subpanel gets an expand button in its caption.
    /// </summary>
    public class ChannelSubPanel
    {
        protected ChannelPanel panel;
        protected PanelGrid panelGrid;
        /// <summary>
        /// controls, places and expandedOnly are parallel lists: index i in each describes the same
        /// control. Only AddControl appends to them, which keeps them in step.
        /// </summary>
        private List<LxControl> controls = new List<LxControl>();
        private List<Rectangle> places = new List<Rectangle>();
        private List<bool> expandedOnly = new List<bool>();
        private LxButton expandButton;
        /// <summary>
        /// Starts expanded, so expanded-only controls are visible until the user collapses the
        /// subpanel.
        /// </summary>
        private bool expanded = true;

        public ChannelSubPanel(ChannelPanel panel, PanelGrid panelGrid)
        {
            this.panel = panel;
            this.panelGrid = panelGrid;
        }

        /// <summary>
        /// Null for a subpanel without a caption bar.
        /// </summary>
        public string Caption { get; set; }

        public BorderType BorderType { get; set; } = BorderType.Line;

        public ChannelPanelShape Shape { get; set; } = ChannelPanelShape.Rectangle;

        public Color BackColor { get; set; } = Application.SubPanelColor;

        public Color CaptionBackColor { get; set; } = Application.InputSubPanelCaptionColor;

        public Color CaptionForeColor { get; set; } = Application.InputSubPanelCaptionTextColor;

        public Rectangle Bounds { get; private set; }

        /// <summary>
        /// Height kept below the caption even without controls.
        /// </summary>
        protected int MinimumHeight { get; set; }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                expanded = value;
                // The grid is told because this flag changes which controls Layout shows and
                // therefore the subpanel's height.
                panelGrid.PanelsChanged();
            }
        }

        /// <summary>
        /// The controls, the expand button first.
        /// </summary>
        public IEnumerable<LxControl> Controls
        {
            get
            {
                if (expandButton != null)
                    yield return expandButton;
                foreach (LxControl control in controls)
                    yield return control;
            }
        }

        protected IAttributeStore AttributeStore
        {
            get { return panel.BindingCollection.AttributeStore; }
        }

        protected int CaptionHeight
        {
            // The font height plus 4 pixels of padding. Without a caption this is 0, so controls
            // start at the top of Bounds.
            get { return Caption == null ? 0 : panel.SubPanelFont.Height + 4; }
        }

        /// <summary>
        /// Places a control at place, relative to the area below the caption.
        /// </summary>
        protected T AddControl<T>(T control, Rectangle place, bool forExpandedOnly) where T : LxControl
        {
            // What panelGrid.Host returns is what gets laid out and painted.
            controls.Add(panelGrid.Host(control));
            places.Add(place);
            expandedOnly.Add(forExpandedOnly);
            // Only the first expanded-only control creates the button; later ones share it.
            if (forExpandedOnly && expandButton == null)
            {
                expandButton = panelGrid.NewExpandButton(false);
                // Layout keeps Checked equal to !expanded, so a checked button means collapsed and
                // the handler sets Expanded to the opposite of Checked.
                expandButton.Click += delegate { Expanded = !expandButton.Checked; };
            }
            return control;
        }

        /// <summary>
        /// A toggle button bound to a bool attribute, or null when the channel has no such attribute.
        /// </summary>
        protected LxButton AddToggle(string attributeName, string text, Color checkedColor, Rectangle place, bool forExpandedOnly)
        {
            if (AttributeStore[attributeName] == null)
                return null;
            LxButton button = AddControl(new LxButton(), place, forExpandedOnly);
            button.Style = ButtonStyle.Toggle;
            button.Text = text;
            button.CheckedColor = checkedColor;
            button.Font = panel.SubPanelFont;
            panel.BindingCollection.AddBinding(button, "Checked", "Click", attributeName);
            return button;
        }

        /// <summary>
        /// A number box within the parameter's system limits bound to an attribute, or null when
        /// the channel has no such attribute.
        /// </summary>
        protected LxNumericUpDown AddNumber(string attributeName, Rectangle place, bool forExpandedOnly)
        {
            if (AttributeStore[attributeName] == null)
                return null;
            LxNumericUpDown number = AddControl(new LxNumericUpDown(), place, forExpandedOnly);
            SerendipityCommandParameter param = SerendipityCommandParameters.Instance.GetParameter(attributeName);
            if (param != null && param.HasSystemLimits)
            {
                number.Minimum = Convert.ToDecimal(param.SystemLimits.Minimum);
                number.Maximum = Convert.ToDecimal(param.SystemLimits.Maximum);
                if (param.SystemLimits.Resolution != null)
                {
                    number.Increment = Convert.ToDecimal(param.SystemLimits.Resolution);
                    // Decimal places follow from the increment. An increment of 0.5 gives -log10 ≈
                    // 0.30, rounded up to 1; 0.01 gives 2. An increment of 5 gives about -0.70,
                    // rounded up to 0, and Max keeps it at 0.
                    number.DecimalPlaces = (int)Math.Max(0, Math.Ceiling(-Math.Log10((double)number.Increment)));
                }
            }
            panel.BindingCollection.AddBinding(number, "Value", "ValueChanged", attributeName);
            return number;
        }

        /// <summary>
        /// Places the caption and the controls from (x, y) at the given width; returns the height.
        /// </summary>
        internal int Layout(int x, int y, int width)
        {
            int top = y + CaptionHeight;
            // Height grows to the lowest visible control's bottom plus 2. A control at Y=2 with
            // height 16 gives 20 unless MinimumHeight is larger.
            int height = MinimumHeight;
            for (int i = 0; i < controls.Count; i++)
            {
                // Hidden controls are still positioned but do not count toward the height.
                controls[i].Visible = expanded || !expandedOnly[i];
                controls[i].Location = new Point(x + places[i].X, top + places[i].Y);
                controls[i].Size = places[i].Size;
                if (controls[i].Visible)
                    height = Math.Max(height, places[i].Bottom + 2);
            }
            if (expandButton != null)
            {
                // The button is shown only with a caption. It fills a CaptionHeight-sized square
                // at the caption's right end.
                expandButton.Visible = Caption != null;
                expandButton.Checked = !expanded;
                expandButton.Location = new Point(x + width - CaptionHeight, y);
                expandButton.Size = new Size(CaptionHeight, CaptionHeight);
            }
            // The caption height is included in Bounds, so the returned height covers the caption
            // and the controls.
            Bounds = new Rectangle(x, y, width, CaptionHeight + height);
            return Bounds.Height;
        }

        public virtual void Paint(Graphics g)
        {
            Rectangle box = Bounds;
            using (Brush brush = new SolidBrush(BackColor))
            {
                if (Shape == ChannelPanelShape.Rectangle)
                {
                    g.FillRectangle(brush, box);
                }
                else
                {
                    g.FillRoundRectangle(brush, box, 5);
                    // The lower half is refilled square, so only the top corners stay rounded.
                    if (Shape == ChannelPanelShape.RoundedTopRectangle)
                        g.FillRectangle(brush, box.X, box.Y + box.Height / 2, box.Width, box.Height - box.Height / 2);
                }
            }
            if (Caption != null)
            {
                Rectangle caption = new Rectangle(box.X, box.Y, box.Width, CaptionHeight);
                using (Brush brush = new SolidBrush(CaptionBackColor))
                {
                    g.FillRectangle(brush, caption);
                }
                // The text area is narrowed by the button's width so the ellipsis comes before the
                // button, not under it.
                caption.Width -= expandButton == null ? 0 : CaptionHeight;
                TextRenderer.DrawText(g, Caption, panel.SubPanelFont, caption, CaptionForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            if (BorderType == BorderType.Line)
            {
                // Width and height are reduced by one because DrawRectangle covers one pixel more
                // than its size, which keeps the line inside Bounds.
                g.DrawRectangle(SystemPens.ControlDark, box.X, box.Y, box.Width - 1, box.Height - 1);
            }
            // Controls yields the expand button first, so it is painted before the other controls.
            foreach (LxControl control in Controls)
            {
                if (control.Visible)
                    control.Paint(g);
            }
        }
    }
}
