/*
 * A wizard page for adding, listing, renaming and removing the design's channels. The left tree is
 * built from ChannelEditMenu.CreateMenuItems. The right list shows the channels whose direction
 * the flags select. ShowPage rebuilds both. Add, rename and remove go to the channel manager as
 * requests, and each change ends in RefreshChannels, which OnNotify also calls when the manager
 * reports a channel added, removed or renamed. Tree entries carry their ChannelEditSubMenuItem in
 * Tag and list items their VirtualChannel, and the handlers read the selection back from those
 * tags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
    /// <summary>
    /// A page that adds channels of the kinds its flags select (the menus of
    /// ChannelEditMenu.CreateMenuItems) and lists, renames and removes the design's channels of
    /// those directions, all through the channel manager; a refused request shows a message.
    /// </summary>
    public class ChannelEditPage : UserControl, IWizardPage
    {
        /// <summary>
        /// Fixed at construction; it selects which menus appear, which directions are listed and
        /// which checks CanContinue runs.
        /// </summary>
        private SignalsPageInitFlags initFlags;
        private IChannelManager channelMgr;
        private TreeView menuTree;
        private Label descriptionLabel;
        private NumericUpDown countUpDown;
        private Button addButton;
        private ListView channelList;
        private Button renameButton;
        private Button removeButton;

        public ChannelEditPage(SignalsPageInitFlags initFlags, string listCaption, string kind, IChannelManager channelMgr)
        {
            this.initFlags = initFlags;
            this.channelMgr = channelMgr;
            InitializeComponent(listCaption, kind);
        }

        /// <summary>
        /// True only when every bit of flag is set in initFlags, so a combined flag needs all its
        /// bits.
        /// </summary>
        private bool IsFlagSet(SignalsPageInitFlags flag)
        {
            return (initFlags & flag) == flag;
        }

        /// <summary>
        /// Fills the menu tree (group, menu, entry) with the current limits and the channel list.
        /// </summary>
        public void ShowPage()
        {
            // Clearing first makes each ShowPage rebuild the tree with the limits the manager
            // reports now, not those of an earlier showing.
            menuTree.Nodes.Clear();
            foreach (ChannelEditMenuItem menu in ChannelEditMenu.CreateMenuItems(initFlags, channelMgr).Values)
            {
                // Group nodes are keyed by group name, so menus of the same group land under one
                // node; the first such menu creates it with the name as both key and text.
                TreeNode group = menuTree.Nodes[menu.Group] ?? menuTree.Nodes.Add(menu.Group, menu.Group);
                TreeNode menuNode = group.Nodes.Add(menu.Caption);
                foreach (ChannelEditSubMenuItem sub in menu.SubMenuItems.Values)
                {
                    // An entry with MaxCount 0 or less stays in the tree but is greyed, and the
                    // Enabled value written here is what the Add button later reads.
                    sub.Enabled = sub.MaxCount > 0;
                    TreeNode node = menuNode.Nodes.Add(sub.Caption);
                    // Only entry nodes get a Tag, so selecting a group or menu node makes
                    // SelectedEntry null.
                    node.Tag = sub;
                    node.ForeColor = sub.Enabled ? SystemColors.WindowText : SystemColors.GrayText;
                }
            }
            menuTree.ExpandAll();
            // Called with nulls to reset the description, count and Add button, since clearing the
            // tree dropped any selection.
            menuTree_AfterSelect(null, null);
            RefreshChannels();
            Visible = true;
        }

        public void HidePage()
        {
            Visible = false;
        }

        /// <summary>
        /// The checks the flags ask for: a design without channels is refused; one without
        /// microphones, amplifiers or conferencing channels goes on only when the user agrees.
        /// </summary>
        public bool CanContinue()
        {
            // Counts channels of every direction, not only the ones this page lists.
            List<VirtualChannel> channels = channelMgr.Channels.Cast<VirtualChannel>().ToList();
            if (IsFlagSet(SignalsPageInitFlags.CheckForNoSignals) && channels.Count == 0)
            {
                ShowMessage("The design has no channels. Add at least one channel.", MessageBoxButtons.OK);
                return false;
            }
            // Each row holds the flag that turns the check on, whether the design has the thing,
            // and the noun for the message; rows are asked in this order and the first declined
            // one stops.
            object[][] checks =
            {
                new object[] { SignalsPageInitFlags.CheckForMics, channels.Any(vc => vc.SignalClass == SignalClass.MicrophoneWired || vc.SignalClass == SignalClass.MicrophoneWireless), "microphones" },
                new object[] { SignalsPageInitFlags.CheckForAmps, channels.Any(vc => vc.SignalClass == SignalClass.ExternalAmplifier), "amplifiers" },
                new object[] { SignalsPageInitFlags.CheckForCodecs, channelMgr.HasConferencingChannel, "telephones or codecs" },
            };
            foreach (object[] check in checks)
            {
                // The question is shown only when the flag is set and the thing is missing; any
                // answer but Yes refuses to continue.
                if (IsFlagSet((SignalsPageInitFlags)check[0]) && !(bool)check[1]
                    && ShowMessage(string.Format("The design has no {0}. Continue anyway?", check[2]), MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return false;
            }
            return true;
        }

        public void OnNotify(INotification notification)
        {
            switch (notification.Message)
            {
                case NotificationMessage.ChannelAdded:
                case NotificationMessage.ChannelRemoved:
                case NotificationMessage.ChannelRenamed:
                    RefreshChannels();
                    break;
            }
        }

        private DialogResult ShowMessage(string text, MessageBoxButtons buttons)
        {
            // With no parent form the caption is empty; OK-only messages get a warning icon, the
            // Yes/No questions a question icon.
            Form form = FindForm();
            return MessageBox.Show(form, text, form == null ? string.Empty : form.Text, buttons,
                buttons == MessageBoxButtons.OK ? MessageBoxIcon.Warning : MessageBoxIcon.Question);
        }

        private bool IsListed(VirtualChannel vc)
        {
            // With none of the three direction flags set, no channel is listed.
            return (IsFlagSet(SignalsPageInitFlags.Inputs) && vc.SignalDirection == SignalDirection.Input)
                || (IsFlagSet(SignalsPageInitFlags.Outputs) && vc.SignalDirection == SignalDirection.Output)
                || (IsFlagSet(SignalsPageInitFlags.Submixes) && vc.SignalDirection == SignalDirection.Submix);
        }

        private void RefreshChannels()
        {
            channelList.BeginUpdate();
            channelList.Items.Clear();
            foreach (VirtualChannel vc in channelMgr.Channels.Cast<VirtualChannel>().Where(IsListed))
            {
                // The device column reads e.g. "2, channel 5" for BusID 2 and PhysicalChannelIndex
                // 5, and stays blank for BusID 0; Items.Add returns the item so its Tag is set in
                // place.
                channelList.Items.Add(new ListViewItem(new string[] { vc.Name, vc.VirtualChannelType + " " + vc.SignalDirection,
                    vc.BusID == 0 ? string.Empty : string.Format("{0}, channel {1}", vc.BusID, vc.PhysicalChannelIndex) })).Tag = vc;
            }
            channelList.EndUpdate();
            // Clearing the list drops the selection, so the Rename and Remove buttons are reset
            // here.
            channelList_SelectedIndexChanged(null, null);
        }

        private ChannelEditSubMenuItem SelectedEntry
        {
            get { return menuTree.SelectedNode == null ? null : menuTree.SelectedNode.Tag as ChannelEditSubMenuItem; }
        }

        private void menuTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ChannelEditSubMenuItem sub = SelectedEntry;
            // The description comes from the first definition only, also for composite entries.
            descriptionLabel.Text = sub == null ? string.Empty : sub.VirtualChannelDefinitions[0].Description;
            // Maximum is kept at least 1 because Minimum is 1: MaxCount 0 gives 1 with Add
            // disabled, MaxCount 4 allows 1 to 4; the count restarts at 1 on every selection.
            countUpDown.Maximum = sub == null ? 1 : Math.Max(1, sub.MaxCount);
            countUpDown.Value = 1;
            addButton.Enabled = sub != null && sub.Enabled;
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            ChannelEditSubMenuItem sub = SelectedEntry;
            int count = (int)countUpDown.Value;
            // More than one definition makes a composite entry, added count times under the
            // entry's caption; a single definition goes through RequestAddChannel.
            bool added = sub.VirtualChannelDefinitions.Length > 1
                ? channelMgr.RequestAddCompositeChannels(sub.VirtualChannelDefinitions, count, sub.Caption)
                : channelMgr.RequestAddChannel(sub.VirtualChannelDefinitions[0], count);
            // A refused add only shows a message; the list is rebuilt either way.
            if (!added)
                ShowMessage(string.Format("{0} \"{1}\" cannot be added: the devices cannot hold that many channels of this kind.", count, sub.Caption), MessageBoxButtons.OK);
            RefreshChannels();
        }

        /// <summary>
        /// Removes the selected channels with the other side of a two-sided channel.
        /// </summary>
        private void removeButton_Click(object sender, EventArgs e)
        {
            // The selection is copied to a list first, because a notification during removal would
            // rebuild channelList and change SelectedItems.
            foreach (VirtualChannel vc in channelList.SelectedItems.Cast<ListViewItem>().Select(item => (VirtualChannel)item.Tag).ToList())
            {
                channelMgr.RequestRemoveChannel(vc.Name);
                // The complement is requested by name as well, so both sides of a two-sided
                // channel go together.
                channelMgr.RequestRemoveChannel(vc.ComplementName);
            }
            RefreshChannels();
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            // Rename is enabled only with exactly one selected item; the in-place edit finishes in
            // channelList_AfterLabelEdit.
            channelList.SelectedItems[0].BeginEdit();
        }

        private void channelList_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Label is null when the user cancels the edit, and then nothing is requested.
            if (e.Label == null)
                return;
            // The old name comes from the item's Tag; on refusal CancelEdit puts the old text
            // back.
            if (!channelMgr.RequestRenameChannel(((VirtualChannel)channelList.Items[e.Item].Tag).Name, e.Label))
            {
                e.CancelEdit = true;
                ShowMessage(string.Format("\"{0}\" cannot be used: a name must not be empty or taken by another channel, group or event.", e.Label), MessageBoxButtons.OK);
            }
        }

        private void channelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remove works on any number of selected channels, Rename on exactly one.
            removeButton.Enabled = channelList.SelectedItems.Count > 0;
            renameButton.Enabled = channelList.SelectedItems.Count == 1;
        }

        /// <summary>
        /// listCaption and kind fill the two headings, e.g. kind "Input" gives "Input Types:"; the
        /// tree column stays at the left while the list stretches and the Rename and Remove buttons
        /// keep to the right.
        /// </summary>
        private void InitializeComponent(string listCaption, string kind)
        {
            Label typesLabel = new Label();
            Label listLabel = new Label();
            Label countLabel = new Label();
            this.menuTree = new TreeView();
            this.descriptionLabel = new Label();
            this.countUpDown = new NumericUpDown();
            this.addButton = new Button();
            this.channelList = new ListView();
            this.renameButton = new Button();
            this.removeButton = new Button();
            this.SuspendLayout();
            typesLabel.Text = kind + " Types:";
            typesLabel.Location = new Point(8, 8);
            typesLabel.AutoSize = true;
            this.menuTree.Location = new Point(8, 26);
            this.menuTree.Size = new Size(250, 250);
            this.menuTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.menuTree.HideSelection = false;
            this.menuTree.AfterSelect += new TreeViewEventHandler(this.menuTree_AfterSelect);
            this.descriptionLabel.Location = new Point(8, 282);
            this.descriptionLabel.Size = new Size(250, 80);
            this.descriptionLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            countLabel.Text = "Count:";
            countLabel.Location = new Point(8, 372);
            countLabel.AutoSize = true;
            countLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.countUpDown.Location = new Point(60, 368);
            this.countUpDown.Size = new Size(60, 20);
            this.countUpDown.Minimum = 1;
            this.countUpDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.addButton.Text = "&Add >";
            this.addButton.Location = new Point(183, 366);
            this.addButton.Size = new Size(75, 23);
            this.addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.addButton.Click += new EventHandler(this.addButton_Click);
            listLabel.Text = listCaption + ":";
            listLabel.Location = new Point(270, 8);
            listLabel.AutoSize = true;
            this.channelList.Location = new Point(270, 26);
            this.channelList.Size = new Size(310, 334);
            this.channelList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.channelList.View = View.Details;
            this.channelList.FullRowSelect = true;
            this.channelList.HideSelection = false;
            this.channelList.LabelEdit = true;
            this.channelList.Columns.Add("Name", 130);
            this.channelList.Columns.Add("Type", 90);
            this.channelList.Columns.Add("Device", 80);
            this.channelList.AfterLabelEdit += new LabelEditEventHandler(this.channelList_AfterLabelEdit);
            this.channelList.SelectedIndexChanged += new EventHandler(this.channelList_SelectedIndexChanged);
            this.renameButton.Text = "Re&name";
            this.renameButton.Location = new Point(424, 366);
            this.renameButton.Size = new Size(75, 23);
            this.renameButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.renameButton.Click += new EventHandler(this.renameButton_Click);
            this.removeButton.Text = "&Remove";
            this.removeButton.Location = new Point(505, 366);
            this.removeButton.Size = new Size(75, 23);
            this.removeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.removeButton.Click += new EventHandler(this.removeButton_Click);
            this.Size = new Size(588, 400);
            this.Controls.AddRange(new Control[] { typesLabel, this.menuTree, this.descriptionLabel, countLabel, this.countUpDown, this.addButton,
                listLabel, this.channelList, this.renameButton, this.removeButton });
            this.ResumeLayout(false);
        }
    }
}
