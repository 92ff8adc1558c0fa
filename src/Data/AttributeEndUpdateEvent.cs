/*
 * Delegate type that passes the attribute store and the attribute whose update ends.
 */
namespace Dratavia.BRABEVIO.Data
{
    public delegate void AttributeEndUpdateEvent(IAttributeStore attributeStore, IAttribute att);
}
