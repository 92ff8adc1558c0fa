/*
 * Supplies a CustomComboBox, plus a settable reference to the current LxComboBox.
 */
using Dratavia.BRABEVIO.Controls;

namespace Dratavia.BRABEVIO.LxControls
{
    public interface ILxControlComboBoxProvider
    {
        CustomComboBox ComboBox { get; }
        LxComboBox CurrentVisualComboBox { get; set; }
    }
}
