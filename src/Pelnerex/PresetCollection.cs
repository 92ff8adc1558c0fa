using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The presets of a device chain by name, in the order they were first saved.
    /// </summary>
    public class PresetCollection : List<Preset>
    {
        /// <summary>
        /// The name itself when free, else the name with the first free number from 2.
        /// </summary>
        public string GetFreePresetName(string baseName)
        {
            string name = baseName;
            for (int n = 2; PresetExists(name); n++)
                name = baseName + " " + n;
            return name;
        }

        public bool PresetExists(string name)
        {
            return GetPreset(name) != null;
        }

        /// <summary>
        /// Null for a name no preset has, null included.
        /// </summary>
        public Preset GetPreset(string name)
        {
            return Find(delegate(Preset p) { return p.Name == name; });
        }

        /// <summary>
        /// Replaces the preset of that name, or adds one.
        /// </summary>
        public void SavePreset(string name, PresetType presetType, bool globalMute, string xml)
        {
            Preset preset = GetPreset(name);
            if (preset == null)
            {
                preset = new Preset(name, xml);
                Add(preset);
            }
            preset.Xml = xml;
            preset.PresetType = presetType;
            preset.GlobalMute = globalMute;
        }
    }
}
