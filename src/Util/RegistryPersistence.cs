using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;

namespace Dratavia.BRABEVIO.Util
{
    /// <summary>
    /// Named string settings kept under a key of HKEY_CURRENT_USER. AddSetting and GetSetting work
    /// on the copy in memory; ReadSettings loads it from the key and SaveSettings writes it back.
    /// </summary>
    public class RegistryPersistence
    {
        private readonly string registryPath;
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        public RegistryPersistence(string registryPath)
        {
            this.registryPath = registryPath;
        }

        public void AddSetting(string name, string value)
        {
            settings[name] = value;
        }

        public void AddIntSetting(string name, int value)
        {
            AddSetting(name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns null for a setting that was neither added nor read.
        /// </summary>
        public string GetSetting(string name)
        {
            string value;
            settings.TryGetValue(name, out value);
            return value;
        }

        /// <summary>
        /// Sets valueExists to whether the setting is there and is an integer; if not, returns
        /// defaultValue.
        /// </summary>
        public int GetIntSetting(string name, int defaultValue, ref bool valueExists)
        {
            int value;
            valueExists = int.TryParse(GetSetting(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return valueExists ? value : defaultValue;
        }

        /// <summary>
        /// A key that does not exist yet reads as no settings.
        /// </summary>
        public void ReadSettings()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath))
            {
                if (key != null)
                {
                    foreach (string name in key.GetValueNames())
                    {
                        settings[name] = key.GetValue(name).ToString();
                    }
                }
            }
        }

        public void SaveSettings()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryPath))
            {
                foreach (KeyValuePair<string, string> setting in settings)
                {
                    key.SetValue(setting.Key, setting.Value);
                }
            }
        }
    }
}
