/*
 * Supplies a ToolTip, its owner window and a settable current LxControl.
 */
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.LxControls
{
    public interface ILxControlToolTipProvider
    {
        ToolTip ToolTip { get; }
        LxControl CurrentVisualControl { get; set; }
        IWin32Window Window { get; }
    }
}
