/*
 * Shows one automixer group of a device chain at a time and lets the user add and remove the
 * channels that belong to it. The selected group number drives everything. A combo lists every
 * group with its microphone count. GetBoundChannelsForAMGroup collects the names of channels whose
 * "am_en" is true and whose "am_group" matches. RebuildPanels then draws a summary panel for the
 * group and a scrollable grid of channel strips, and RebuildGroupList fills the list of member
 * names. Document notifications, the add/remove buttons and the group checkbox re-run parts of
 * this chain. The same rebuilds also keep the view's set of visible meters registered with the
 * document's ViewMeterRegistry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Controls;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;

using Dratavia.BRABEVIO.LxControls;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Form hosting the automixer view: a toolbar row, an upper panel with the group summary and
    /// member list, and a lower scrollable grid of channel strips.
    /// </summary>
    public class AutomixerView : ViewFormImpl
    {
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label1;
        private ScrollablePanelGrid scrollablePanelGrid1;
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private RoundedPanel roundedPanel1;
        private Panel panel1;
        private CustomListView listView1;
        private ColumnHeader columnHeader1;
        private Button removeChannels;
        private Button addChannels;
        private Label label2;
        private PanelGrid panelGrid1;
        private CheckBox showGroups;
        private Button expandButton;
        private Button collapseButton;
        private LEDButton safetyMute;

        /// <summary>
        /// Item type bound to comboBox1. DisplayMember is GroupCaption and ValueMember is
        /// GroupNumber. Create sets the caption to empty and RebuildGroupCombo fills it in.
        /// </summary>
        private class AMGroupItem
        {
            private int groupNum;
            private string groupCaption;

            public AMGroupItem(int groupNum, string groupCaption)
            {
                this.groupNum = groupNum;
                this.groupCaption = groupCaption;
            }
            public int GroupNumber
            {
                get
                {
                    return this.groupNum;
                }
                set
                {
                    this.groupNum = value;
                }
            }


            public string GroupCaption
            {
                get
                {
                    return this.groupCaption;
                }
                set
                {
                    this.groupCaption = value;
                }
            }
        }
        /// <summary>
        /// One entry per automixer group, built once in Create from the "am_group" parameter
        /// limits. Entry N sits at index N-1 when the minimum is 1, which is the indexing
        /// RebuildGroupCombo uses.
        /// </summary>
        private List<AutomixerView.AMGroupItem> amGroups;

        /// <summary>
        /// Set while InitChannelDisplayCheckboxes assigns showGroups.Checked, so
        /// showGroups_CheckedChanged neither writes the flag back nor rebuilds.
        /// </summary>
        private bool initCheckBoxes;
        /// <summary>
        /// Set while RebuildGroupCombo rebinds the combo, so comboBox1_SelectedValueChanged ignores
        /// the selection events this causes.
        /// </summary>
        private bool initCombo;
        private ViewMeterRegistry viewMeters;
        /// <summary>
        /// While true, PanelGrid_VisibleMetersChanged does not forward meter sets. It is true
        /// during RebuildChannelPanels and stays true after Destroy.
        /// </summary>
        private bool delayVisibleMeterUpdate;
        private TableLayoutPanel tableLayoutPanel1;

        private Font subPanelFont = AppView.SubPanelCaptionFont;
        private Font meterScaleFont = AppView.MeterScaleFont;

        /// <summary>
        /// Names of the channels in the selected group, kept in LogicalSortStringComparer order. It
        /// feeds the member list and decides which channel panels are built.
        /// </summary>
        private List<string> boundChannels = new List<string>();
        /// <summary>
        /// Stays empty until the add-channels view is opened; Destroy then closes that view by this
        /// name.
        /// </summary>
        private string addChannelsViewName = String.Empty;
        /// <summary>
        /// Automixer group currently shown. It starts at group 1 and changes only when the user
        /// picks a combo item.
        /// </summary>
        private int amGroup = 1;

        /// <summary>
        /// Builds the controls, then colors the safety-mute LED from the application's mute color.
        /// It subscribes to the lower grid's visible-meter changes so scrolling or resizing can
        /// update the meter registry.
        /// </summary>
        public AutomixerView()
            : base()
        {
            InitializeComponent();
            this.safetyMute.LEDEnabledColor = Application.MuteLEDColor;
            this.scrollablePanelGrid1.PanelGrid.VisibleMetersChanged += new VisibleMetersChangedEventHandler(PanelGrid_VisibleMetersChanged);
        }

        /// <summary>
        /// Forwards the grid's new set of visible meters to the document's ViewMeterRegistry under
        /// this view. Forwarding is skipped while a rebuild or teardown has set
        /// delayVisibleMeterUpdate.
        /// </summary>
        private void PanelGrid_VisibleMetersChanged(Object sender, VisibleMetersChangedEventArgs args)
        {
            if (!this.delayVisibleMeterUpdate)
            {
                DeviceChain document = this.Document as DeviceChain;
                document.ViewMeterRegistry.UpdateMeterSet(this, args.MeterSet);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Re-applies the borderless, no-control-box window style on every resize, before the base
        /// handling runs.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            this.ControlBox = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;

            base.OnResize(e);
        }

        /// <summary>
        /// Hooks the combo and list events and gives the list a logical item sorter.
        /// InitializeComponent does not attach these three.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.comboBox1.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.ListViewItemSorter = new LogicalSortListItemComparer();
            base.OnLoad(e);
        }

        /// <summary>
        /// The remove button is enabled exactly when at least one member is selected.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.removeChannels.Enabled = this.listView1.SelectedItems.Count > 0;
        }

        /// <summary>
        /// A user choice of group re-queries the members, then rebuilds both panel areas and the
        /// member list. It is ignored while the combo is being rebound or has no selection.
        /// </summary>
        private void comboBox1_SelectedValueChanged(object sender, System.EventArgs e)
        {
            if ((this.comboBox1.SelectedItem != null) && (this.initCombo == false))
            {
                // GroupNumber is read from the bound item itself, so it matches the entry shown
                // even after captions change.
                this.amGroup = ((AutomixerView.AMGroupItem)this.comboBox1.SelectedItem).GroupNumber;
                GetBoundChannelsForAMGroup();
                RebuildPanels();
                RebuildGroupList();
            }
        }

        /// <summary>
        /// Sets up the view after the base has attached the document. The order matters: amGroups
        /// must exist before RebuildGroupCombo binds it. viewMeters must be registered before
        /// GetBoundChannelsForAMGroup reports meters. The combo must have a selection before
        /// RebuildGroupPanels reads SelectedItem.
        /// </summary>
        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            base.Create(document, template, factory, parent);

            // Build amGroup list combo
            SerendipityCommandParameter param = SerendipityCommandParameters.Instance.GetParameter("am_group");

            // With no system limits, amGroups is not created here.
            if (param.HasSystemLimits)
            {
                // The capacity is the maximum group number. For a 1-based range such as 1..8 that
                // is exactly one slot per group.
                this.amGroups = new List<AutomixerView.AMGroupItem>((int)param.SystemLimits.Maximum);

                for (int groupNum = (int)param.SystemLimits.Minimum; groupNum <= (int)param.SystemLimits.Maximum; groupNum++)
                {
                    this.amGroups.Add(new AutomixerView.AMGroupItem(groupNum, String.Empty));                    
                }
            }
            
            // Loads the expand-button and input-type images from the ChannelBitmaps resource set
            // of this assembly and hands them to the lower grid.
            ResourceManager resources = new ResourceManager("Dratavia.BRABEVIO.Pelnerex.ChannelBitmaps", Assembly.GetExecutingAssembly());

            scrollablePanelGrid1.PanelGrid.SubPanelExpandButtonUnpressedUntoggled = (Bitmap)resources.GetObject("expando_up_unpressed");
            // MakeTransparent with no argument uses the bitmap's lower-left pixel as the
            // transparent color, so each image's background is not drawn.
            scrollablePanelGrid1.PanelGrid.SubPanelExpandButtonUnpressedUntoggled.MakeTransparent();
            
            scrollablePanelGrid1.PanelGrid.SubPanelExpandButtonUnpressedToggled = (Bitmap)resources.GetObject("expando_down_unpressed");
            scrollablePanelGrid1.PanelGrid.SubPanelExpandButtonUnpressedToggled.MakeTransparent();

            scrollablePanelGrid1.PanelGrid.SubPanelExpandButtonPressedUntoggled = (Bitmap)resources.GetObject("expando_up_pressed");
            scrollablePanelGrid1.PanelGrid.SubPanelExpandButtonPressedUntoggled.MakeTransparent();

            scrollablePanelGrid1.PanelGrid.SubPanelExpandButtonPressedToggled = (Bitmap)resources.GetObject("expando_down_pressed");
            scrollablePanelGrid1.PanelGrid.SubPanelExpandButtonPressedToggled.MakeTransparent();

            scrollablePanelGrid1.PanelGrid.GroupPanelExpandButtonUnpressedUntoggled = (Bitmap)resources.GetObject("expando_left_unpressed");
            scrollablePanelGrid1.PanelGrid.GroupPanelExpandButtonUnpressedUntoggled.MakeTransparent();

            scrollablePanelGrid1.PanelGrid.GroupPanelExpandButtonUnpressedToggled = (Bitmap)resources.GetObject("expando_right_unpressed");
            scrollablePanelGrid1.PanelGrid.GroupPanelExpandButtonUnpressedToggled.MakeTransparent();

            scrollablePanelGrid1.PanelGrid.GroupPanelExpandButtonPressedUntoggled = (Bitmap)resources.GetObject("expando_left_pressed");
            scrollablePanelGrid1.PanelGrid.GroupPanelExpandButtonPressedUntoggled.MakeTransparent();

            scrollablePanelGrid1.PanelGrid.GroupPanelExpandButtonPressedToggled = (Bitmap)resources.GetObject("expando_right_pressed");
            scrollablePanelGrid1.PanelGrid.GroupPanelExpandButtonPressedToggled.MakeTransparent();

            scrollablePanelGrid1.PanelGrid.MonoInputBitmap = (Bitmap)resources.GetObject("mono_in");
            scrollablePanelGrid1.PanelGrid.StereoInputBitmap = (Bitmap)resources.GetObject("stereo_in");

            // Syncs the Groups checkbox with the document's display flags before any panels are
            // built.
            InitChannelDisplayCheckboxes();

            DeviceChain deviceChain = this.Document as DeviceChain;

            // Kept in a field because Destroy and GetBoundChannelsForAMGroup use the registry
            // through this view.
            this.viewMeters = deviceChain.ViewMeterRegistry;

            // Register this view with the main VMR.
            viewMeters.ViewCreate(this);

            // Meter display starts from the application-wide "EnableMeters" setting; later changes
            // arrive as MetersGlobalEnable notifications.
            scrollablePanelGrid1.PanelGrid.MetersEnabled = (bool)AppView.Application.AttributeStore.GetValue("EnableMeters");

            RebuildGroupCombo();
            GetBoundChannelsForAMGroup();
            RebuildPanels();
            RebuildGroupList();

            // Binds the safety-mute button's LEDEnable property to the "safety_mute" attribute.
            // The value is pushed on the button's Validated event, which safetyMute_Click raises.
            this.bc.AddBinding(this.safetyMute, "LEDEnable", "Validated", "safety_mute");
        }

        /// <summary>
        /// Recounts the automix-enabled channels per group, rewrites every caption, and rebinds the
        /// combo without losing the current selection.
        /// </summary>
        private void RebuildGroupCombo()
        {
            SerendipityCommandParameter param = SerendipityCommandParameters.Instance.GetParameter("am_group");

            if (param.HasSystemLimits)
            {
                // Build a table containing the number of channels for each group
                int[] grpChans = new int[(int)param.SystemLimits.Maximum];
                // Slot g-1 of grpChans counts channels whose "am_en" is true and whose "am_group"
                // is g. Channels without an "am_en" attribute are skipped.
                DeviceChain deviceChain = this.Document as DeviceChain;
                foreach (IChannel chan in deviceChain.ChannelManager.Channels)
                {
                    if ((chan.AttributeStore["am_en"] != null) && ((bool)chan.AttributeStore.GetValue("am_en") == true))
                    {
                        grpChans[(int)chan.AttributeStore.GetValue("am_group") - 1]++;
                    }
                }

                // Build amGroup list combo
                for (int groupNum = (int)param.SystemLimits.Minimum; groupNum <= (int)param.SystemLimits.Maximum; groupNum++)
                {
                    // Captions depend on the count. For example, 0 gives "3 - (empty)", 1 gives "3
                    // - (1 microphone)" and 4 gives "3 - (4 microphones)".
                    if (grpChans[groupNum-1] == 0)
                    {
                        this.amGroups[groupNum-1].GroupCaption = String.Format("{0} - (empty)", groupNum);
                    }
                    else if (grpChans[groupNum-1] == 1)
                    {
                        this.amGroups[groupNum-1].GroupCaption = String.Format("{0} - ({1} microphone)", groupNum, grpChans[groupNum-1]);
                    }
                    else
                    {
                        this.amGroups[groupNum - 1].GroupCaption = String.Format("{0} - ({1} microphones)", groupNum, grpChans[groupNum - 1]);
                    }
                }
            }

            // The index is saved before rebinding because resetting DataSource changes the
            // selection. When no previous selection exists (-1), the combo keeps whatever item
            // binding selects.
            int index = this.comboBox1.SelectedIndex;
            this.initCombo = true;
            // Clearing DataSource first makes the combo bind the same list again, so it reads the
            // rewritten captions.
            this.comboBox1.DataSource = null;
            this.comboBox1.DataSource = this.amGroups;
            this.comboBox1.DisplayMember = "GroupCaption";
            this.comboBox1.ValueMember = "GroupNumber";

            if (index != -1)
            {
                this.comboBox1.SelectedIndex = index;
            }

            this.initCombo = false;
        }

        /// <summary>
        /// Tears the view down. The meter flag is set first so meter-change events raised during
        /// teardown are not forwarded. Any add-channels view this view opened is closed before the
        /// base destroy runs.
        /// </summary>
        public override void Destroy(bool closeView)
        {
            this.delayVisibleMeterUpdate = true;

            // Unregister this view with the viewmeter registry (do before parent is set to null!).
            viewMeters.ViewDestroy(this);

            // Close the add channel view, if required
            if (this.addChannelsViewName != String.Empty)
            {
                DocViewFactory.Instance.DestroyView(this.addChannelsViewName);
            }

            base.Destroy(closeView);
        }

        /// <summary>
        /// Handles document notifications. The registry sees each notification first, then the base
        /// class. The cases below rebuild only the parts a change can affect.
        /// </summary>
        protected override void OnNotify(INotification notification)
        {
            DeviceChain deviceChain = this.Document as DeviceChain;

            // Pass notifications along to the viewmeter registry first
            viewMeters.OnNotify(this, notification);

            switch (notification.Message)
            {
                // Parameters[0] is the old name and Parameters[1] the new one. The list is
                // re-sorted because the new name may belong elsewhere. Group counts are unchanged,
                // so the combo is not rebuilt.
                case NotificationMessage.ChannelRenamed:
                    for (int i = 0; i < this.boundChannels.Count; i++)
                    {
                        if ((notification.Parameters[0] as string) == this.boundChannels[i])
                        {
                            this.boundChannels[i] = notification.Parameters[1] as string;
                            this.boundChannels.Sort(new LogicalSortStringComparer());
                            this.RebuildChannelPanels();
                            this.RebuildGroupList();
                            break;
                        }
                    }
                    break;
                // A bound channel was deleted, so the counts, the member set, the strips and the
                // list are all rebuilt.
                case NotificationMessage.ChannelRemoved:
                    for (int i = 0; i < this.boundChannels.Count; i++)
                    {
                        if ((notification.Parameters[0] as string) == this.boundChannels[i])
                        {
                            this.boundChannels.RemoveAt(i);
                            this.RebuildGroupCombo();
                            this.GetBoundChannelsForAMGroup();
                            this.RebuildChannelPanels();
                            this.RebuildGroupList();
                            break;
                        }
                    }
                    break;
                // Parameters[1] names the channel and Parameters[2] must be true. Only channels
                // already in this group trigger the rebuild, which also recomputes the member set.
                case NotificationMessage.ChannelGroupAddedChannel:
                case NotificationMessage.ChannelGroupRemovedChannel:
                    for (int i = 0; i < this.boundChannels.Count; i++)
                    {
                        if (((notification.Parameters[1] as string) == this.boundChannels[i]) && ((bool)notification.Parameters[2] == true))
                        {
                            this.RebuildGroupCombo();
                            this.GetBoundChannelsForAMGroup();
                            this.RebuildChannelPanels();
                            this.RebuildGroupList();
                        }
                    }
                    break;
                // Parameters[0] is the group number and Parameters[1] the channel name. Only
                // removals from the group on screen matter. The name is removed from
                // boundChannels, and the rest of the view is rebuilt only when it still resolves
                // to a VirtualChannel.
                case NotificationMessage.AutomixerGroupChannelRemoved:
                    if ((int)notification.Parameters[0] == this.amGroup)
                    {
                        string channelName = notification.Parameters[1] as String;
                        for (int i = 0; i < this.boundChannels.Count; i++)
                        {
                            if (channelName == this.boundChannels[i])
                            {
                                this.boundChannels.RemoveAt(i);
                                IChannel channel = deviceChain.ChannelManager.LookupChannel(channelName);

                                if (channel is VirtualChannel)
                                {
                                    VirtualChannel virtualMikeChannel = (VirtualChannel)channel;

                                    this.RebuildGroupCombo();
                                    this.GetBoundChannelsForAMGroup();
                                    this.RebuildChannelPanels();
                                    this.RebuildGroupList();
                                }
                                break;
                            }
                        }
                    }
                    break;
                // Adds for the group on screen rebuild both panel areas through RebuildPanels, so
                // the summary panel is recreated as well.
                case NotificationMessage.AutomixerGroupChannelAdded:
                    if ((int)notification.Parameters[0] == this.amGroup)
                    {
                        string channelName = notification.Parameters[1] as String;
                        IChannel channel = deviceChain.ChannelManager.LookupChannel(channelName);

                        if (channel is VirtualChannel)
                        {
                            VirtualChannel virtualMikeChannel = (VirtualChannel)channel;

                            this.RebuildGroupCombo();
                            this.GetBoundChannelsForAMGroup();
                            this.RebuildPanels();
                            this.RebuildGroupList();
                        }
                    }
                    break;
                // Parameters[0] carries the new on/off state for meters.
                case NotificationMessage.MetersGlobalEnable:
                    this.scrollablePanelGrid1.PanelGrid.MetersEnabled = (bool)notification.Parameters[0];
                    break;
                case NotificationMessage.MetersUpdated:
                    this.scrollablePanelGrid1.PanelGrid.UpdateMeters();
                    break;
                case NotificationMessage.MetersGlobalPeakEnable:
                    EnablePeakMeters((bool)notification.Parameters[0]);
                    break;
                // This message needs no action in this view.
                case NotificationMessage.MetersEnableAfterFileTransfer:
                    break;
                default:
                    break;
            }

            base.OnNotify(notification);
        }

        /// <summary>
        /// Walks group panel, channel panel, then subpanel, and sets ShowPeakValue on every LED
        /// meter. Only subpanels that implement ILevelMeterContainer and have a non-null
        /// LevelMeters list are touched.
        /// </summary>
        private void EnablePeakMeters(bool enable)
        {
            foreach (ChannelGroupPanel groupPanel in this.scrollablePanelGrid1.PanelGrid.GroupPanels)
            {
                foreach (ChannelPanel panel in groupPanel.Panels)
                {
                    foreach (ChannelSubPanel subPanel in panel.SubPanels)
                    {
                        if (subPanel is ILevelMeterContainer)
                        {
                            ILevelMeterContainer level = (ILevelMeterContainer)subPanel;
                            if (level.LevelMeters != null)
                            {
                                foreach (LxLEDMeter meter in level.LevelMeters)
                                {
                                    meter.ShowPeakValue = enable;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the upper summary grid and then the lower channel grid. Both read the combo
        /// selection and boundChannels.
        /// </summary>
        protected void RebuildPanels()
        {
            RebuildGroupPanels();
            RebuildChannelPanels();
        }

        /// <summary>
        /// Refills panelGrid1 in the upper panel with one frameless, captionless group holding one
        /// channel panel. That panel holds a single AMGroupSubPanel for the selected group, bound
        /// to the device chain's own attributes. SelectedItem must be non-null here.
        /// </summary>
        protected void RebuildGroupPanels()
        {
            ChannelGroupPanel groupPanel;
            ChannelPanel panel;
            ChannelSubPanel subPanel;
            DeviceChain deviceChain = this.Document as DeviceChain;

            // Rebuild PanelGrid area
            this.panelGrid1.ParentForm = (ViewFormImpl)this.parent;
            this.panelGrid1.ClearPanelGroups();

            groupPanel = new ChannelGroupPanel(this.factory.InvokeTarget, panelGrid1, deviceChain.AttributeStore, false);
            groupPanel.ShowFrame = false;
            groupPanel.CaptionHeight = 0;
            groupPanel.HPadding = 0;
            groupPanel.VPadding = 0;
            this.panelGrid1.AddPanelGroup(groupPanel);

            panel = new ChannelPanel(groupPanel);
            panel.BackColor = Color.AliceBlue;
            panel.BindControls(deviceChain.AttributeStore);
            panel.HPadding = 0;
            panel.VPadding = 0;
            panel.Font = this.Font;
            panel.SubPanelFont = this.subPanelFont;
            panel.SubPanelWidth = 250;

            subPanel = new Pelnerex.AMGroupSubPanel(panel, deviceChain.AttributeStore, ((AutomixerView.AMGroupItem)this.comboBox1.SelectedItem).GroupNumber, panelGrid1);
            subPanel.BorderType = Dratavia.BRABEVIO.LxControls.BorderType.None;
            subPanel.BackColor = Color.AliceBlue;
            subPanel.CaptionBackColor = Color.DarkGreen;
            subPanel.CaptionForeColor = Color.LightGreen;
            subPanel.Expanded = false;
            panel.AddSubPanel(subPanel);

            groupPanel.AddPanel(panel);
        }

        /// <summary>
        /// Rebuilds the lower grid by walking the document's flat display list, where a group entry
        /// precedes its member channels. currentChannel, currentChannelGroupPanel and groupVisible
        /// carry each group's state to the channel entries after it. Only channels named in
        /// boundChannels get a strip. Meter forwarding is held off until the grid exists, then the
        /// visible set is reported once.
        /// </summary>
        protected void RebuildChannelPanels()
        {
            ChannelPanel channelPanel;
            DeviceChain deviceChain = this.Document as DeviceChain;
            ChannelGroupPanel currentChannelGroupPanel = null;
            IChannel currentChannel = null;
            Boolean groupVisible = false;
            VirtualChannelGroup virtualChannelGroup = null;
            Boolean groupsDisplayed = false;

            this.delayVisibleMeterUpdate = true;

            // Rebuild PanelGrid area
            this.scrollablePanelGrid1.PanelGrid.ParentForm = (ViewFormImpl)this.parent;
            this.scrollablePanelGrid1.PanelGrid.ClearPanelGroups();

            // The display list is re-derived first so it reflects current groups and display
            // flags.
            deviceChain.RebuildChannelDisplayList();

            foreach (IChannel channel in deviceChain.ChannelDisplayList)
            {
                if (channel is NullChannelGroup)
                {
                    // Only the null group named "Inputs" gets a panel. Other null groups add no
                    // panel and leave the current group state unchanged.
                    if (channel.Name == "Inputs")
                    {
                        // Group used to display ungrouped inputs.
                        currentChannel = channel;

                        currentChannelGroupPanel = new ChannelGroupPanel(this.factory.InvokeTarget, this.scrollablePanelGrid1.PanelGrid, channel.AttributeStore);
                        currentChannelGroupPanel.ShowFrame = false;
                        // The Inputs caption is hidden only when no real group has appeared
                        // earlier in the list. If Inputs comes first, for example, it shows no
                        // caption.
                        if (groupsDisplayed == false)
                        {
                            currentChannelGroupPanel.CaptionHeight = 0;
                        }
                        groupVisible = true; // Always show the Inputs group.
                        this.scrollablePanelGrid1.PanelGrid.AddPanelGroup(currentChannelGroupPanel);
                    }
                    // else, ignore other NullGroup.
                }
                else if (channel is VirtualChannelGroup)
                {
                    // A group is shown only if at least one of its channels is in boundChannels. A
                    // group whose members all sit in other automixer groups is skipped along with
                    // its channels.
                    groupsDisplayed = true;

                    // Create a ChannelGroupPanel if any member of the channel group is in this AM group.
                    currentChannel = channel;
                    virtualChannelGroup = (channel as VirtualChannelGroup);

                    // Set the groupVisible flag based on whether there's at least one chan in the group in the selected group
                    groupVisible = false;
                    foreach (VirtualChannel vmc in virtualChannelGroup.Channels)
                    {
                        if (this.boundChannels.Contains(vmc.Name))
                        {
                            groupVisible = true;
                            break;
                        }
                    }

                    // The group's master panel binds to the group's own attributes. It gets input
                    // subpanels only when the group contains inputs.
                    if (groupVisible)
                    {
                        // Show group, need a panel.
                        currentChannelGroupPanel = new ChannelGroupPanel(this.factory.InvokeTarget, this.scrollablePanelGrid1.PanelGrid, virtualChannelGroup.AttributeStore);
                        currentChannelGroupPanel.BackColor = Application.GroupPanelColor;
                        this.scrollablePanelGrid1.PanelGrid.AddPanelGroup(currentChannelGroupPanel);

                        // Create a panel for the master of the group
                        channelPanel = new ChannelPanel(currentChannelGroupPanel);
                        channelPanel.BindControls(channel.AttributeStore);
                        if (virtualChannelGroup.ContainsInputs)
                        {
                            this.CreateInputSubPanels(channelPanel, this.subPanelFont, this.scrollablePanelGrid1.PanelGrid, Application.GroupPanelColor, Application.SubPanelColor, Application.InputSubPanelCaptionColor, Application.InputSubPanelCaptionTextColor, channel);
                        }

                        currentChannelGroupPanel.MasterPanel = channelPanel;
                    }
                }
                else if (channel is VirtualChannel)
                {
                    // Only if group visible
                    if (groupVisible)
                    {
                        // Members are added only under the Inputs group or a visible real group,
                        // and only if their name is in boundChannels.
                        if ((currentChannel is NullChannelGroup) && (currentChannel.Name == "Inputs") ||
                            (currentChannel is VirtualChannelGroup))
                        {
                            VirtualChannel virtualMikeChannel = (channel as VirtualChannel);

                            if (this.boundChannels.Contains(channel.Name))
                            {
                                // Create a panel for the channel
                                channelPanel = new ChannelPanel(currentChannelGroupPanel);
                                channelPanel.BindControls(virtualMikeChannel.AttributeStore);
                                this.CreateInputSubPanels(channelPanel, this.subPanelFont, this.scrollablePanelGrid1.PanelGrid, Application.InputPanelColor, Application.SubPanelColor, Application.InputSubPanelCaptionColor, Application.InputSubPanelCaptionTextColor, virtualMikeChannel);
                                currentChannelGroupPanel.AddPanel(channelPanel);
                            }
                        }
                    }
                }
            }

            // New meters take the application's current peak-display setting, since the panels
            // were just created.
            this.EnablePeakMeters((bool)AppView.Application.AttributeStore.GetValue("EnablePeakMeters"));
            this.scrollablePanelGrid1.PanelGrid.LayoutGroupPanels();
            this.scrollablePanelGrid1.PanelGrid.Create();
            // Forwarding resumes only after Create has laid out the grid, so the explicit update
            // below reports the final visible meters.
            this.delayVisibleMeterUpdate = false;
            deviceChain.ViewMeterRegistry.UpdateMeterSet(this, this.scrollablePanelGrid1.PanelGrid.DetermineVisibleMeters());
        }

        /// <summary>
        /// Fills one channel panel with four subpanels in a fixed order: info, name, input level
        /// and automixer. For a group, bitmap stays null and numberOfChannels stays 0. A stereo
        /// channel uses 2 and the stereo image; any other virtual channel uses 1 and the mono
        /// image. panelBackColor colors only the info subpanel. The panel's own color depends only
        /// on whether the channel is a group.
        /// </summary>
        protected void CreateInputSubPanels(ChannelPanel panel, Font subPanelFont, PanelGrid panelGrid, Color panelBackColor, Color subPanelBackColor, Color subPanelCaptionBackColor, Color subPanelCaptionForeColor, IChannel channel)
        {
            ChannelSubPanel subPanel;
            Bitmap bitmap = null;
            int numberOfChannels = 0;
            Boolean isGroup = (channel is VirtualChannelGroup);

            // Panel
            panel.BackColor = isGroup ? Application.GroupPanelColor : Application.PanelColor;
            panel.Font = this.Font;
            panel.SubPanelFont = subPanelFont;
            panel.MeterScaleFont = this.meterScaleFont;

            if (channel is VirtualChannel)
            {
                VirtualChannel virtualMikeChannel = (channel as VirtualChannel);

                if (virtualMikeChannel.VirtualChannelType == VirtualChannelType.Stereo)
                {
                    bitmap = panelGrid.StereoInputBitmap;
                    numberOfChannels = 2;
                }
                else // VirtualMonoChannel
                {
                    bitmap = panelGrid.MonoInputBitmap;
                    numberOfChannels = 1;
                }
            }

            // ChannelInfo subpanel
            subPanel = new ChannelInfoSubPanel(panel, channel, panelGrid, bitmap);
            subPanel.BackColor = panelBackColor;
            subPanel.BorderType = Dratavia.BRABEVIO.LxControls.BorderType.None;
            subPanel.Shape = ChannelPanelShape.RoundedTopRectangle;
            panel.AddSubPanel(subPanel);

            // ChannelName subpanel
            subPanel = new ChannelNameSubPanel(panel, channel.AttributeStore, panelGrid);
            panel.AddSubPanel(subPanel);

            // LevelIn subpanel
            subPanel = new LevelInSubPanel(panel, channel.AttributeStore, numberOfChannels, isGroup, AppView.CRTriuneDisplayList, AppView.SRTriuneDisplayList, AppView.SRDelayDisplayList, panelGrid);

            // A channel with no "mute" attribute gets the disabled color on its level subpanel.
            if (channel.AttributeStore["mute"] != null)
            {
                subPanel.BackColor = subPanelBackColor;
            }
            else
            {
                subPanel.BackColor = Application.SubPanelDisabledColor;
            }

            subPanel.CaptionBackColor = subPanelCaptionBackColor;
            subPanel.CaptionForeColor = subPanelCaptionForeColor;
            // The level subpanel starts collapsed and the automixer subpanel expanded, so the
            // automix controls are visible by default.
            subPanel.Expanded = false;
            panel.AddSubPanel(subPanel);

            // AMClipFader subpanel
            subPanel = new Pelnerex.AMSubPanel(panel, channel.AttributeStore, isGroup, panelGrid, true, false, false);
            subPanel.BackColor = subPanelBackColor;
            subPanel.CaptionBackColor = subPanelCaptionBackColor;
            subPanel.CaptionForeColor = subPanelCaptionForeColor;
            subPanel.Expanded = true;
            panel.AddSubPanel(subPanel);
        }

        /// <summary>
        /// Refills the member list from boundChannels in its sorted order, with both text and tag
        /// set to the name. Names that no longer resolve to a channel are left out. Clearing drops
        /// the selection, so the remove button state is recomputed.
        /// </summary>
        protected void RebuildGroupList()
        {
            IChannel chan;
            ListViewItem item;
            DeviceChain deviceChain = this.Document as DeviceChain;

            this.listView1.Items.Clear();
            foreach (string chanName in this.boundChannels)
            {
                chan = deviceChain.ChannelManager.LookupChannel(chanName);
                if (chan != null)
                {
                    item = new ListViewItem();
                    item.Text = chan.Name;
                    item.Tag = chan.Name;
                    this.listView1.Items.Add(item);
                }
            }
            this.removeChannels.Enabled = this.listView1.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Rebuilds boundChannels from every channel whose "am_en" is true and whose "am_group"
        /// equals amGroup. Channels with no "am_en" attribute are skipped, duplicates are ignored,
        /// and the result is logically sorted. The meter registry is updated with whatever the
        /// lower grid shows at that moment.
        /// </summary>
        protected void GetBoundChannelsForAMGroup()
        {
            DeviceChain deviceChain = this.Document as DeviceChain;
            this.boundChannels.Clear();

            foreach (VirtualChannel vc in deviceChain.ChannelManager.Channels)
            {
                if ((vc.AttributeStore["am_en"] != null) &&
                    ((int)vc.AttributeStore.GetValue("am_group") == amGroup) &&
                    (bool)vc.AttributeStore.GetValue("am_en") &&
                    (!this.boundChannels.Contains(vc.Name)))
                {
                    this.boundChannels.Add(vc.Name);
                }
            }

            this.boundChannels.Sort(new LogicalSortStringComparer());

            viewMeters.UpdateMeterSet(this, this.scrollablePanelGrid1.PanelGrid.DetermineVisibleMeters());
        }

        /// <summary>
        /// Meter names for channels using the "cr" triune post-processing meters. All three lists
        /// share every entry except the post level and post peak names.
        /// </summary>
        private List<String> crMeters = new List<String>(new String[] 
        {
            "level_pre",
            "peak_pre",
            "level_triune_cr_post",
            "peak_triune_cr_post",
            "agc_gain",
            "aec_room_gain_left",
            "aec_room_gain_right",
            "aec_state",
            "am_gate",
            "am_camera_gate",
        });
        /// <summary>
        /// Same meters as crMeters, but with the "raw" triune post level and peak.
        /// </summary>
        private List<String> rawMeters = new List<String>(new String[] 
        {
            "level_pre",
            "peak_pre",
            "level_triune_raw_post",
            "peak_triune_raw_post",
            "agc_gain",
            "aec_room_gain_left",
            "aec_room_gain_right",
            "aec_state",
            "am_gate",
            "am_camera_gate",
        });
        /// <summary>
        /// Same meters with the plain post level and peak.
        /// </summary>
        private List<String> defaultMeters = new List<String>(new String[] 
        {
            "level_pre",
            "peak_pre",
            "level_post",
            "peak_post",
            "agc_gain",
            "aec_room_gain_left",
            "aec_room_gain_right",
            "aec_state",
            "am_gate",
            "am_camera_gate",
        });

        /// <summary>
        /// Wired and wireless microphones get the cr list. Other analog or USB channels get the
        /// default list, and everything else gets the raw list. The field itself is returned, not a
        /// copy.
        /// </summary>
        private List<String> GetMeterNamesForChannel(VirtualChannel channel)
        {
            switch (channel.SignalClass)
            {
                case SignalClass.MicrophoneWired:
                case SignalClass.MicrophoneWireless:
                    return this.crMeters;
                default:
                    if ((channel.PhysicalChannelType == Dratavia.BRABEVIO.Devices.PhysicalChannelType.Analog)
                        ||
                        (channel.PhysicalChannelType == Dratavia.BRABEVIO.Devices.PhysicalChannelType.Usb))
                    {
                        return this.defaultMeters;
                    }
                    else
                    {
                        return this.rawMeters;
                    }
            }
        }

        /// <summary>
        /// Builds the layout. A two-column table holds the toolbar in row 0, the rounded panel with
        /// the summary grid, member list and add/remove buttons in row 1, and the scrollable
        /// channel grid in row 2, all in column 1. Toolbar, checkbox and button handlers are wired
        /// here; the combo and list handlers are wired in OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            Dratavia.BRABEVIO.LxControls.LxMouseCapture lxMouseCapture1 = new Dratavia.BRABEVIO.LxControls.LxMouseCapture();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.scrollablePanelGrid1 = new Pelnerex.ScrollablePanelGrid();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.safetyMute = new Dratavia.BRABEVIO.Controls.LEDButton();
            this.showGroups = new System.Windows.Forms.CheckBox();
            this.expandButton = new System.Windows.Forms.Button();
            this.collapseButton = new System.Windows.Forms.Button();
            this.roundedPanel1 = new Dratavia.BRABEVIO.Controls.RoundedPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listView1 = new Dratavia.BRABEVIO.Controls.CustomListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.removeChannels = new System.Windows.Forms.Button();
            this.addChannels = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.panelGrid1 = new PanelGrid();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.roundedPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(206, 4);
            this.comboBox1.Margin = new System.Windows.Forms.Padding(2, 4, 3, 3);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(144, 21);
            this.comboBox1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(100, 1);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 1, 0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.label1.Size = new System.Drawing.Size(104, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "Automixer Group:";
            // 
            // scrollablePanelGrid1
            // 
            this.scrollablePanelGrid1.AutoScroll = true;
            this.scrollablePanelGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scrollablePanelGrid1.Location = new System.Drawing.Point(0, 286);
            this.scrollablePanelGrid1.Margin = new System.Windows.Forms.Padding(0, 4, 4, 4);
            this.scrollablePanelGrid1.MinimumSize = new System.Drawing.Size(550, 0);
            this.scrollablePanelGrid1.Name = "scrollablePanelGrid1";
            this.scrollablePanelGrid1.Size = new System.Drawing.Size(787, 342);
            this.scrollablePanelGrid1.TabIndex = 8;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel1.Controls.Add(this.safetyMute);
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.comboBox1);
            this.flowLayoutPanel1.Controls.Add(this.showGroups);
            this.flowLayoutPanel1.Controls.Add(this.expandButton);
            this.flowLayoutPanel1.Controls.Add(this.collapseButton);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(785, 31);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // safetyMute
            // 
            this.safetyMute.AutoSize = true;
            this.safetyMute.LEDDisabledColor = System.Drawing.Color.Black;
            this.safetyMute.LEDEnable = false;
            this.safetyMute.LEDEnabledColor = System.Drawing.Color.Red;
            this.safetyMute.LEDLocation = new System.Drawing.Point(8, 6);
            this.safetyMute.LEDSize = new System.Drawing.Size(11, 11);
            this.safetyMute.Location = new System.Drawing.Point(3, 3);
            this.safetyMute.Name = "safetyMute";
            this.safetyMute.Size = new System.Drawing.Size(89, 23);
            this.safetyMute.TabIndex = 0;
            this.safetyMute.Text = "Safety Mute";
            this.safetyMute.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.safetyMute.UseVisualStyleBackColor = true;
            this.safetyMute.Click += new System.EventHandler(this.safetyMute_Click);
            // 
            // showGroups
            // 
            this.showGroups.AutoSize = true;
            this.showGroups.Checked = true;
            this.showGroups.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showGroups.Location = new System.Drawing.Point(369, 7);
            this.showGroups.Margin = new System.Windows.Forms.Padding(16, 7, 3, 3);
            this.showGroups.Name = "showGroups";
            this.showGroups.Size = new System.Drawing.Size(60, 17);
            this.showGroups.TabIndex = 2;
            this.showGroups.Text = "Groups";
            this.showGroups.UseVisualStyleBackColor = true;
            this.showGroups.CheckedChanged += new System.EventHandler(this.showGroups_CheckedChanged);
            // 
            // expandButton
            // 
            this.expandButton.AutoSize = true;
            this.expandButton.Location = new System.Drawing.Point(435, 3);
            this.expandButton.Name = "expandButton";
            this.expandButton.Size = new System.Drawing.Size(78, 23);
            this.expandButton.TabIndex = 3;
            this.expandButton.Text = "Expand All";
            this.expandButton.UseVisualStyleBackColor = true;
            this.expandButton.Click += new System.EventHandler(this.expandButton_Click);
            // 
            // collapseButton
            // 
            this.collapseButton.AutoSize = true;
            this.collapseButton.Location = new System.Drawing.Point(519, 3);
            this.collapseButton.Name = "collapseButton";
            this.collapseButton.Size = new System.Drawing.Size(78, 23);
            this.collapseButton.TabIndex = 4;
            this.collapseButton.Text = "Collapse All";
            this.collapseButton.UseVisualStyleBackColor = true;
            this.collapseButton.Click += new System.EventHandler(this.collapseButton_Click);
            // 
            // roundedPanel1
            // 
            this.roundedPanel1.AutoScroll = true;
            this.roundedPanel1.Controls.Add(this.panel1);
            this.roundedPanel1.CornerRadius = 6F;
            this.roundedPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.roundedPanel1.Location = new System.Drawing.Point(5, 38);
            this.roundedPanel1.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.roundedPanel1.Name = "roundedPanel1";
            this.roundedPanel1.PanelColor = System.Drawing.Color.Gray;
            this.roundedPanel1.Size = new System.Drawing.Size(553, 241);
            this.roundedPanel1.TabIndex = 13;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.AliceBlue;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.listView1);
            this.panel1.Controls.Add(this.removeChannels);
            this.panel1.Controls.Add(this.addChannels);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.panelGrid1);
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(545, 233);
            this.panel1.TabIndex = 10;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView1.EditSubItem = null;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.IgnoreSortColumns = null;
            this.listView1.LastClickedColumn = -1;
            this.listView1.LineContrastColor1 = System.Drawing.Color.White;
            this.listView1.LineContrastColor2 = System.Drawing.Color.AliceBlue;
            this.listView1.Location = new System.Drawing.Point(267, 26);
            this.listView1.Name = "listView1";
            this.listView1.RequireOneSelection = true;
            this.listView1.ShowLineContrast = false;
            this.listView1.SimulateScrollEventFromMouseWheel = false;
            this.listView1.Size = new System.Drawing.Size(144, 199);
            this.listView1.TabIndex = 5;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 120;
            // 
            // removeChannels
            // 
            this.removeChannels.Enabled = false;
            this.removeChannels.Location = new System.Drawing.Point(419, 143);
            this.removeChannels.Name = "removeChannels";
            this.removeChannels.Size = new System.Drawing.Size(110, 23);
            this.removeChannels.TabIndex = 7;
            this.removeChannels.Text = "Remove Channels";
            this.removeChannels.UseVisualStyleBackColor = true;
            this.removeChannels.Click += new System.EventHandler(this.removeChannels_Click);
            // 
            // addChannels
            // 
            this.addChannels.Location = new System.Drawing.Point(419, 85);
            this.addChannels.Name = "addChannels";
            this.addChannels.Size = new System.Drawing.Size(110, 23);
            this.addChannels.TabIndex = 6;
            this.addChannels.Text = "Add Channels...";
            this.addChannels.UseVisualStyleBackColor = true;
            this.addChannels.Click += new System.EventHandler(this.addChannels_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(264, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(116, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Channels In Group:";
            // 
            // panelGrid1
            // 
            this.panelGrid1.BindingCollection = null;
            this.panelGrid1.CurrentVisualComboBox = null;
            this.panelGrid1.CurrentVisualControl = null;
            this.panelGrid1.CurrentVisualNumericUpDown = null;
            this.panelGrid1.CurrentVisualTextBox = null;
            this.panelGrid1.GroupPanelExpandButtonPaintHighlight = null;
            this.panelGrid1.GroupPanelExpandButtonPressedToggled = null;
            this.panelGrid1.GroupPanelExpandButtonPressedUntoggled = null;
            this.panelGrid1.GroupPanelExpandButtonUnpressedToggled = null;
            this.panelGrid1.GroupPanelExpandButtonUnpressedUntoggled = null;
            this.panelGrid1.HPadding = 4;
            this.panelGrid1.Location = new System.Drawing.Point(3, 0);
            this.panelGrid1.MetersEnabled = true;
            this.panelGrid1.MonoInputBitmap = null;
            this.panelGrid1.MonoMixBitmap = null;
            this.panelGrid1.MonoOutputBitmap = null;
            lxMouseCapture1.CapturedControl = null;
            lxMouseCapture1.InCapture = false;
            lxMouseCapture1.Offset = new System.Drawing.Point(0, 0);
            this.panelGrid1.MouseCapture = lxMouseCapture1;
            this.panelGrid1.MouseWheelHandled = false;
            this.panelGrid1.Name = "panelGrid1";
            this.panelGrid1.ParentForm = null;
            this.panelGrid1.Size = new System.Drawing.Size(241, 230);
            this.panelGrid1.StereoInputBitmap = null;
            this.panelGrid1.StereoMixBitmap = null;
            this.panelGrid1.StereoOutputBitmap = null;
            this.panelGrid1.SubPanelExpandButtonPaintHighlight = null;
            this.panelGrid1.SubPanelExpandButtonPressedToggled = null;
            this.panelGrid1.SubPanelExpandButtonPressedUntoggled = null;
            this.panelGrid1.SubPanelExpandButtonUnpressedToggled = null;
            this.panelGrid1.SubPanelExpandButtonUnpressedUntoggled = null;
            this.panelGrid1.SubPanelFont = null;
            this.panelGrid1.TabIndex = 8;
            this.panelGrid1.Text = "panelGrid1";
            this.panelGrid1.ViewportRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.panelGrid1.VPadding = 4;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.scrollablePanelGrid1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.roundedPanel1, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(791, 632);
            this.tableLayoutPanel1.TabIndex = 14;
            // 
            // AutomixerView
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(791, 632);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutomixerView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ProjectView";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.roundedPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Reuses the add-channels view already open for this document, or creates and centers a
        /// new one. It shows the view non-modally, remembers its name so Destroy can close it, and
        /// tells it which group is selected.
        /// </summary>
        private void addChannels_Click(object sender, System.EventArgs e)
        {
            DocViewFactory factory = DocViewFactory.Instance;
            IView addChannelsView = factory.FindView("AMAddChannelView", this.Document);

            if (addChannelsView == null)
            {
                addChannelsView = DocViewFactory.Instance.CreateView("AMAddChannelView", this.Document, null);
                addChannelsView.CenterView(this.parent);
            }

            addChannelsView.ShowView(ShowViewMode.Nonmodal);
            this.addChannelsViewName = addChannelsView.ViewName;
            addChannelsView.SendNotify(Document, NotificationMessage.AutomixerGroupSelected, new object[]{((AutomixerView.AMGroupItem)this.comboBox1.SelectedItem).GroupNumber});
        }

        /// <summary>
        /// For each selected member that still resolves, clears "am_en" and resets "am_group" to 1,
        /// then announces the removal for the selected group. The count is taken before the loop,
        /// which removes items. Captions are always recounted; members, strips and the list are
        /// rebuilt only if something was selected.
        /// </summary>
        private void removeChannels_Click(object sender, System.EventArgs e)
        {
            DeviceChain deviceChain = this.Document as DeviceChain;
            IChannel channel;
            int itemsRemoved = this.listView1.SelectedItems.Count;

            foreach (ListViewItem item in this.listView1.SelectedItems)
            {
                channel = deviceChain.ChannelManager.LookupChannel((string)item.Tag);
                if (channel != null)
                {
                    channel.AttributeStore.SetValue("am_en", false);
                    channel.AttributeStore.SetValue("am_group", 1);

                    // Keep track of this change in this AM view.
                    this.SendNotify(Document, NotificationMessage.AutomixerGroupChannelRemoved, new object[] { ((AutomixerView.AMGroupItem)this.comboBox1.SelectedItem).GroupNumber, channel.Name });

                    this.listView1.Items.Remove(item);
                }
            }

            this.RebuildGroupCombo();
            if (itemsRemoved > 0)
            {
                this.GetBoundChannelsForAMGroup();
                this.RebuildChannelPanels();
                this.RebuildGroupList();
            }

            
        }

        /// <summary>
        /// Sets the Groups checkbox from the document's Groups display flag under the
        /// initCheckBoxes guard.
        /// </summary>
        protected void InitChannelDisplayCheckboxes()
        {
            DeviceChain deviceChain = this.Document as DeviceChain;
            this.initCheckBoxes = true;

            showGroups.Checked = DeviceChain.IsChannelDisplayFlagSet(deviceChain.ChannelDisplayFlags, ChannelDisplayFlags.Groups);
            this.initCheckBoxes = false;
        }

        /// <summary>
        /// A user toggle writes the Groups flag into the document's display flags by reference,
        /// then rebuilds the lower grid so the re-derived display list is used.
        /// </summary>
        private void showGroups_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.initCheckBoxes)
            {
                DeviceChain deviceChain = this.Document as DeviceChain;

                DeviceChain.SetChannelDisplayFlag(ref deviceChain.ChannelDisplayFlags, ChannelDisplayFlags.Groups, showGroups.Checked);

                RebuildChannelPanels();
            }
        }

        /// <summary>
        /// Marks every channel group expanded. No rebuild is done here.
        /// </summary>
        private void expandButton_Click(object sender, System.EventArgs e)
        {
            DeviceChain deviceChain = this.Document as DeviceChain;

            foreach (VirtualChannelGroup group in deviceChain.ChannelManager.ChannelGroups)
            {
                group.Expanded = true;
            }
        }

        /// <summary>
        /// Marks every channel group collapsed. No rebuild is done here.
        /// </summary>
        private void collapseButton_Click(object sender, System.EventArgs e)
        {
            DeviceChain deviceChain = this.Document as DeviceChain;

            foreach (VirtualChannelGroup group in deviceChain.ChannelManager.ChannelGroups)
            {
                group.Expanded = false;
            }
        }

        /// <summary>
        /// Validate raises the Validated event that the binding made in Create listens for, so the
        /// button's LEDEnable value is sent to "safety_mute" on the click.
        /// </summary>
        private void safetyMute_Click(object sender, System.EventArgs e)
        {
            this.Validate();
        }
    }
}
