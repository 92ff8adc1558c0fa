/*
 * A wizard page where the user picks the device a design will be sent to, or chooses to work
 * offline. The address book and the discovery list both report selections to DevicesSelected. That
 * method and both radio buttons feed ChoiceChanged, which writes the device address, or null, into
 * the channel manager's original chain. It then refreshes the label and asks the enclosing
 * WizardView to update its navigation buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
    /// <summary>
    /// The last step: a device to send the design to, chosen from the address book or from the
    /// devices discovery finds, or working offline. The choice is kept as the chain's DesignDevice.
    /// </summary>
    public class UploadPage : UserControl, IWizardPage
    {
        private IChannelManager channelMgr;
        private Application application;
        private DiscoveredDevice chosen;
        private RadioButton sendRadio;
        private RadioButton offlineRadio;
        private Label chosenLabel;
        private AddressBookControl addressBookControl;
        private DeviceDiscoveryControl deviceDiscoveryControl;

        public UploadPage(IChannelManager channelMgr, Application application)
        {
            this.channelMgr = channelMgr;
            this.application = application;
            InitializeComponent();
            // The address book can only be loaded here, after InitializeComponent has created its
            // control.
            addressBookControl.LoadAddressBook(application.AddressBookPath);
            // Discovery reports to the root document, on its own threads; the page takes its
            // notifications on the UI thread while it exists.
            DocViewNotificationEvent forward = delegate(INotification n) { if (IsHandleCreated) BeginInvoke(new DocViewNotificationEvent(OnNotify), n); };
            application.Notify += forward;
            Disposed += delegate { application.Notify -= forward; };
        }

        public AddressBookControl AddressBookControl
        {
            get { return addressBookControl; }
        }

        public DeviceDiscoveryControl DeviceDiscoveryControl
        {
            get { return deviceDiscoveryControl; }
        }

        public bool CanContinue()
        {
            return offlineRadio.Checked || chosen != null;
        }

        public void OnNotify(INotification notification)
        {
            deviceDiscoveryControl.OnNotify(notification);
        }

        public void ShowPage()
        {
            Visible = true;
        }

        public void HidePage()
        {
            Visible = false;
        }

        private void DevicesSelected(DiscoveredDevice[] devices)
        {
            // Only the first of the selected devices is kept, whichever list it came from.
            chosen = devices[0];
            sendRadio.Checked = true;
            // Checking sendRadio raises CheckedChanged only if it was not already checked, so the
            // call is made here as well to store the new device.
            ChoiceChanged(null, null);
        }

        private void ChoiceChanged(object sender, EventArgs e)
        {
            // With no device chosen, DesignDevice is cleared even while sending is checked, so
            // CanContinue stays false.
            channelMgr.OriginalDeviceChain.DesignDevice = offlineRadio.Checked || chosen == null ? null : chosen.Address;
            chosenLabel.Text = chosen == null ? "No device chosen: choose one below." : string.Format("Send to {0} ({1}).", chosen.SystemName, chosen.Address);
            // FindForm is null until the page is placed on a form, as in the call from
            // InitializeComponent, so the buttons are then left alone.
            WizardView wizard = FindForm() as WizardView;
            if (wizard != null)
                wizard.UpdateNavigationButtons();
        }

        /// <summary>
        /// Both radio buttons sit directly on the page and so act as one group. The split
        /// container's top panel keeps its height when the page is resized. The closing
        /// ChoiceChanged call sets the label and the chain's device before anything is selected.
        /// </summary>
        private void InitializeComponent()
        {
            SplitContainer split = new SplitContainer();
            this.sendRadio = new RadioButton();
            this.offlineRadio = new RadioButton();
            this.chosenLabel = new Label();
            this.addressBookControl = new AddressBookControl();
            this.deviceDiscoveryControl = new DeviceDiscoveryControl();
            this.SuspendLayout();
            this.sendRadio.Text = "Send the design to this device:";
            this.sendRadio.Location = new Point(8, 4);
            this.sendRadio.Size = new Size(200, 20);
            this.sendRadio.Checked = true;
            this.sendRadio.CheckedChanged += new EventHandler(this.ChoiceChanged);
            this.chosenLabel.Location = new Point(210, 7);
            this.chosenLabel.Size = new Size(370, 17);
            this.chosenLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.offlineRadio.Text = "Work offline (send the design later)";
            this.offlineRadio.Location = new Point(8, 24);
            this.offlineRadio.Size = new Size(300, 20);
            this.offlineRadio.CheckedChanged += new EventHandler(this.ChoiceChanged);
            this.addressBookControl.InitFlags = AddressBookInitFlags.ShowSelectButton;
            this.addressBookControl.Dock = this.deviceDiscoveryControl.Dock = DockStyle.Fill;
            this.addressBookControl.DevicesSelected += new DeviceDiscoveryDevicesSelectedEvent(this.DevicesSelected);
            this.deviceDiscoveryControl.DevicesSelected += new DeviceDiscoveryDevicesSelectedEvent(this.DevicesSelected);
            this.deviceDiscoveryControl.AddToAddressBook += new DeviceDiscoveryAddToAddressBookEvent(this.addressBookControl.AddEntry);
            split.Orientation = Orientation.Horizontal;
            split.FixedPanel = FixedPanel.Panel1;
            split.Location = new Point(8, 46);
            split.Size = new Size(572, 344);
            split.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            split.Panel1.Controls.Add(this.addressBookControl);
            split.Panel2.Controls.Add(this.deviceDiscoveryControl);
            this.Size = new Size(588, 400);
            this.Controls.AddRange(new Control[] { this.sendRadio, this.chosenLabel, this.offlineRadio, split });
            split.SplitterDistance = 200;
            this.ResumeLayout(false);
            ChoiceChanged(null, null);
        }
    }
}
