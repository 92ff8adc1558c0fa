using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;
using Dratavia.BRABEVIO.Xml;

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
        private List<DiscoveredDevice> found = new List<DiscoveredDevice>();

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
            MatrixCrosspointFactory.Instance.EnableCrosspointRouting = (bool)AttributeStore.GetValue("EnableMatrixRouting");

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
                lock (found) found.Add(device);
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
        /// The open project, a child of the root document.
        /// </summary>
        public static Project CurrentProject
        {
            get
            {
                IDocument root = DocViewFactory.Instance.Root;
                return root == null ? null : root.Children.Values.OfType<Project>().FirstOrDefault();
            }
        }

        /// <summary>
        /// The first device chain of the open project.
        /// </summary>
        public static DeviceChain CurrentDeviceChain
        {
            get { return CurrentProject == null ? null : CurrentProject.DeviceChains.Values.OfType<DeviceChain>().FirstOrDefault(); }
        }

        /// <summary>
        /// Replaces the open project with a new one holding one device chain.
        /// </summary>
        public Project NewProject()
        {
            Project project = (Project)factory.CreateDocument("Project", this);
            project.DisplayName = "Untitled";
            factory.CreateDocument("DeviceChain", project);
            CloseOtherProjects(project);
            return project;
        }

        private void CloseOtherProjects(Project project)
        {
            foreach (IDocument doc in Children.Values.Where(doc => doc is Project && doc != project).ToList())
            {
                foreach (DeviceChain chain in ((Project)doc).DeviceChains.Values.OfType<DeviceChain>())
                    chain.UndefineDesign();
                ((Project)doc).StartAllTransports(false);
                factory.DestroyDocument(doc);
            }
        }

        /// <summary>
        /// Opens a project file in place of the open project. Returns null when done, else why
        /// not: no file name, a file that cannot be read as a project, or a project saved by a
        /// version older than MinValidProjectVersion. Opened while the current chain is online, the
        /// project takes its device (see TakeDevice).
        /// </summary>
        public string OpenProject(string path)
        {
            if (path == null || path.Trim() == string.Empty)
                return "No file name was given.";
            DeviceChain current = CurrentDeviceChain;
            string device = current.CommPort != null && current.CommPort.Online ? current.DesignDevice : null;
            Project project = (Project)factory.CreateDocument("Project", this);
            project.DisplayName = Path.GetFileNameWithoutExtension(path);
            string error = null;
            try
            {
                using (FileStream stream = File.OpenRead(path))
                    new ProjectSerializer(project, factory).ReadFromXml(new XmlStreamReader(stream), null);
                if (!project.IsVersionValid)
                    error = string.Format("\"{0}\" was saved by version {1}. Projects older than version {2} cannot be opened.", path, project.Version, MinValidProjectVersion);
            }
            catch (Exception e)
            {
                error = string.Format("\"{0}\" could not be opened: {1}", path, e.Message);
            }
            if (error != null)
            {
                factory.DestroyDocument(project);
                return error;
            }
            project.LoadAborted = false;
            project.AttributeStore.SetValue("FullPath", path);
            project.IsDirty = false;
            CloseOtherProjects(project);
            if (device != null)
                TakeDevice(device);
            return null;
        }

        /// <summary>
        /// Connects the current chain to a device, unless the units discovery last found there differ
        /// from the chain's devices: then DeviceChainMismatchedDevices starts the conversion, whose
        /// Finish connects.
        /// </summary>
        private void TakeDevice(string device)
        {
            DeviceChain chain = CurrentDeviceChain;
            List<DiscoveredDevice> units;
            lock (found) units = found.Where(unit => unit.Address == device.Split(',')[0]).OrderBy(unit => unit.BusID).ToList();
            chain.DesignDevice = device;
            if (units.Count > 0 && string.Join(",", units.Select(unit => unit.BusID + " " + unit.DeviceType + " " + unit.PluginType))
                != string.Join(",", chain.Devices.OrderBy(unit => unit.BusID).Select(unit => unit.BusID + " " + unit.DeviceType + " " + unit.PluginType)))
                SendNotify(NotificationMessage.DeviceChainMismatchedDevices, new object[] { chain, units });
            else
                ConnectToAddress(device);
        }

        /// <summary>
        /// Saves the project to a file. Returns null when done, else why not.
        /// </summary>
        public string SaveProject(Project project, string path)
        {
            if (path == null || path.Trim() == string.Empty)
                return "No file name was given.";
            try
            {
                using (FileStream stream = File.Create(path))
                {
                    XmlStreamWriter writer = new XmlStreamWriter(stream);
                    new ProjectSerializer(project, factory).SaveToXml(writer, "project", null);
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                return string.Format("\"{0}\" could not be saved: {1}", path, e.Message);
            }
            project.AttributeStore.SetValue("FullPath", path);
            project.DisplayName = Path.GetFileNameWithoutExtension(path);
            project.IsDirty = false;
            return null;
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
            {
                lock (found) found.Clear();
                discovery.Start((bool)AttributeStore.GetValue("EnableNetworkDiscovery"), (bool)AttributeStore.GetValue("EnableSerialDiscovery"));
            }
            else if (notification.Message == NotificationMessage.DiscoveryCancel)
                discovery.Cancel();
            // From the Instant Designer (chain, option) or the conversion wizard (its chain, option,
            // the project's chain, discarded channels): the wizard's design becomes the chain's. The
            // conversion's design holds the project's own channels, so the kept ones keep their parameters.
            else if (notification.Message == NotificationMessage.InstantDesignerFinalizeConfiguration)
                ((DeviceChain)notification.Parameters[notification.Parameters.Length > 2 ? 2 : 0]).FinalizeConfiguration(((DeviceChain)notification.Parameters[0]).InstantDesignerChannelManager,
                    notification.Parameters.Length > 3 ? (List<IChannel>)notification.Parameters[3] : new List<IChannel>());
        }

        /// <summary>
        /// Connects the current chain to an address in the connect argument's form (a network
        /// address, or "COM3,115200,1") and brings it online; the address becomes the chain's DesignDevice.
        /// </summary>
        public CommPortImpl ConnectToAddress(string address)
        {
            CurrentDeviceChain.DesignDevice = address;
            CurrentDeviceChain.Connect(new CommandLineConnectParser(address));
            return CurrentDeviceChain.CommPort;
        }

        private void AttributeStore_AttributeChanged(IAttributeStore attributeStore, IAttribute att, bool isDeviceUpdate)
        {
            MatrixCrosspointFactory.Instance.EnableCrosspointRouting = (bool)AttributeStore.GetValue("EnableMatrixRouting");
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
