/*
 * Hosts a PanelGrid in a scrolling panel and keeps the grid's ViewportRectangle equal to the part
 * in view, recomputing it whenever the grid moves or resizes or the panel resizes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A scrolling panel holding a PanelGrid; the grid's ViewportRectangle follows the part of it
    /// in view.
    /// </summary>
    public class ScrollablePanelGrid : Panel
    {
        private PanelGrid panelGrid = new PanelGrid();

        public ScrollablePanelGrid()
        {
            Controls.Add(panelGrid);
            panelGrid.LocationChanged += delegate { UpdateViewport(); };
            panelGrid.Resize += delegate { UpdateViewport(); };
        }

        public PanelGrid PanelGrid
        {
            get { return panelGrid; }
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            UpdateViewport();
        }

        private void UpdateViewport()
        {
            // Scrolling moves the grid to negative offsets, so negating them gives the visible
            // origin in grid coordinates: Left -120 and Top -40 in a 300x200 client area give
            // (120, 40, 300, 200).
            panelGrid.ViewportRectangle = new Rectangle(-panelGrid.Left, -panelGrid.Top, ClientSize.Width, ClientSize.Height);
        }
    }
}
