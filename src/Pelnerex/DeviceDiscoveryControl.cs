/*
 * Shows the devices that discovery finds in a four-column list and turns user actions into
 * application notifications and events. Discover clears the list and sends DiscoverySendBeacon
 * through AppView.Application. Results arrive only through OnNotify, which the hosting view must
 * call; each found device adds a row that keeps its DiscoveredDevice in the item's Tag. The
 * Network and Serial boxes read and write the EnableNetworkDiscovery and EnableSerialDiscovery
 * values in the application's AttributeStore, and notifications can set them too. Connect and
 * double-click raise DevicesSelected with the selected devices; Add raises AddToAddressBook once
 * per selected device.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Lists the units discovery finds (system name, address, serial number, bus ID). Discover sends
    /// the beacon; the Network and Serial boxes are the discovery options. The host passes the
    /// application's notifications to OnNotify.
    /// </summary>
    public class DeviceDiscoveryControl : UserControl
    {
        private FlowLayoutPanel topPanel = new FlowLayoutPanel();
        private FlowLayoutPanel bottomPanel = new FlowLayoutPanel();
        private Button discoverButton = new Button();
        private CheckBox networkCheckBox = new CheckBox();
        private CheckBox serialCheckBox = new CheckBox();
        private Label statusLabel = new Label();
        private ListView deviceList = new ListView();
        private Button connectButton = new Button();
        private Button addButton = new Button();

        public event DeviceDiscoveryAddToAddressBookEvent AddToAddressBook;
        public event DeviceDiscoveryDevicesSelectedEvent DevicesSelected;
        public event DeviceDiscoveryNetworkCheckedEvent NetworkChecked;
        public event DeviceDiscoverySerialCheckedEvent SerialChecked;

        public DeviceDiscoveryControl()
        {
            discoverButton.Text = "&Discover";
            discoverButton.Click += delegate
            {
                // The list is cleared before the beacon goes out, so the count in the finished
                // status covers only the devices from this round.
                deviceList.Items.Clear();
                AppView.Application.SendNotify(NotificationMessage.DiscoverySendBeacon, DocViewNotification.EmptyParameters);
            };
            networkCheckBox.Text = "Network";
            serialCheckBox.Text = "Serial";
            networkCheckBox.AutoSize = serialCheckBox.AutoSize = statusLabel.AutoSize = true;
            // These values are read in the constructor, so AppView.Application and both attributes
            // must exist before the control is created. The unboxing cast throws if either value
            // is not a bool.
            networkCheckBox.Checked = (bool)AppView.Application.AttributeStore.GetValue("EnableNetworkDiscovery");
            serialCheckBox.Checked = (bool)AppView.Application.AttributeStore.GetValue("EnableSerialDiscovery");
            // CheckedChanged also fires when OnNotify sets Checked to a new value. A
            // DiscoveryEnableNetwork notification therefore stores the flag and raises
            // NetworkChecked too; setting the same value again fires nothing.
            networkCheckBox.CheckedChanged += delegate
            {
                AppView.Application.AttributeStore.SetValue("EnableNetworkDiscovery", networkCheckBox.Checked);
                if (NetworkChecked != null) NetworkChecked(networkCheckBox.Checked);
            };
            serialCheckBox.CheckedChanged += delegate
            {
                AppView.Application.AttributeStore.SetValue("EnableSerialDiscovery", serialCheckBox.Checked);
                if (SerialChecked != null) SerialChecked(serialCheckBox.Checked);
            };
            statusLabel.Padding = new Padding(0, 6, 0, 0);
            // In the top flow panel, the status label comes after the button and both check boxes;
            // its 6-pixel top padding lowers its text within the row.
            topPanel.Controls.AddRange(new Control[] { discoverButton, networkCheckBox, serialCheckBox, statusLabel });
            topPanel.Dock = DockStyle.Top;
            topPanel.Height = 32;

            deviceList.Dock = DockStyle.Fill;
            deviceList.View = System.Windows.Forms.View.Details;
            deviceList.FullRowSelect = true;
            deviceList.HideSelection = false;
            deviceList.Columns.Add("System Name", 175);
            deviceList.Columns.Add("Address", 90);
            deviceList.Columns.Add("Serial Number", 100);
            deviceList.Columns.Add("Bus ID", 65);
            // A double-click acts on the whole current selection, exactly as the Connect button
            // does.
            deviceList.DoubleClick += delegate { SelectDevices(); };

            connectButton.Text = "&Connect";
            connectButton.Click += delegate { SelectDevices(); };
            addButton.Text = "&Add to Address Book";
            addButton.AutoSize = true;
            addButton.Click += delegate
            {
                // The null check runs per device, so with no subscriber the loop does nothing.
                foreach (DiscoveredDevice device in SelectedDevices())
                    if (AddToAddressBook != null) AddToAddressBook(device.SystemName, device.Address);
            };
            // With right-to-left flow, connectButton, which is added first, sits at the right edge
            // and the Add button sits to its left.
            bottomPanel.FlowDirection = FlowDirection.RightToLeft;
            bottomPanel.Controls.AddRange(new Control[] { connectButton, addButton });
            bottomPanel.Dock = DockStyle.Bottom;
            bottomPanel.Height = 34;

            // Docking is resolved from the last control in the collection to the first. The top
            // and bottom panels claim their edges first, and the Fill list takes the space that is
            // left instead of lying under them.
            Controls.AddRange(new Control[] { deviceList, topPanel, bottomPanel });
            Size = new System.Drawing.Size(440, 200);
        }

        /// <summary>
        /// These four properties read and write the widths of columns 0 to 3, which the constructor
        /// creates.
        /// </summary>
        public int Column1Width { get { return deviceList.Columns[0].Width; } set { deviceList.Columns[0].Width = value; } }
        public int Column2Width { get { return deviceList.Columns[1].Width; } set { deviceList.Columns[1].Width = value; } }
        public int Column3Width { get { return deviceList.Columns[2].Width; } set { deviceList.Columns[2].Width = value; } }
        public int Column4Width { get { return deviceList.Columns[3].Width; } set { deviceList.Columns[3].Width = value; } }

        /// <summary>
        /// Any message not listed is ignored. Every handled case reads Parameters[0]: a bool for
        /// the enable and finished messages, a DiscoveredDevice for the found messages, and any
        /// value for the started messages, where it is concatenated into the status.
        /// </summary>
        public void OnNotify(INotification notification)
        {
            switch (notification.Message)
            {
                case NotificationMessage.DiscoveryEnableNetwork:
                    networkCheckBox.Checked = (bool)notification.Parameters[0];
                    break;
                case NotificationMessage.DiscoveryEnableSerial:
                    serialCheckBox.Checked = (bool)notification.Parameters[0];
                    break;
                case NotificationMessage.DiscoveryUDPStarted:
                    // The parameter is turned into text by concatenation, so a parameter such as
                    // "COM3" would read "Probing COM3..." in the serial case.
                    statusLabel.Text = "Searching " + notification.Parameters[0] + "...";
                    break;
                case NotificationMessage.DiscoveryRS232Started:
                    statusLabel.Text = "Probing " + notification.Parameters[0] + "...";
                    break;
                case NotificationMessage.DiscoveryUDPFoundDevice:
                case NotificationMessage.DiscoveryRS232FoundDevice:
                    DiscoveredDevice device = (DiscoveredDevice)notification.Parameters[0];
                    ListViewItem item = deviceList.Items.Add(device.SystemName);
                    // The sub-items follow the column order Address, Serial Number, Bus ID, with
                    // the bus ID turned into text.
                    item.SubItems.AddRange(new string[] { device.Address, device.SerialNumber, device.BusID.ToString() });
                    // SelectedDevices reads the device back from this Tag, so every row must carry
                    // one.
                    item.Tag = device;
                    break;
                case NotificationMessage.DiscoveryUDPFinished:
                case NotificationMessage.DiscoveryRS232Finished:
                    // The count is every row since the last Discover; a canceled run with 3 rows
                    // shows "Canceled, 3 found", a finished one "3 found". If network and serial
                    // both finish, each reports the combined count.
                    statusLabel.Text = ((bool)notification.Parameters[0] ? "Canceled, " : string.Empty) + deviceList.Items.Count + " found";
                    break;
            }
        }

        private DiscoveredDevice[] SelectedDevices()
        {
            List<DiscoveredDevice> devices = new List<DiscoveredDevice>();
            // Devices come back in the list's selection order; no selection gives an empty array.
            foreach (ListViewItem item in deviceList.SelectedItems)
                devices.Add((DiscoveredDevice)item.Tag);
            return devices.ToArray();
        }

        private void SelectDevices()
        {
            DiscoveredDevice[] devices = SelectedDevices();
            // Nothing is raised for an empty selection or when no handler is attached.
            if (devices.Length > 0 && DevicesSelected != null)
                DevicesSelected(devices);
        }
    }
}
