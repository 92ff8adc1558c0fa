using System.Collections.Generic;
using Dratavia.BRABEVIO.Util;
using Microsoft.Win32;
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
            Assert.Equal(new[] { "Line 1", "Mic 09", "Mic 9a", "mic 10" }, names);
            Assert.True(new VersionStringComparer().Compare("1.10", "1.9.0") > 0);
        }

        [Fact]
        public void RegistrySettingsSurviveSaveAndRead()
        {
            const string path = @"Software\Dratavia\PelnerexTests";
            RegistryPersistence saved = new RegistryPersistence(path);
            saved.AddSetting("Name", "Mic 1");
            saved.AddIntSetting("X", -5);
            saved.SaveSettings();

            RegistryPersistence read = new RegistryPersistence(path);
            read.ReadSettings();
            bool exists = false;
            Assert.Equal("Mic 1", read.GetSetting("Name"));
            Assert.Equal(-5, read.GetIntSetting("X", 7, ref exists));
            Assert.True(exists);
            Assert.Equal(7, read.GetIntSetting("Y", 7, ref exists));
            Assert.False(exists);
            Registry.CurrentUser.DeleteSubKeyTree(path);
        }
    }
}
