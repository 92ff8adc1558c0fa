using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The root document: the program's constants and colours, the options (kept in the
    /// registry) and the system messages. A changed option is saved and announced to every
    /// document and view.
    /// </summary>
    public class Application : DocumentImpl
    {
        public static readonly string SettingsRegKeyBase = @"Software\Dratavia\Pelnerex";
        public static readonly string CommandDefinitionFilename =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CommandDefinitions.xml");
        public static readonly string AddressBookDefaultPath = Path.Combine(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Pelnerex"), "addrbook.xml");
        public static readonly string MinValidProjectVersion = "1.0.0.0";
        public static readonly string HDXCodecName = "HDX Codec";
        public static readonly string MicsGroupName = "Mics";

        public static readonly Color PanelColor = Color.FromArgb(212, 208, 200);
        public static readonly Color GroupPanelColor = Color.FromArgb(176, 196, 222);
        public static readonly Color InputPanelColor = Color.FromArgb(200, 220, 200);
        public static readonly Color OutputPanelColor = Color.FromArgb(220, 205, 190);
        public static readonly Color SubmixPanelColor = Color.FromArgb(215, 200, 225);
        public static readonly Color SubPanelColor = Color.FromArgb(236, 233, 216);
        public static readonly Color SubPanelDisabledColor = Color.FromArgb(190, 190, 190);
        public static readonly Color InputSubPanelCaptionColor = Color.FromArgb(90, 120, 90);
        public static readonly Color InputSubPanelCaptionTextColor = Color.White;
        public static readonly Color ChannelLabelColor = Color.FromArgb(250, 250, 240);
        public static readonly Color HighlightedCrosspointColor = Color.FromArgb(255, 230, 120);
        public static readonly Color MuteLEDColor = Color.Red;
        public static readonly Color ConsoleOnlineColor = Color.LimeGreen;

        private static readonly string optionsRegKey = SettingsRegKeyBase + @"\Options";

        /// <summary>
        /// The options with their defaults, and the message that announces a change of each.
        /// </summary>
        private static readonly object[][] options = new object[][]
        {
            new object[] { "HideMutedCrosspoints", false, NotificationMessage.MatrixHideMutedCrosspoints },
            new object[] { "EnableMatrixRouting", true, NotificationMessage.Noop },
            new object[] { "EnableMeters", true, NotificationMessage.MetersGlobalEnable },
            new object[] { "EnablePeakMeters", true, NotificationMessage.MetersGlobalPeakEnable },
            new object[] { "EnableNetworkDiscovery", true, NotificationMessage.DiscoveryEnableNetwork },
            new object[] { "EnableSerialDiscovery", true, NotificationMessage.DiscoveryEnableSerial },
            new object[] { "EnableDeviceInfoPolling", true, NotificationMessage.DeviceInfoPollingEnable },
            new object[] { "EnableTelephonyInfoPolling", true, NotificationMessage.TelephonyInfoPollingEnable },
            new object[] { "EnableCustomAddressBookPath", false, NotificationMessage.AddressBookCustomPathEnable },
            new object[] { "CustomAddressBookPath", string.Empty, NotificationMessage.AddressBookCustomPathChanged },
            new object[] { "PresetRecorderStoreOnlyFinalParameterValues", true, NotificationMessage.PresetRecorderStoreOnlyFinalParameterValues },
        };

        private List<SystemMessage> systemMessages = new List<SystemMessage>();
        private DeviceDiscovery discovery;

        public Application()
        {
            RegistryPersistence settings = new RegistryPersistence(optionsRegKey);
            settings.ReadSettings();
            foreach (object[] option in options)
            {
                AttributeStore.AddAttribute((string)option[0], option[1]);
                string saved = settings.GetSetting((string)option[0]);
                if (saved != null)
                    AttributeStore.SetValue((string)option[0], saved);
            }
            AttributeStore.IsDirty = false;
            AttributeStore.AttributeChanged += new AttributeChangedEvent(AttributeStore_AttributeChanged);

            // The beacon goes to the address and UDP port in SettingsRegKeyBase\Connect (DiscoveryAddress, DiscoveryPort).
            RegistryPersistence connect = new RegistryPersistence(SettingsRegKeyBase + @"\Connect");
            connect.ReadSettings();
            bool exists = false;
            discovery = new DeviceDiscovery(IPAddress.Parse(connect.GetSetting("DiscoveryAddress") ?? "127.0.0.1"), connect.GetIntSetting("DiscoveryPort", 7001, ref exists));
            discovery.UDPDiscoveryBegin += delegate(IPAddress address) { SendNotify(NotificationMessage.DiscoveryUDPStarted, new object[] { address }); };
            discovery.UDPDiscoveryEnd += delegate(bool canceled) { SendNotify(NotificationMessage.DiscoveryUDPFinished, new object[] { canceled }); };
            discovery.RS232DiscoveryBegin += delegate(string portName) { SendNotify(NotificationMessage.DiscoveryRS232Started, new object[] { portName }); };
            discovery.RS232DiscoveryEnd += delegate(bool canceled) { SendNotify(NotificationMessage.DiscoveryRS232Finished, new object[] { canceled }); };
            discovery.DeviceDiscovered += delegate(DiscoveredDevice device)
            {
                SendNotify(device.IsSerial ? NotificationMessage.DiscoveryRS232FoundDevice : NotificationMessage.DiscoveryUDPFoundDevice, new object[] { device });
            };
        }

        /// <summary>
        /// The address book file: the custom path when that option is on, else the default.
        /// </summary>
        public string AddressBookPath
        {
            get
            {
                string custom = (string)AttributeStore.GetValue("CustomAddressBookPath");
                if ((bool)AttributeStore.GetValue("EnableCustomAddressBookPath") && custom != string.Empty)
                    return custom;
                return AddressBookDefaultPath;
            }
        }

        /// <summary>
        /// The system messages in the order they came.
        /// </summary>
        public List<SystemMessage> SystemMessages
        {
            get { return systemMessages; }
        }

        protected override void OnNotify(INotification notification)
        {
            if (notification.Message == NotificationMessage.SystemMessage)
                systemMessages.Add((SystemMessage)notification.Parameters[0]);
            else if (notification.Message == NotificationMessage.DiscoverySendBeacon)
                discovery.Start((bool)AttributeStore.GetValue("EnableNetworkDiscovery"), (bool)AttributeStore.GetValue("EnableSerialDiscovery"));
            else if (notification.Message == NotificationMessage.DiscoveryCancel)
                discovery.Cancel();
        }

        /// <summary>
        /// Connects to an address in the connect argument's form (a network address, or
        /// "COM3,115200,1"): makes the comm port under this document and brings it online.
        /// </summary>
        public CommPortImpl ConnectToAddress(string address)
        {
            CommandLineConnectParser parsed = new CommandLineConnectParser(address);
            CommPortImpl port = (CommPortImpl)factory.CreateDocument(parsed.IsSerial ? "RS232CommPort" : "NetworkCommPort", this);
            if (parsed.IsSerial)
            {
                port.AttributeStore.SetValue("PortName", parsed.SerialPort);
                port.AttributeStore.SetValue("BaudRate", parsed.BaudRate);
                port.AttributeStore.SetValue("FlowControl", parsed.FlowControl);
            }
            else
                port.AttributeStore.SetValue("Address", address);
            port.ApplySettings();
            port.StartTransport(true);
            return port;
        }

        private void AttributeStore_AttributeChanged(IAttributeStore attributeStore, IAttribute att, bool isDeviceUpdate)
        {
            foreach (object[] option in options)
            {
                if ((string)option[0] != att.Name)
                    continue;
                RegistryPersistence settings = new RegistryPersistence(optionsRegKey);
                settings.ReadSettings();
                settings.AddSetting(att.Name, att.Value.ToInvariantString());
                settings.SaveSettings();
                NotificationMessage message = (NotificationMessage)option[2];
                if (message != NotificationMessage.Noop)
                    SendNotify(message, new object[] { att.Value.PrimitiveValue });
            }
        }
    }
}
