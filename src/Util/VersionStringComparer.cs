using System;
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Util
{
    /// <summary>
    /// Compares dotted version strings part by part by value; a missing part counts as 0, so
    /// "1.3" equals "1.3.0" and "1.10.0" is above "1.9.0".
    /// </summary>
    public class VersionStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            string[] xParts = x.Split('.');
            string[] yParts = y.Split('.');
            for (int i = 0; i < Math.Max(xParts.Length, yParts.Length); i++)
            {
                int result = StringComparison.LogicalStringCompare(i < xParts.Length ? xParts[i] : "0", i < yParts.Length ? yParts[i] : "0");
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }
    }
}
