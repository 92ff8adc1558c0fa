namespace Dratavia.BRABEVIO.Util
{
    /// <summary>
    /// String orders for lists shown to the user.
    /// </summary>
    public static class StringComparison
    {
        /// <summary>
        /// Orders runs of digits by their value and other characters ignoring case, so "Mic 2"
        /// comes before "Mic 10".
        /// </summary>
        public static int LogicalStringCompare(string x, string y)
        {
            int i = 0;
            int j = 0;
            while (i < x.Length && j < y.Length)
            {
                int result;
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i;
                    int startY = j;
                    while (i < x.Length && char.IsDigit(x[i]))
                    {
                        i++;
                    }
                    while (j < y.Length && char.IsDigit(y[j]))
                    {
                        j++;
                    }
                    result = HexadecimalStringCompare(x.Substring(startX, i - startX), y.Substring(startY, j - startY));
                }
                else
                {
                    result = char.ToUpperInvariant(x[i++]).CompareTo(char.ToUpperInvariant(y[j++]));
                }
                if (result != 0)
                {
                    return result;
                }
            }
            return (x.Length - i).CompareTo(y.Length - j);
        }

        /// <summary>
        /// Orders hexadecimal numbers by value: leading zeros are ignored and the longer number
        /// is the greater, so "0A" comes after "9".
        /// </summary>
        public static int HexadecimalStringCompare(string x, string y)
        {
            x = x.TrimStart('0');
            y = y.TrimStart('0');
            int result = x.Length.CompareTo(y.Length);
            return result != 0 ? result : string.Compare(x, y, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
