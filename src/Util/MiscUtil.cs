using System;

namespace Dratavia.BRABEVIO.Util
{
    /// <summary>
    /// Small conversions shared by the readers of data files.
    /// </summary>
    public static class MiscUtil
    {
        /// <summary>
        /// "1" and "true" (any case) give true; anything else, null included, gives false.
        /// </summary>
        public static bool BoolFromString(string text)
        {
            return text == "1" || string.Equals(text, "true", System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
