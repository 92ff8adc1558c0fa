/*
 * Delegate type for an attribute change, carrying the store, the attribute and an isDeviceUpdate
 * flag.
 */
using System;

namespace Dratavia.BRABEVIO.Data
{
    public delegate void AttributeChangedEvent(IAttributeStore attributeStore, IAttribute att, Boolean isDeviceUpdate);
}
