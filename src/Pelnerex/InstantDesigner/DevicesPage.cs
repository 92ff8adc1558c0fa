/*
 * A wizard page where the devices of the design are either chosen by the channel manager or added
 * and removed by hand with their plug-in cards. Every action goes to the manager, and
 * UpdateControls then rebuilds the device list and the counts table from the manager's state.
 * Counts yields rows of name, what the design needs and what the devices hold; UpdateControls
 * paints rows red where the need is larger, and with CheckDeviceChannels CanContinue refuses the
 * first such row. The flags decide which selection controls are shown or enabled and which counts
 * appear. NewList is also used by ChannelSelectionPage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
    /// <summary>
    /// The devices of the design, chosen automatically by the channel manager or added and removed
    /// by hand with their plug-in cards, beside the counts of what the design needs and what the
    /// devices hold. With CheckDeviceChannels the page goes on only when the devices hold the design.
    /// </summary>
    public class DevicesPage : UserControl, IWizardPage
    {
        private DevicesPageInitFlags initFlags;
        private IChannelManager channelMgr;
        private string messageBoxCaption = "Devices";
        private RadioButton autoRadio;
        private RadioButton manualRadio;
        private ComboBox deviceCombo;
        private Button addDeviceButton;
        private Button removeDeviceButton;
        private ComboBox cardCombo;
        private Button addCardButton;
        private Button removeCardButton;
        private Label devicesLabel;
        private ListView devicesList;
        private ListView countsList;

        public DevicesPage(DevicesPageInitFlags initFlags, IChannelManager channelMgr)
        {
            this.initFlags = initFlags;
            this.channelMgr = channelMgr;
            InitializeComponent();
            // Setting Checked raises modeRadio_CheckedChanged: without ManuallySelectDevices,
            // autoRadio turns on, which already runs AutoSelectDevices and UpdateControls during
            // construction; with the flag only UpdateControls runs.
            manualRadio.Checked = IsFlagSet(DevicesPageInitFlags.ManuallySelectDevices);
            autoRadio.Checked = !manualRadio.Checked;
        }

        /// <summary>
        /// Changes take effect at the next ShowPage or UpdateControls; the starting mode is read
        /// from the flags only in the constructor.
        /// </summary>
        public DevicesPageInitFlags InitFlags
        {
            get { return initFlags; }
            set { initFlags = value; }
        }

        public string ConfiguredDevicesCaption
        {
            get { return devicesLabel.Text; }
            set { devicesLabel.Text = value; }
        }

        public string MessageBoxCaption
        {
            get { return messageBoxCaption; }
            set { messageBoxCaption = value; }
        }

        private bool IsFlagSet(DevicesPageInitFlags flag)
        {
            return (initFlags & flag) == flag;
        }

        /// <summary>
        /// Each count: its name, what the design needs and what the devices hold.
        /// </summary>
        private List<object[]> Counts()
        {
            List<object[]> counts = new List<object[]>();
            // Each kind row holds the caption, the physical channel type counted, and the flag
            // IsFlagSet must find for the row to be shown.
            foreach (object[] kind in new object[][] {
                new object[] { "Inputs", PhysicalChannelType.Analog, DevicesPageInitFlags.None },
                new object[] { "Outputs", PhysicalChannelType.AnalogOut, DevicesPageInitFlags.None },
                new object[] { "Telephone lines", PhysicalChannelType.AnalogLocalPhoneCheck, DevicesPageInitFlags.None },
                new object[] { "VoIP lines", PhysicalChannelType.SipLocalCheck, DevicesPageInitFlags.None },
                new object[] { "Submixes", PhysicalChannelType.Submix, DevicesPageInitFlags.ShowSubmixCount },
                new object[] { "Signal generators", PhysicalChannelType.SignalGenerator, DevicesPageInitFlags.ShowSignalGeneratorCount },
                new object[] { "Logic inputs", PhysicalChannelType.DigitalLogicInput, DevicesPageInitFlags.ShowLogicCount },
                new object[] { "Logic outputs", PhysicalChannelType.DigitalLogicOutput, DevicesPageInitFlags.ShowLogicCount } })
            {
                // Shown rows keep the table's order, which decides which shortfall CanContinue
                // reports first.
                if (IsFlagSet((DevicesPageInitFlags)kind[2]))
                    counts.Add(new object[] { kind[0], channelMgr.ChannelCount((PhysicalChannelType)kind[1]), channelMgr.DeviceChannelCount((PhysicalChannelType)kind[1]) });
            }
            // The microphone array and codec rows are always added, after the flagged kinds.
            counts.Add(new object[] { "Microphone arrays", channelMgr.MicrophoneArrayCount, channelMgr.DeviceMicrophoneArrayCount });
            counts.Add(new object[] { Application.HDXCodecName + "s", channelMgr.HDXCodecCount, channelMgr.DeviceHDXCodecCount });
            return counts;
        }

        /// <summary>
        /// Shows the page; in automatic mode the devices are chosen again for the design.
        /// </summary>
        public void ShowPage()
        {
            // In automatic mode every showing replaces the devices for the current design, unless
            // device selection is hidden or disabled.
            if (autoRadio.Checked && !IsFlagSet(DevicesPageInitFlags.HideDeviceSelection) && !IsFlagSet(DevicesPageInitFlags.DisableDeviceSelection))
                channelMgr.AutoSelectDevices();
            UpdateControls();
            Visible = true;
        }

        public void HidePage()
        {
            Visible = false;
        }

        public bool CanContinue()
        {
            // Takes the first row in Counts order where the design needs more than the devices
            // hold, e.g. Inputs 12 against 8, even if a later row is short too; without the flag
            // there is no shortfall.
            object[] shortfall = IsFlagSet(DevicesPageInitFlags.CheckDeviceChannels) ? Counts().FirstOrDefault(count => (int)count[1] > (int)count[2]) : null;
            // Having no devices is checked first, whatever the flags; a shortfall reads e.g. "it
            // needs 12 inputs, the devices hold 8", with the lowercased name after the number.
            string problem = channelMgr.Devices.Count == 0 ? "Choose at least one device." : shortfall == null ? null
                : string.Format("The devices cannot hold the design: it needs {1} {0}, the devices hold {2}.", shortfall[0].ToString().ToLower(), shortfall[1], shortfall[2]);
            if (problem != null)
                MessageBox.Show(FindForm(), problem, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return problem == null;
        }

        public void OnNotify(INotification notification)
        {
            switch (notification.Message)
            {
                case NotificationMessage.DeviceChainConvertProject:
                case NotificationMessage.DeviceChainMismatchedDevices:
                case NotificationMessage.DeviceChainConvertPlugins:
                    UpdateControls();
                    break;
            }
        }

        private void UpdateControls()
        {
            bool hide = IsFlagSet(DevicesPageInitFlags.HideDeviceSelection);
            // Devices can be changed only in manual mode with neither flag set;
            // EnableOnlyPluginSelection still leaves the card controls usable.
            bool devicesEnabled = manualRadio.Checked && !IsFlagSet(DevicesPageInitFlags.DisableDeviceSelection) && !IsFlagSet(DevicesPageInitFlags.EnableOnlyPluginSelection);
            bool cardsEnabled = manualRadio.Checked && !IsFlagSet(DevicesPageInitFlags.DisableDeviceSelection);
            // Hiding covers the mode radios and the device row only; the card row stays visible.
            foreach (Control control in new Control[] { autoRadio, manualRadio, deviceCombo, addDeviceButton, removeDeviceButton })
                control.Visible = !hide;
            autoRadio.Enabled = manualRadio.Enabled = !IsFlagSet(DevicesPageInitFlags.DisableDeviceSelection) && !IsFlagSet(DevicesPageInitFlags.EnableOnlyPluginSelection);
            deviceCombo.Enabled = addDeviceButton.Enabled = removeDeviceButton.Enabled = devicesEnabled;
            cardCombo.Enabled = addCardButton.Enabled = removeCardButton.Enabled = cardsEnabled;

            // The selection is read before the list is cleared and matched again by BusID, so the
            // same device stays selected after the rebuild.
            IDevice selected = SelectedDevice;
            devicesList.BeginUpdate();
            devicesList.Items.Clear();
            foreach (IDevice device in channelMgr.Devices)
            {
                ListViewItem item = devicesList.Items.Add(new ListViewItem(new string[] { device.BusID.ToString(), device.DeviceType, device.PluginType }));
                item.Tag = device;
                item.Selected = selected != null && selected.BusID == device.BusID;
            }
            devicesList.EndUpdate();

            countsList.BeginUpdate();
            countsList.Items.Clear();
            foreach (object[] count in Counts())
            {
                ListViewItem item = countsList.Items.Add(new ListViewItem(new string[] { (string)count[0], count[1].ToString(), count[2].ToString() }));
                // Red marks the same test CanContinue uses, need greater than what the devices
                // hold.
                item.ForeColor = (int)count[1] > (int)count[2] ? Color.Red : SystemColors.WindowText;
            }
            countsList.EndUpdate();
        }

        private IDevice SelectedDevice
        {
            // NewList turns off multiple selection, so there is at most one.
            get { return devicesList.SelectedItems.Count == 0 ? null : (IDevice)devicesList.SelectedItems[0].Tag; }
        }

        private void modeRadio_CheckedChanged(object sender, EventArgs e)
        {
            // A switch raises the event for both radios; only autoRadio becoming checked starts
            // automatic selection, and UpdateControls runs for each.
            if (sender == autoRadio && autoRadio.Checked)
                channelMgr.AutoSelectDevices();
            UpdateControls();
        }

        private void addDeviceButton_Click(object sender, EventArgs e)
        {
            // The combo index matches Descriptions because the combo was filled from that sequence
            // in its order; a null result is shown as the chain limit message.
            if (channelMgr.AddDevice(SerendipityDeviceDescription.Descriptions[deviceCombo.SelectedIndex]) == null)
                MessageBox.Show(FindForm(), string.Format("A chain holds at most {0} devices.", channelMgr.MaxDevices), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            UpdateControls();
        }

        private void removeDeviceButton_Click(object sender, EventArgs e)
        {
            if (SelectedDevice != null)
                channelMgr.RemoveDevice(SelectedDevice);
            UpdateControls();
        }

        private void addCardButton_Click(object sender, EventArgs e)
        {
            // No selected device and a refused AddPlugin both lead to the same message.
            if (SelectedDevice == null || !channelMgr.AddPlugin(SelectedDevice, SerendipityPluginCardDescription.Descriptions[cardCombo.SelectedIndex]))
                MessageBox.Show(FindForm(), "Choose a device without a plug-in card.", messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            UpdateControls();
        }

        private void removeCardButton_Click(object sender, EventArgs e)
        {
            if (SelectedDevice != null)
                channelMgr.RemovePlugin(SelectedDevice);
            UpdateControls();
        }

        internal static ListView NewList(Point location, Size size, string[] columns)
        {
            ListView list = new ListView();
            list.Location = location;
            list.Size = size;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.HideSelection = false;
            list.MultiSelect = false;
            foreach (string column in columns)
                list.Columns.Add(column, column.Length > 8 ? 130 : 70);
            return list;
        }

        private static Button NewButton(string text, Point location, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Location = location;
            button.Size = new Size(95, 23);
            button.Click += click;
            return button;
        }

        private static ComboBox NewCombo(IEnumerable<string> items, Point location)
        {
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Items.AddRange(items.ToArray());
            // Needs at least one item; starting on the first keeps SelectedIndex valid for the add
            // handlers.
            combo.SelectedIndex = 0;
            combo.Location = location;
            combo.Size = new Size(80, 21);
            return combo;
        }

        private RadioButton NewRadio(string text, Point location)
        {
            RadioButton radio = new RadioButton();
            radio.Text = text;
            radio.Location = location;
            radio.Size = new Size(280, 20);
            // Both radios share this handler, which tells them apart by sender.
            radio.CheckedChanged += new EventHandler(this.modeRadio_CheckedChanged);
            return radio;
        }

        /// <summary>
        /// The two combos are filled from the description lists so their indices line up with the
        /// add handlers.
        /// </summary>
        private void InitializeComponent()
        {
            Label countsLabel = new Label();
            this.SuspendLayout();
            this.autoRadio = NewRadio("Choose the devices automatically", new Point(8, 8));
            this.manualRadio = NewRadio("Choose the devices myself", new Point(8, 30));
            this.deviceCombo = NewCombo(SerendipityDeviceDescription.Descriptions.Select(desc => desc.DeviceType), new Point(8, 60));
            this.addDeviceButton = NewButton("Add &Device", new Point(96, 59), this.addDeviceButton_Click);
            this.removeDeviceButton = NewButton("&Remove Device", new Point(196, 59), this.removeDeviceButton_Click);
            this.cardCombo = NewCombo(SerendipityPluginCardDescription.Descriptions.Select(card => card.PluginType), new Point(8, 90));
            this.addCardButton = NewButton("Add &Card", new Point(96, 89), this.addCardButton_Click);
            this.removeCardButton = NewButton("Remove C&ard", new Point(196, 89), this.removeCardButton_Click);
            this.devicesLabel = new Label();
            this.devicesLabel.Text = "Configured Devices";
            this.devicesLabel.Location = new Point(8, 122);
            this.devicesLabel.AutoSize = true;
            this.devicesList = NewList(new Point(8, 140), new Size(285, 240), new string[] { "Bus ID", "Device", "Plug-in Card" });
            this.devicesList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            countsLabel.Text = "Channels";
            countsLabel.Location = new Point(305, 122);
            countsLabel.AutoSize = true;
            this.countsList = NewList(new Point(305, 140), new Size(275, 240), new string[] { "Channels of the kind", "Design", "Devices" });
            this.countsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Size = new Size(588, 400);
            this.Controls.AddRange(new Control[] { this.autoRadio, this.manualRadio, this.deviceCombo, this.addDeviceButton, this.removeDeviceButton,
                this.cardCombo, this.addCardButton, this.removeCardButton, this.devicesLabel, this.devicesList, countsLabel, this.countsList });
            this.ResumeLayout(false);
        }
    }
}
