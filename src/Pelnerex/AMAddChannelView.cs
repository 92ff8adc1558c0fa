/*
 * A small tool window that lists, by name in logical order, the automixer-capable channels of the
 * document's chain that are not yet in the current automixer group, and adds the selected ones to
 * it. The group number starts at 1 and follows AutomixerGroupSelected. Every group-channel,
 * channel add, removal or rename notification rebuilds the list from the channel manager. Add
 * writes two attributes per channel and announces each channel it adds.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Lists the chain's automixer channels that are not in the group AutomixerView selected
    /// (AutomixerGroupSelected); Add puts the chosen ones in that group (am_en, am_group) and
    /// announces each with AutomixerGroupChannelAdded.
    /// </summary>
    public class AMAddChannelView : ViewFormImpl
    {
        private ListView channelList = new ListView();
        private Button addButton = new Button();
        private Button closeButton = new Button();
        private int amGroup = 1;

        public AMAddChannelView()
        {
            Text = "Add Channels";
            ClientSize = new Size(220, 300);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            channelList.Bounds = new Rectangle(8, 8, 204, 250);
            channelList.View = View.List;
            channelList.HideSelection = false;
            channelList.ListViewItemSorter = new LogicalSortListItemComparer();
            // Add is enabled only while something is selected; RebuildList turns it off again,
            // since clearing the items leaves no selection.
            channelList.SelectedIndexChanged += delegate { addButton.Enabled = channelList.SelectedItems.Count > 0; };
            addButton.Bounds = new Rectangle(56, 266, 75, 23);
            addButton.Text = "Add";
            addButton.Click += addButton_Click;
            closeButton.Bounds = new Rectangle(137, 266, 75, 23);
            closeButton.Text = "Close";
            closeButton.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { channelList, addButton, closeButton });
        }

        private IChannelManager ChannelManager
        {
            // Requires the view's document to be a DeviceChain, as the cast expects.
            get { return ((DeviceChain)Document).ChannelManager; }
        }

        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            base.Create(document, template, factory, parent);
            // The list is filled only after base.Create has set the document, because
            // ChannelManager reads it.
            RebuildList();
        }

        protected override void OnNotify(INotification notification)
        {
            switch (notification.Message)
            {
                case NotificationMessage.AutomixerGroupSelected:
                    // The first parameter carries the group number as an int.
                    amGroup = (int)notification.Parameters[0];
                    RebuildList();
                    break;
                case NotificationMessage.AutomixerGroupChannelAdded:
                case NotificationMessage.AutomixerGroupChannelRemoved:
                case NotificationMessage.ChannelAdded:
                case NotificationMessage.ChannelRemoved:
                case NotificationMessage.ChannelRenamed:
                    RebuildList();
                    break;
            }
            base.OnNotify(notification);
        }

        private void RebuildList()
        {
            Text = "Add Channels to Automixer Group " + amGroup;
            channelList.Items.Clear();
            foreach (IChannel channel in ChannelManager.Channels)
            {
                IAttributeStore store = channel.AttributeStore;
                // Only channels that have an am_en attribute are candidates; of those, every one
                // is listed except the ones both enabled and in this group. Example with amGroup
                // 1: enabled in group 2 is listed, disabled in group 1 is listed, enabled in group
                // 1 is not.
                if (store["am_en"] != null && !((bool)store.GetValue("am_en") && (int)store.GetValue("am_group") == amGroup))
                    channelList.Items.Add(channel.Name);
            }
            addButton.Enabled = false;
        }

        private void addButton_Click(object sender, System.EventArgs e)
        {
            // The names are copied out first, so the loop below does not walk the list's selection
            // while the notifications it sends may rebuild the list.
            List<string> names = new List<string>();
            foreach (ListViewItem item in channelList.SelectedItems)
                names.Add(item.Text);
            foreach (string name in names)
            {
                IChannel channel = ChannelManager.LookupChannel(name);
                channel.AttributeStore.SetValue("am_en", true);
                channel.AttributeStore.SetValue("am_group", amGroup);
                // The parameters are the group number and the channel name, in that order.
                Document.SendNotify(NotificationMessage.AutomixerGroupChannelAdded, new object[] { amGroup, name });
            }
        }
    }
}
