/*
 * Chooses how ShowView displays a view; Nonmodal is 0 and the default.
 */
namespace Dratavia.BRABEVIO.DocView
{
    public enum ShowViewMode
    {
        Nonmodal,
        Modal
    }
}
