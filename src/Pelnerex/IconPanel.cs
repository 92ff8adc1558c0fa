/*
 * A panel that draws an assignable icon stretched over its whole client area, and redraws whenever
 * a new icon is set.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    using System.Drawing;
    using System.Windows.Forms;

    public class IconPanel : Panel
    {
        private Icon icon;

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint comes first so the icon is drawn over the panel's background.
            base.OnPaint(e);

            if (this.icon != null)
            {
                e.Graphics.DrawIcon(this.icon , this.ClientRectangle);
            }
        }

        public Icon Icon
        {
            get
            {
                return this.icon;
            }
            set 
            {
                this.icon = value;
                // Queues a repaint so the new icon appears, or the old one disappears when null is
                // assigned.
                this.Invalidate();
            }
        }
    }
}
