/*
 * Wraps an attribute value as an untyped object, with its AttributeValueType and an
 * invariant-string form.
 */
using System;

namespace Dratavia.BRABEVIO.Data
{
	public interface IAttributeValue
	{
		object PrimitiveValue { get; set; }
        AttributeValueType TypeOfValue { get; }

        void SetValue(Object val);
		String ToInvariantString();
	}
}
