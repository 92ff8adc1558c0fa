using System.Drawing;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// Shows its text with a drop-down button; for a choice, the host lays the shared
    /// CustomComboBox of its ILxControlComboBoxProvider over it.
    /// </summary>
    public class LxComboBox : LxTextBox
    {
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            ControlPaint.DrawComboButton(g, ButtonBounds, ButtonState.Normal);
        }
    }
}
