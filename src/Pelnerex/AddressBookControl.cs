/*
 * A user control that edits a list of named connection addresses and saves it as XML. The host
 * calls LoadAddressBook to fill the list and OnClosing to write it back; in between, the list view
 * is the only store, so Add and Remove change nothing on disk until then. The Connection column is
 * derived from each address when it is added and is never saved. Selecting rows, by the Connect
 * button or a double-click, turns them into DiscoveredDevice objects passed to DevicesSelected.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The address book: entries of system name and address (in the connect argument's form),
    /// kept in an XML file <addressbook><entry name="" address=""/>...</addressbook>. Above the
    /// splitter the list, below it the selected entry with Add (or update) and Remove, and per
    /// InitFlags the Select and Cancel buttons; Locked allows no changes.
    /// </summary>
    public class AddressBookControl : UserControl
    {
        private SplitContainer splitContainer = new SplitContainer();
        private ListView entryList = new ListView();
        private TableLayoutPanel editPanel = new TableLayoutPanel();
        private TextBox nameTextBox = new TextBox();
        private TextBox addressTextBox = new TextBox();
        private FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
        private Button addButton = new Button();
        private Button removeButton = new Button();
        private Button selectButton = new Button();
        private Button cancelButton = new Button();
        private AddressBookInitFlags initFlags;

        public event DeviceDiscoveryDevicesSelectedEvent DevicesSelected;
        public event EventHandler Canceled;

        public AddressBookControl()
        {
            entryList.Dock = DockStyle.Fill;
            entryList.View = System.Windows.Forms.View.Details;
            entryList.FullRowSelect = true;
            entryList.HideSelection = false;
            entryList.Columns.Add("System Name", 156);
            entryList.Columns.Add("Address", 123);
            entryList.Columns.Add("Connection", 164);
            // Copies the first selected row into the edit boxes so it can be changed and added
            // again; when the selection is cleared, the boxes keep what they had.
            entryList.SelectedIndexChanged += delegate
            {
                if (entryList.SelectedItems.Count == 0)
                    return;
                nameTextBox.Text = entryList.SelectedItems[0].Text;
                addressTextBox.Text = entryList.SelectedItems[0].SubItems[1].Text;
            };
            // A double-click selects only while the Connect button is shown, so it follows the
            // ShowSelectButton flag.
            entryList.DoubleClick += delegate { if (selectButton.Visible) SelectEntries(); };

            addButton.Text = "&Add";
            // Add takes the edit boxes as they are, so an address that is already listed renames
            // its row instead of being added twice.
            addButton.Click += delegate { AddEntry(nameTextBox.Text, addressTextBox.Text); };
            removeButton.Text = "&Remove";
            // Remove drops the selected rows from the list only; the file changes at the next
            // OnClosing.
            removeButton.Click += delegate
            {
                foreach (ListViewItem item in entryList.SelectedItems)
                    entryList.Items.Remove(item);
            };
            selectButton.Text = "&Connect";
            selectButton.Click += delegate { SelectEntries(); };
            cancelButton.Text = "Cancel";
            cancelButton.Click += delegate { if (Canceled != null) Canceled(this, EventArgs.Empty); };
            buttonPanel.AutoSize = true;
            buttonPanel.Controls.AddRange(new Control[] { addButton, removeButton, selectButton, cancelButton });

            editPanel.Dock = DockStyle.Fill;
            editPanel.ColumnCount = 2;
            editPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            editPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            editPanel.Controls.Add(new Label() { Text = "System name", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            editPanel.Controls.Add(nameTextBox, 1, 0);
            editPanel.Controls.Add(new Label() { Text = "Address", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            editPanel.Controls.Add(addressTextBox, 1, 1);
            editPanel.Controls.Add(buttonPanel, 1, 2);
            nameTextBox.Dock = addressTextBox.Dock = DockStyle.Fill;

            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Orientation = Orientation.Horizontal;
            splitContainer.Panel1.Controls.Add(entryList);
            splitContainer.Panel2.Controls.Add(editPanel);
            Controls.Add(splitContainer);
            Size = new System.Drawing.Size(460, 260);
            splitContainer.SplitterDistance = 147;
            // Setting the flags here applies the default visibility: Add and Remove shown, Connect
            // and Cancel hidden, and both boxes editable.
            InitFlags = AddressBookInitFlags.None;
        }

        public AddressBookInitFlags InitFlags
        {
            get { return initFlags; }
            set
            {
                initFlags = value;
                // Locked hides Add and Remove and makes the boxes read-only; Connect and the
                // double-click still work, since they depend on ShowSelectButton alone.
                bool locked = (value & AddressBookInitFlags.Locked) != 0;
                addButton.Visible = removeButton.Visible = !locked;
                nameTextBox.ReadOnly = addressTextBox.ReadOnly = locked;
                selectButton.Visible = (value & AddressBookInitFlags.ShowSelectButton) != 0;
                cancelButton.Visible = (value & AddressBookInitFlags.ShowCancelButton) != 0;
            }
        }

        /// <summary>
        /// Expose the three column widths so a host can read and set them.
        /// </summary>
        public int Column1Width { get { return entryList.Columns[0].Width; } set { entryList.Columns[0].Width = value; } }
        public int Column2Width { get { return entryList.Columns[1].Width; } set { entryList.Columns[1].Width = value; } }
        public int Column3Width { get { return entryList.Columns[2].Width; } set { entryList.Columns[2].Width = value; } }

        public int SplitterDistance
        {
            get { return splitContainer.SplitterDistance; }
            set { splitContainer.SplitterDistance = value; }
        }

        public ListView EntryList
        {
            get { return entryList; }
        }

        /// <summary>
        /// Adds an entry, or renames the one with that address.
        /// </summary>
        public void AddEntry(string systemName, string address)
        {
            // An empty address is ignored, whatever the name. The address match is exact and
            // case-sensitive, while names may repeat. Example: with ("Stage", "COM3") present,
            // AddEntry("Hall", "COM3") renames that row to Hall and adds nothing.
            if (address.Length == 0)
                return;
            foreach (ListViewItem entry in entryList.Items)
            {
                if (entry.SubItems[1].Text == address)
                {
                    entry.Text = systemName;
                    return;
                }
            }
            ListViewItem item = entryList.Items.Add(systemName);
            item.SubItems.Add(address);
            // CommandLineConnectParser works out the third column from the address, and
            // SelectEntries reads that column back to set the serial flag.
            item.SubItems.Add(new CommandLineConnectParser(address).IsSerial ? "Serial" : "Network");
        }

        /// <summary>
        /// Reads the entries from the file, when it exists.
        /// </summary>
        public void LoadAddressBook(string path)
        {
            // The list is cleared first, so a missing file leaves it empty. Entries pass through
            // AddEntry, so any with an empty address are dropped, and a repeated address keeps the
            // last name read.
            entryList.Items.Clear();
            if (!File.Exists(path))
                return;
            XmlDocument document = new XmlDocument();
            document.Load(path);
            foreach (XmlElement entry in document.DocumentElement.SelectNodes("entry"))
                AddEntry(entry.GetAttribute("name"), entry.GetAttribute("address"));
        }

        /// <summary>
        /// The host is closing: the entries are written to the file.
        /// </summary>
        public void OnClosing(string path, FormClosingEventArgs e)
        {
            // The full path gives a bare file name a directory. Creating that directory first lets
            // XmlWriter.Create open a file in a folder that does not exist yet; CreateDirectory
            // does nothing when the folder is already there.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings() { Indent = true }))
            {
                writer.WriteStartElement("addressbook");
                // Every row is written, not only the selection, and only the name and address of
                // each row are saved.
                foreach (ListViewItem item in entryList.Items)
                {
                    writer.WriteStartElement("entry");
                    writer.WriteAttributeString("name", item.Text);
                    writer.WriteAttributeString("address", item.SubItems[1].Text);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        private void SelectEntries()
        {
            // With nothing selected or no subscriber, there is nothing to report.
            if (entryList.SelectedItems.Count == 0 || DevicesSelected == null)
                return;
            DiscoveredDevice[] devices = new DiscoveredDevice[entryList.SelectedItems.Count];
            for (int i = 0; i < devices.Length; i++)
            {
                ListViewItem item = entryList.SelectedItems[i];
                // The device name and address come from the first two columns, and the serial flag
                // comes from the Connection text.
                devices[i] = new DiscoveredDevice(item.Text, item.SubItems[1].Text, 0, string.Empty, item.SubItems[2].Text == "Serial");
            }
            DevicesSelected(devices);
        }
    }
}
