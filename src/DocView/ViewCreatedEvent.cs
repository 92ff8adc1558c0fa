/*
 * Delegate type that passes the IView the factory has just created.
 */
namespace Dratavia.BRABEVIO.DocView
{
    public delegate void ViewCreatedEvent(IView view);
}
