namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A named set of parameter values, held as &lt;parameters&gt;&lt;parameter name action
    /// value channel1 channel2 index1 .../&gt;&lt;/parameters&gt;.
    /// </summary>
    public class Preset
    {
        private string name;
        private string xml;
        private PresetType presetType = PresetType.Normal;
        private bool globalMute;

        public Preset(string name, string xml)
        {
            this.name = name;
            this.xml = xml;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Xml
        {
            get { return xml; }
            set { xml = value; }
        }

        public PresetType PresetType
        {
            get { return presetType; }
            set { presetType = value; }
        }

        /// <summary>
        /// Whether running the preset also sets the global mute.
        /// </summary>
        public bool GlobalMute
        {
            get { return globalMute; }
            set { globalMute = value; }
        }
    }
}
