using Dratavia.BRABEVIO.Commands;

namespace Dratavia.BRABEVIO.Comm
{
    /// <summary>
    /// A unit that answered discovery: its system name, the address to connect to (IP address, or
    /// serial port name), bus ID, serial number (hexadecimal text), device type and plug-in card
    /// type (empty when unknown or without a card).
    /// </summary>
    public class DiscoveredDevice
    {
        public const string ReplyName = "device";

        public DiscoveredDevice(string systemName, string address, int busID, string serialNumber, bool isSerial, string deviceType = "", string pluginType = "")
        {
            SystemName = systemName;
            Address = address;
            BusID = busID;
            SerialNumber = serialNumber;
            IsSerial = isSerial;
            DeviceType = deviceType;
            PluginType = pluginType;
        }

        public string SystemName { get; private set; }
        public string Address { get; private set; }
        public int BusID { get; private set; }
        public string SerialNumber { get; private set; }
        public bool IsSerial { get; private set; }
        public string DeviceType { get; private set; }
        public string PluginType { get; private set; }

        /// <summary>
        /// Reads a reply line `device "system name" busID serialNumber ["type" "plug-in card"]`; null
        /// when it is not one.
        /// </summary>
        public static DiscoveredDevice Parse(string reply, string address, bool isSerial)
        {
            SerendipityCommandParser parser = new SerendipityCommandParser();
            SerendipityCommand command = new SerendipityCommand();
            int busID;
            parser.AddHandler(ReplyName, new SerendipityCommandHandler(delegate { return ParseResult.Success; }, SerendipityCommandArgumentType.UserString));
            if (parser.Parse(reply, null, command) != ParseResult.Success || command.CommandName != ReplyName
                || (command.Tokens.Count != 3 && command.Tokens.Count != 5) || !int.TryParse(command.Tokens[1].Value, out busID))
                return null;
            return new DiscoveredDevice(command.Tokens[0].Value, address, busID, command.Tokens[2].Value, isSerial,
                command.Tokens.Count > 3 ? command.Tokens[3].Value : string.Empty, command.Tokens.Count > 3 ? command.Tokens[4].Value : string.Empty);
        }
    }
}
