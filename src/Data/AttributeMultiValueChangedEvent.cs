/*
 * Delegate type that reports an attribute's multi-value state change, with its store.
 */
namespace Dratavia.BRABEVIO.Data
{
    public delegate void AttributeMultiValueChangedEvent(IAttributeStore attributeStore, IAttribute att, bool hasMultiValue);
}
