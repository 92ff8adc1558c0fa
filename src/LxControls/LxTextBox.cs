using System.Drawing;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// Shows its text in a box; for editing, the host lays the shared TextBox of its
    /// ILxControlTextBoxProvider over it.
    /// </summary>
    public class LxTextBox : LxControl
    {
        public override void Paint(Graphics g)
        {
            Rectangle box = Bounds;
            g.FillRectangle(SystemBrushes.Window, box);
            g.DrawRectangle(SystemPens.ControlDark, box.X, box.Y, box.Width - 1, box.Height - 1);
            TextRenderer.DrawText(g, Text, Control.DefaultFont, box, SystemColors.WindowText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// The place of a button drawn inside the right edge of the box.
        /// </summary>
        protected Rectangle ButtonBounds
        {
            get
            {
                int width = SystemInformation.VerticalScrollBarWidth;
                return new Rectangle(Bounds.Right - width - 1, Bounds.Y + 1, width, Bounds.Height - 2);
            }
        }
    }
}
