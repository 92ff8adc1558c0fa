/*
 * A wizard page listing every channel of the manager with a checkbox that says whether the channel
 * is kept. With CheckDeviceChannels set, ShowPage asks the manager for ChannelsNotFitting, stores
 * them in notFitting and starts them unchecked; channelsList_ItemChecked uses that list to refuse
 * checking them again. DiscardedChannels reads the unchecked items back at any time. Device chain
 * notifications clear the list until the next ShowPage.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
    /// <summary>
    /// The design's channels, each checked to be kept; the unchecked ones are the
    /// DiscardedChannels. With CheckDeviceChannels the channels the devices cannot hold start
    /// unchecked and cannot be checked; the user may uncheck more.
    /// </summary>
    public class ChannelSelectionPage : UserControl, IWizardPage
    {
        private ChannelSelectionPageInitFlags initFlags;
        private ChannelManager channelMgr;
        private string messageBoxCaption = "Channels";
        /// <summary>
        /// Only changes the info text, and only when ShowPage next runs.
        /// </summary>
        private bool canChangeDevices = true;
        /// <summary>
        /// Starts empty, so before the first ShowPage no channel is refused.
        /// </summary>
        private List<IChannel> notFitting = new List<IChannel>();
        private Label infoLabel;
        private ListView channelsList;

        public ChannelSelectionPage(ChannelSelectionPageInitFlags initFlags, ChannelManager channelMgr)
        {
            this.initFlags = initFlags;
            this.channelMgr = channelMgr;
            InitializeComponent();
        }

        public string MessageBoxCaption
        {
            get { return messageBoxCaption; }
            set { messageBoxCaption = value; }
        }

        /// <summary>
        /// Whether the user may go back and choose other devices; the page says so.
        /// </summary>
        public bool CanChangeDevices
        {
            get { return canChangeDevices; }
            set { canChangeDevices = value; }
        }

        public List<IChannel> DiscardedChannels
        {
            // Worked out from the current checkboxes on every read; after OnNotify clears the list
            // it is empty.
            get { return channelsList.Items.Cast<ListViewItem>().Where(item => !item.Checked).Select(item => (IChannel)item.Tag).ToList(); }
        }

        /// <summary>
        /// Lists the channels again for the devices now chosen.
        /// </summary>
        public void ShowPage()
        {
            // Any set bit of CheckDeviceChannels turns the check on; otherwise no channel counts
            // as not fitting.
            notFitting = (initFlags & ChannelSelectionPageInitFlags.CheckDeviceChannels) != 0 ? channelMgr.ChannelsNotFitting() : new List<IChannel>();
            // With 10 channels of which 3 do not fit, the text reads "The devices hold 7 of the 10
            // channels."
            infoLabel.Text = string.Format("The devices hold {0} of the {1} channels. Unchecked channels are discarded{2}.",
                channelMgr.Channels.Count - notFitting.Count, channelMgr.Channels.Count, canChangeDevices ? "; click Back to choose other devices" : string.Empty);
            channelsList.BeginUpdate();
            channelsList.Items.Clear();
            foreach (VirtualChannel vc in channelMgr.Channels)
            {
                bool kept = !notFitting.Contains(vc);
                ListViewItem item = new ListViewItem(new string[] { vc.Name, vc.PhysicalChannelType.ToString(), kept ? "Kept" : "Discarded" });
                item.Tag = vc;
                item.Checked = kept;
                channelsList.Items.Add(item);
            }
            channelsList.EndUpdate();
            Visible = true;
        }

        public void HidePage()
        {
            Visible = false;
        }

        public bool CanContinue()
        {
            return true;
        }

        public void OnNotify(INotification notification)
        {
            // After clearing, DiscardedChannels is empty until ShowPage runs again.
            if (notification.Message == NotificationMessage.DeviceChainConvertProject || notification.Message == NotificationMessage.DeviceChainMismatchedDevices)
                channelsList.Items.Clear();
        }

        /// <summary>
        /// A channel the devices cannot hold is unchecked again.
        /// </summary>
        private void channelsList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            IChannel channel = (IChannel)e.Item.Tag;
            // Only checking is refused; unchecking is always allowed.
            if (e.Item.Checked && notFitting.Contains(channel))
            {
                // Unchecking here raises ItemChecked once more, and that run only sets the column
                // text.
                e.Item.Checked = false;
                MessageBox.Show(FindForm(), string.Format("The devices cannot hold \"{0}\".", channel.Name), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Keeps the third column in step with the checkbox.
            e.Item.SubItems[2].Text = e.Item.Checked ? "Kept" : "Discarded";
        }

        /// <summary>
        /// NewList gives a single-select details list; the checkboxes are added here.
        /// </summary>
        private void InitializeComponent()
        {
            this.infoLabel = new Label();
            this.SuspendLayout();
            this.infoLabel.Location = new Point(8, 8);
            this.infoLabel.Size = new Size(572, 32);
            this.infoLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.channelsList = DevicesPage.NewList(new Point(8, 44), new Size(572, 336), new string[] { "Channel name", "Kind of channel", "In the new design" });
            this.channelsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.channelsList.CheckBoxes = true;
            this.channelsList.ItemChecked += new ItemCheckedEventHandler(this.channelsList_ItemChecked);
            this.Size = new Size(588, 400);
            this.Controls.AddRange(new Control[] { this.infoLabel, this.channelsList });
            this.ResumeLayout(false);
        }
    }
}
