/*
 * Carries a sending document, a NotificationMessage and an untyped parameter array.
 */
using System;

namespace Dratavia.BRABEVIO.DocView
{
    public interface INotification
    {
        IDocument Sender { get; set; }
        NotificationMessage Message { get; set; }
        Object[] Parameters { get; set; }
    }
}
