/*
 * Plain data holder for one sub-entry, pairing a caption with an array of virtual channel
 * definitions and a count limit.
 */
namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
    public class ChannelEditSubMenuItem
    {
        public string Caption;
        public VirtualChannelDefinition[] VirtualChannelDefinitions;
        public int MaxCount;
        public bool Enabled;

        public ChannelEditSubMenuItem(string caption, VirtualChannelDefinition[] vcDefs, int maxCount)
        {
            Caption = caption;
            VirtualChannelDefinitions = vcDefs;
            MaxCount = maxCount;
            // Enabled is not a constructor parameter, so every new sub-entry starts enabled.
            Enabled = true;
        }
    }
}
