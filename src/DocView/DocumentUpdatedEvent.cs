/*
 * Delegate type that passes the IDocument that has been updated.
 */
namespace Dratavia.BRABEVIO.DocView
{
    public delegate void DocumentUpdatedEvent(IDocument document);
}
