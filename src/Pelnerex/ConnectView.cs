/*
 * Hosts an address book above a discovery list in a horizontal split and turns a selection in
 * either one into connections. Both controls raise DevicesSelected into Connect. Connect asks the
 * Application document for a port for each selected address, shows a DataConsoleView for each
 * port, then closes this view. The discovery control's add request goes straight to the address
 * book. The address book loads from the application's AddressBookPath in Create and gets the same
 * path when the form closes; notifications go on to the discovery control.
 */
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Connect: the address book above the devices found by discovery. Connecting to an entry or a
    /// found device goes through Application.ConnectToAddress and shows the new port's console.
    /// </summary>
    public class ConnectView : ViewFormImpl
    {
        private SplitContainer splitContainer = new SplitContainer();
        private AddressBookControl addressBook = new AddressBookControl();
        private DeviceDiscoveryControl deviceDiscovery = new DeviceDiscoveryControl();

        public ConnectView()
        {
            addressBook.Dock = deviceDiscovery.Dock = splitContainer.Dock = DockStyle.Fill;
            addressBook.InitFlags = AddressBookInitFlags.ShowSelectButton;
            addressBook.DevicesSelected += new DeviceDiscoveryDevicesSelectedEvent(Connect);
            deviceDiscovery.DevicesSelected += new DeviceDiscoveryDevicesSelectedEvent(Connect);
            // Adding a found device to the address book bypasses this view: the discovery event
            // calls addressBook.AddEntry directly.
            deviceDiscovery.AddToAddressBook += new DeviceDiscoveryAddToAddressBookEvent(addressBook.AddEntry);
            splitContainer.Orientation = Orientation.Horizontal;
            splitContainer.Panel1.Controls.Add(addressBook);
            splitContainer.Panel2.Controls.Add(deviceDiscovery);
            ClientSize = new Size(480, 560);
            Controls.Add(splitContainer);
            // The 270-pixel splitter distance gives the address book roughly the top half of the
            // 560-pixel client height.
            splitContainer.SplitterDistance = 270;
            Name = "ConnectView";
            ShowInTaskbar = false;
            Text = "Connect";
        }

        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            base.Create(document, template, factory, parent);
            // The document must be the Application; the cast throws for any other document type.
            addressBook.LoadAddressBook(((Application)document).AddressBookPath);
        }

        protected override void OnNotify(INotification notification)
        {
            // Only the discovery control receives notifications, and it updates its status text
            // and device list from them.
            deviceDiscovery.OnNotify(notification);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The address book gets the path and the closing arguments before the base handler
            // runs.
            addressBook.OnClosing(((Application)Document).AddressBookPath, e);
            base.OnFormClosing(e);
        }

        private void Connect(DiscoveredDevice[] devices)
        {
            foreach (DiscoveredDevice device in devices)
                factory.ShowView("DataConsoleView", ((Application)Document).ConnectToAddress(device.Address));
            // The view closes once the last console has been shown.
            Close();
        }
    }
}
