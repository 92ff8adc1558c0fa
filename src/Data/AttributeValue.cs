/*
 * Wraps one primitive value whose type is fixed by the first value that has one. Doubles and
 * decimals are stored as float; longs, shorts, bytes and uints as int; strings, ints, floats and
 * bools keep their type. Every later SetValue converts to that type, using the invariant culture
 * for text, so the same code reads values from controls, files and the device. Any other value
 * stays untyped (Void), and the next value set can retype it.
 */
using System;
using System.Globalization;

namespace Dratavia.BRABEVIO.Data
{
    /// <summary>
    /// A primitive value with its type. A value set later is converted to the type the value
    /// already has, so a bool attribute stays a bool whatever a control or the device hands in.
    /// </summary>
    public class AttributeValue : IAttributeValue
    {
        private object primitiveValue;
        private AttributeValueType typeOfValue;

        public AttributeValue(object val)
        {
            primitiveValue = Normalize(val);
            typeOfValue = TypeOf(primitiveValue);
        }

        public object PrimitiveValue
        {
            get { return primitiveValue; }
            set { SetValue(value); }
        }

        public AttributeValueType TypeOfValue
        {
            get { return typeOfValue; }
        }

        public void SetValue(Object val)
        {
            // An untyped value takes the new value's type, so a value created with null is typed
            // by its first real value.
            if (typeOfValue == AttributeValueType.Void)
            {
                primitiveValue = Normalize(val);
                typeOfValue = TypeOf(primitiveValue);
            }
            else
            {
                primitiveValue = Convert(val, typeOfValue);
            }
        }

        public String ToInvariantString()
        {
            return ToInvariantString(primitiveValue);
        }

        /// <summary>
        /// Booleans are written as 1 and 0, numbers in the invariant culture.
        /// </summary>
        public static string ToInvariantString(object val)
        {
            // Null becomes an empty string rather than failing.
            if (val == null)
                return string.Empty;
            if (val is bool)
                return (bool)val ? "1" : "0";
            // The round-trip format keeps every digit a float needs to read back as the same
            // value.
            if (val is float)
                return ((float)val).ToString("R", CultureInfo.InvariantCulture);
            return System.Convert.ToString(val, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a value from a control, a file or the device to the given type.
        /// </summary>
        public static object Convert(object val, AttributeValueType type)
        {
            string text = val as string;
            switch (type)
            {
                case AttributeValueType.Boolean:
                    if (text != null)
                        return text.Trim() == "1" || string.Equals(text.Trim(), "true", StringComparison.OrdinalIgnoreCase);
                    // Null gives false; any non-zero number gives true.
                    return val != null && System.Convert.ToDouble(val, CultureInfo.InvariantCulture) != 0;
                case AttributeValueType.Int:
                    if (text != null)
                        return (int)Math.Round(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
                    return val is bool ? ((bool)val ? 1 : 0) : (int)Math.Round(System.Convert.ToDouble(val, CultureInfo.InvariantCulture));
                case AttributeValueType.Float:
                    if (text != null)
                        return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                    return val is bool ? ((bool)val ? 1f : 0f) : System.Convert.ToSingle(val, CultureInfo.InvariantCulture);
                case AttributeValueType.String:
                    // Non-strings go through ToInvariantString, so true becomes "1" and null
                    // becomes an empty string.
                    return val is string ? val : ToInvariantString(val);
                default:
                    // An untyped value passes through unchanged.
                    return val;
            }
        }

        private static object Normalize(object val)
        {
            // Narrowed so the typed cases only need float; a double beyond float range turns into
            // infinity.
            if (val is double || val is decimal)
                return System.Convert.ToSingle(val, CultureInfo.InvariantCulture);
            // Narrowed to int; a long or uint beyond int range throws OverflowException.
            if (val is long || val is short || val is byte || val is uint)
                return System.Convert.ToInt32(val, CultureInfo.InvariantCulture);
            return val;
        }

        private static AttributeValueType TypeOf(object val)
        {
            if (val is string) return AttributeValueType.String;
            if (val is int) return AttributeValueType.Int;
            if (val is float) return AttributeValueType.Float;
            if (val is bool) return AttributeValueType.Boolean;
            return AttributeValueType.Void;
        }

        public override string ToString()
        {
            return ToInvariantString();
        }
    }
}
