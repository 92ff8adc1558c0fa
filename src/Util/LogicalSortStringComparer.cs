using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Util
{
    /// <summary>
    /// Sorts strings in logical order (see StringComparison.LogicalStringCompare).
    /// </summary>
    public class LogicalSortStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return StringComparison.LogicalStringCompare(x, y);
        }
    }
}
