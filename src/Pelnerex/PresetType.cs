namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A full preset holds every setting; a normal (device partial) preset the settings recorded
    /// into it; a logic preset is made for system events.
    /// </summary>
    public enum PresetType
    {
        Full,
        Normal,
        Logic,
        DevicePartialPreset = Normal,
    }
}
