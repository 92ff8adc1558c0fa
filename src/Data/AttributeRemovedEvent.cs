/*
 * Delegate type that passes the store and the attribute that was removed.
 */
namespace Dratavia.BRABEVIO.Data
{
    public delegate void AttributeRemovedEvent(IAttributeStore attributeStore, IAttribute att);
}
