using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A link to a unit over TCP: its address and TCP port are settings; the port's default comes
    /// from the registry value TcpPort under SettingsRegKeyBase\Connect, else 7000.
    /// </summary>
    public class NetworkCommPort : CommPortImpl
    {
        public NetworkCommPort()
        {
            RegistryPersistence settings = new RegistryPersistence(Application.SettingsRegKeyBase + @"\Connect");
            settings.ReadSettings();
            bool exists = false;
            AttributeStore.AddAttribute("Address", string.Empty);
            AttributeStore.AddAttribute("TcpPort", settings.GetIntSetting("TcpPort", 7000, ref exists));
            AttributeStore.SetValue("DisplayName", "Network Port");
        }

        public override void ApplySettings()
        {
            string address = (string)AttributeStore.GetValue("Address");
            int tcpPort = (int)AttributeStore.GetValue("TcpPort");
            SetTransport(new TcpTransport(address, tcpPort), defaultEncoding);
            AttributeStore.SetValue("SettingsText", address + ":" + tcpPort);
            base.ApplySettings();
        }
    }
}
