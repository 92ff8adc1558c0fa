/*
 * Lists the dialog outcomes a view reports through IView.ViewDialogResult; Abort, not None, is
 * value 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.DocView
{
    [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames", MessageId = "Retry")]
    public enum ViewDialogResult
    {
        Abort,
        Cancel,
        Ignore,
        No,
        None,
        OK, 
        Retry,
        Yes
    }
}
