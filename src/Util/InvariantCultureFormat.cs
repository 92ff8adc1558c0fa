using System.Globalization;

namespace Dratavia.BRABEVIO.Util
{
    /// <summary>
    /// Number text in the invariant culture, as the device protocol and the data files write it.
    /// </summary>
    public static class InvariantCultureFormat
    {
        public static float ParseFloat(string text)
        {
            return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static int ParseInt(string text)
        {
            return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static bool TryParseInt(string text, out int value)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        public static string IntToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
