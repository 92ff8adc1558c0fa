/*
 * Checks that the logical comparer orders text by the numeric value of digit runs and that the
 * version comparer does the same for each version part.
 */
using System.Collections.Generic;
using Dratavia.BRABEVIO.Util;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class UtilTests
    {
        [Fact]
        public void LogicalSortOrdersDigitRunsByValue()
        {
            List<string> names = new List<string> { "mic 10", "Mic 9a", "Line 1", "Mic 09" };
            names.Sort(new LogicalSortStringComparer());
            // "mic 10" comes after "Mic 9a", so letter case does not split the names apart. The
            // digit runs rank 9 below 10.
            Assert.Equal(new[] { "Line 1", "Mic 09", "Mic 9a", "mic 10" }, names);
            Assert.True(new VersionStringComparer().Compare("1.10", "1.9.0") > 0);
        }
    }
}
