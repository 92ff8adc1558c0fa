/*
 * Delegate type that passes the IDocument the factory has just created.
 */
namespace Dratavia.BRABEVIO.DocView
{
    public delegate void DocumentCreatedEvent(IDocument document);
}
