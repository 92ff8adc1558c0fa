/*
 * Delegate type that passes the store and the attribute that was queried.
 */
namespace Dratavia.BRABEVIO.Data
{
    public delegate void AttributeQueriedEvent(IAttributeStore attributeStore, IAttribute att);
}
