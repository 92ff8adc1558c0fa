/*
 * Delegate type that passes the IView the factory has destroyed.
 */
namespace Dratavia.BRABEVIO.DocView
{
    public delegate void ViewDestroyedEvent(IView view);
}
