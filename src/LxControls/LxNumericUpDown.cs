using System.Drawing;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// Shows its value as text with up and down buttons; for editing, the host lays the shared
    /// NumericUpDown of its ILxControlNumericUpDownProvider over it.
    /// </summary>
    public class LxNumericUpDown : LxTextBox
    {
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            Rectangle up = ButtonBounds;
            up.Height /= 2;
            ControlPaint.DrawScrollButton(g, up, ScrollButton.Up, ButtonState.Normal);
            up.Y += up.Height;
            ControlPaint.DrawScrollButton(g, up, ScrollButton.Down, ButtonState.Normal);
        }
    }
}
