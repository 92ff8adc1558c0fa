namespace Dratavia.BRABEVIO.Devices
{
    /// <summary>
    /// A device of the chain, or a device type to choose, with the channels it offers.
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// The type name, e.g. "C12".
        /// </summary>
        string DeviceType { get; }
        /// <summary>
        /// The plug-in card type name, or an empty string without a card.
        /// </summary>
        string PluginType { get; }
        /// <summary>
        /// The position in the chain, 1 for the first device; 0 for a type not in a chain.
        /// </summary>
        int BusID { get; }
        /// <summary>
        /// How many channels of a kind the device offers, the plug-in card's included.
        /// </summary>
        int Capacity(PhysicalChannelType pcType);
    }
}
