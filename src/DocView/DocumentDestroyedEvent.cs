/*
 * Delegate type that passes the IDocument the factory has destroyed.
 */
namespace Dratavia.BRABEVIO.DocView
{
    public delegate void DocumentDestroyedEvent(IDocument document);
}
