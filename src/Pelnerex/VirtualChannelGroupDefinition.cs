namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A group that channels made from a definition join; it is made when missing.
    /// </summary>
    public class VirtualChannelGroupDefinition
    {
        public readonly string Name;
        public readonly bool Expanded;

        public VirtualChannelGroupDefinition(string name, bool expanded)
        {
            Name = name;
            Expanded = expanded;
        }
    }
}
