/*
 * Delegate type that delivers an INotification to document and view subscribers.
 */
namespace Dratavia.BRABEVIO.DocView
{
    public delegate void DocViewNotificationEvent(INotification notification);
}
