/*
 * Supplies a NumericUpDown, plus a settable reference to the current LxNumericUpDown.
 */
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.LxControls
{
    public interface ILxControlNumericUpDownProvider
    {
        NumericUpDown NumericUpDown { get; }
        LxNumericUpDown CurrentVisualNumericUpDown { get; set; }
    }
}
