/*
 * Lays out and paints a group of ChannelPanel strips inside a PanelGrid without being a control
 * itself. Layout places the shown strips left to right and stores the group's Bounds. Paint then
 * draws the background, the frame, those strips and the expand button into those Bounds, so Layout
 * must run before Paint. The button's Checked state is the inverse of Expanded: a checked button
 * means the group is collapsed. Unbind releases the group's own binding and the bindings of every
 * strip, the master strip included.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.LxControls;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A row of channel strips under a caption bar: the MasterPanel first, then the other panels
    /// while Expanded. Expanded follows the "Expanded" attribute of the group's store, and the
    /// caption's expand button writes it back. Bindings are shown on the invokeTarget's thread.
    /// </summary>
    public class ChannelGroupPanel
    {
        private PanelGrid panelGrid;
        private Control invokeTarget;
        private List<ChannelPanel> panels = new List<ChannelPanel>();
        private BindingCollection bindingCollection;
        private LxButton expandButton;
        private bool expanded = true;

        public event GroupPanelExpandButtonClickedEvt ExpandButtonClicked;
        public event GroupPanelExpandingEvt Expanding;

        public ChannelGroupPanel(Control invokeTarget, PanelGrid panelGrid, IAttributeStore attributeStore)
            : this(invokeTarget, panelGrid, attributeStore, true)
        {
        }

        /// <summary>
        /// A panel that cannot expand has no expand button and follows no attribute.
        /// </summary>
        public ChannelGroupPanel(Control invokeTarget, PanelGrid panelGrid, IAttributeStore attributeStore, bool expandable)
        {
            this.invokeTarget = invokeTarget;
            this.panelGrid = panelGrid;
            if (expandable)
            {
                expandButton = panelGrid.NewExpandButton(true);
                // Layout sets Checked to the inverse of expanded, so the new Expanded value is
                // read back from the button inverted. The event is raised after the property is
                // set, so handlers see the new value.
                expandButton.Click += delegate
                {
                    Expanded = !expandButton.Checked;
                    ExpandButtonClicked?.Invoke(this, expanded);
                };
                // The binding names ExpandButtonClicked as its change event, so only a click, not
                // a direct set of Expanded, is reported to the store.
                bindingCollection = new BindingCollection(attributeStore, invokeTarget);
                bindingCollection.AddBinding(this, "Expanded", "ExpandButtonClicked", "Expanded");
            }
        }

        public bool ShowFrame { get; set; } = true;

        public int CaptionHeight { get; set; } = 16;

        public int HPadding { get; set; } = 4;

        public int VPadding { get; set; } = 4;

        public Color BackColor { get; set; } = Application.PanelColor;

        public ChannelPanel MasterPanel { get; set; }

        public List<ChannelPanel> Panels
        {
            get { return panels; }
        }

        public PanelGrid PanelGrid
        {
            get { return panelGrid; }
        }

        public Control InvokeTarget
        {
            get { return invokeTarget; }
        }

        public Rectangle Bounds { get; private set; }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                // Expanding is raised on every set, even when the value does not change. Setting
                // Expanded does not lay the group out again by itself.
                expanded = value;
                Expanding?.Invoke(this, value);
            }
        }

        /// <summary>
        /// The strips now shown: the master, then the others while expanded.
        /// </summary>
        public IEnumerable<ChannelPanel> ShownPanels
        {
            get
            {
                // The master strip is shown even while the group is collapsed.
                if (MasterPanel != null)
                    yield return MasterPanel;
                if (expanded)
                {
                    foreach (ChannelPanel panel in panels)
                        yield return panel;
                }
            }
        }

        public LxControl ExpandButton
        {
            // A zero CaptionHeight hides the button from Paint, but Layout still positions the
            // field.
            get { return CaptionHeight > 0 ? expandButton : null; }
        }

        public void AddPanel(ChannelPanel panel)
        {
            panels.Add(panel);
        }

        internal void Unbind()
        {
            if (bindingCollection != null)
                bindingCollection.RemoveAllBindings();
            foreach (ChannelPanel panel in panels)
                panel.Unbind();
            if (MasterPanel != null)
                MasterPanel.Unbind();
        }

        /// <summary>
        /// Places the group at (x, y); returns its size.
        /// </summary>
        internal Size Layout(int x, int y)
        {
            // Strips are spaced by HPadding. With x=0, the defaults and two strips 50 wide, they
            // go to 4 and 58, and right ends at 112. The height is the caption, the tallest strip
            // and a VPadding above and below.
            int right = x + HPadding;
            int height = 0;
            foreach (ChannelPanel panel in ShownPanels)
            {
                Size size = panel.Layout(right, y + CaptionHeight + VPadding);
                right += size.Width + HPadding;
                height = System.Math.Max(height, size.Height);
            }
            // The minimum width is x + CaptionHeight + HPadding (20 with the defaults), so an
            // empty or collapsed group still has room for the button.
            right = System.Math.Max(right, x + CaptionHeight + HPadding);
            Bounds = new Rectangle(x, y, right - x, CaptionHeight + height + 2 * VPadding);
            if (expandButton != null)
            {
                expandButton.Checked = !expanded;
                // The button is a square of caption height set into the caption's top-right
                // corner.
                expandButton.Location = new Point(right - CaptionHeight, y);
                expandButton.Size = new Size(CaptionHeight, CaptionHeight);
            }
            return Bounds.Size;
        }

        internal void Paint(Graphics g)
        {
            // The brush is created for each paint and disposed right after the fill.
            using (Brush brush = new SolidBrush(BackColor))
            {
                g.FillRectangle(brush, Bounds);
            }
            if (ShowFrame)
                g.DrawRectangle(SystemPens.ControlDarkDark, Bounds.X, Bounds.Y, Bounds.Width - 1, Bounds.Height - 1);
            foreach (ChannelPanel panel in ShownPanels)
                panel.Paint(g);
            if (ExpandButton != null)
                ExpandButton.Paint(g);
        }
    }
}
