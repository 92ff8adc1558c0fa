/*
 * Holds one channel strip's subpanels in insertion order and the binding collection that ties
 * their controls to the channel's attribute store. Layout stacks the subpanels downward and
 * records Bounds, which Paint then fills with BackColor before each subpanel draws itself. Unbind
 * removes all bindings made through the collection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// One channel strip in a group panel: its subpanels stacked from the top, SubPanelWidth wide.
    /// BindControls must come before the subpanels are added; their controls bind through it.
    /// </summary>
    public class ChannelPanel
    {
        private ChannelGroupPanel groupPanel;
        private List<ChannelSubPanel> subPanels = new List<ChannelSubPanel>();
        private BindingCollection bindingCollection;
        private Font subPanelFont;

        public ChannelPanel(ChannelGroupPanel groupPanel)
        {
            this.groupPanel = groupPanel;
        }

        public int HPadding { get; set; } = 2;

        public int VPadding { get; set; } = 2;

        public int SubPanelWidth { get; set; } = 80;

        public Color BackColor { get; set; } = Application.PanelColor;

        public Font Font { get; set; } = Control.DefaultFont;

        public Font MeterScaleFont { get; set; }

        public Font SubPanelFont
        {
            // The font falls back in order: the font set on this strip, then the grid's subpanel
            // font, then this strip's Font.
            get { return subPanelFont ?? groupPanel.PanelGrid.SubPanelFont ?? Font; }
            set { subPanelFont = value; }
        }

        public List<ChannelSubPanel> SubPanels
        {
            get { return subPanels; }
        }

        public BindingCollection BindingCollection
        {
            get { return bindingCollection; }
        }

        public Rectangle Bounds { get; private set; }

        public void BindControls(IAttributeStore attributeStore)
        {
            // Bindings are marshalled through the group panel's invoke target; calling this again
            // replaces the collection without removing the old bindings.
            bindingCollection = new BindingCollection(attributeStore, groupPanel.InvokeTarget);
        }

        public void AddSubPanel(ChannelSubPanel subPanel)
        {
            subPanels.Add(subPanel);
        }

        internal void Unbind()
        {
            // Does nothing if BindControls has not run yet.
            if (bindingCollection != null)
                bindingCollection.RemoveAllBindings();
        }

        /// <summary>
        /// Places the strip at (x, y); returns its size.
        /// </summary>
        internal Size Layout(int x, int y)
        {
            // With VPadding 2 and subpanels 20 and 30 high at y = 0, bottom goes 2, then 24, then
            // 56, so the height is 56.
            int bottom = y + VPadding;
            foreach (ChannelSubPanel subPanel in subPanels)
            {
                bottom += subPanel.Layout(x + HPadding, bottom, SubPanelWidth) + VPadding;
            }
            // Width adds HPadding on both sides, so the default is 80 + 4 = 84.
            Bounds = new Rectangle(x, y, SubPanelWidth + 2 * HPadding, bottom - y);
            return Bounds.Size;
        }

        internal void Paint(Graphics g)
        {
            // The background is filled first so that the subpanels paint over it.
            using (Brush brush = new SolidBrush(BackColor))
            {
                g.FillRectangle(brush, Bounds);
            }
            foreach (ChannelSubPanel subPanel in subPanels)
            {
                subPanel.Paint(g);
            }
        }
    }
}
