/*
 * Delegate type that passes the attribute store and the attribute whose update begins.
 */
namespace Dratavia.BRABEVIO.Data
{
    public delegate void AttributeBeginUpdateEvent(IAttributeStore attributeStore, IAttribute att);
}
