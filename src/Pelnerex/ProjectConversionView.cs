/*
 * Drives a two-page wizard over a DeviceChain document: device selection first, then channel
 * selection. Both pages work on the document's InstantDesignerChannelManager. A convert-project or
 * mismatched-devices notification reloads that manager from an original device chain and restarts
 * the wizard at its first page. Finish asks the application to finalize the configuration, passing
 * the document, that original chain and the channels the channel page discarded.
 * originalDeviceChain is assigned only in OnNotify, so one of those two notifications has to
 * arrive before Finish for a chain to be passed on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Pelnerex.InstantDesigner;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// This class represents the Convert Project Devices wizard view. When displayed, 
    /// it allows the user to select devices, and select/deselect device channels in the 
    /// current project.
    /// </summary>
    public class ProjectConversionView : WizardView
    {
        /// <summary>
        /// The chain the conversion starts from, taken from parameter 0 of a convert or
        /// mismatched-devices notification; it stays null until one of them arrives.
        /// </summary>
        private DeviceChain originalDeviceChain;

        #region UI elements

        // wizard pages
        private ChannelSelectionPage channelPage;
        private DevicesPage devicesPage;

        // required Designer variable
        private System.ComponentModel.IContainer components = null;

        // bevel
        private System.Windows.Forms.Label bevel;

        #endregion

        public ProjectConversionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called when the framework creates the view.
        /// </summary>
        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            base.Create(document, template, factory, parent);

            // The document is cast to DeviceChain, and both pages receive the same
            // InstantDesignerChannelManager, so device choices on the first page are what the
            // channel page works with.
            DeviceChain device = document as DeviceChain;

            // Create the device selection wizard page.
            devicesPage = new DevicesPage(
                DevicesPageInitFlags.ManuallySelectDevices |
                DevicesPageInitFlags.ShowSignalGeneratorCount |
                DevicesPageInitFlags.ShowSubmixCount |
                DevicesPageInitFlags.ShowLogicCount,
                device.InstantDesignerChannelManager);
            devicesPage.MessageBoxCaption = "Convert Project Devices";
            // Pages are indexed in the order they are added, so devicesPage is page 0 and
            // channelPage is page 1, which the sequence {0, 1} below relies on.
            AddPage(devicesPage);

            // Create the signal routing wizard page.
            channelPage = new ChannelSelectionPage(
                ChannelSelectionPageInitFlags.CheckDeviceChannels,
                device.InstantDesignerChannelManager);
            channelPage.MessageBoxCaption = "Convert Project Devices";
            AddPage(channelPage);

            // Add the pages to the wizard.
            AddPageSequence(new[] { 0, 1 });

            // Set the wizard to the first page.
            SequenceIndex = 0;
            // Both indices are reset so the current page resolves to pageSequences[0][0], the
            // devices page.
            PageIndex = 0;

            // Finish is handled in this view; Next and Back are left to the base wizard.
            FinishClicked += ProjectConversionView_FinishClicked;
        }

        /// <summary>
        /// Sends the finalize request with KeepChannelParameters; the cancellable args are never
        /// changed, so this handler does not stop the wizard from finishing.
        /// </summary>
        private void ProjectConversionView_FinishClicked(object sender, CancellableButtonClickedEventArgs args)
        {
            DeviceChain device = Document as DeviceChain;

            AppView.Application.SendNotify(NotificationMessage.InstantDesignerFinalizeConfiguration,
                new object[] { device, FinalizeConfigurationOption.KeepChannelParameters, originalDeviceChain,
                    channelPage.DiscardedChannels });
        }

        /// <summary>
        /// Handles three messages, then forwards every notification to the channel page, the
        /// devices page and the base view, in that order, so the pages see the manager after it has
        /// been reloaded.
        /// </summary>
        protected override void OnNotify(INotification notification)
        {
            DeviceChain device;

            switch (notification.Message)
            {
                case NotificationMessage.DeviceChainConvertProject:
                    device = Document as DeviceChain;
                    originalDeviceChain = notification.Parameters[0] as DeviceChain;
                    // Channels and channel groups come straight from the original chain's
                    // ChannelManager, while each original device is rebuilt as a new
                    // SerendipityDevice from its type, plugin type and bus ID.
                    device.InstantDesignerChannelManager.Init(originalDeviceChain.ChannelManager.Channels,
                        originalDeviceChain.ChannelManager.ChannelGroups,
                        originalDeviceChain.Devices.ConvertAll(d => new Devices.SerendipityDevice(d.DeviceType, d.PluginType, d.BusID)),
                        originalDeviceChain);
                    // The current page is hidden before PageIndex is reset and page 0 shown, so
                    // the wizard restarts at device selection with the reloaded data; the lookup
                    // maps a position in the active sequence to a page, e.g. sequence 0, position
                    // 1 gives page 1.
                    pages[pageSequences[sequenceIndex][pageIndex]].HidePage();
                    PageIndex = 0;
                    pages[pageSequences[sequenceIndex][pageIndex]].ShowPage();
                    UpdateNavigationButtons();
                    break;

                case NotificationMessage.DeviceChainMismatchedDevices:
                    device = Document as DeviceChain;
                    originalDeviceChain = notification.Parameters[0] as DeviceChain;
                    // Parameter 1 holds the devices found on the system; they replace the original
                    // chain's devices in the manager.
                    List<Comm.DiscoveredDevice> discoveredDevices = notification.Parameters[1] as List<Comm.DiscoveredDevice>;
                    List<Devices.SerendipityDevice> serendipityDevices = new List<Devices.SerendipityDevice>();

                    foreach (Comm.DiscoveredDevice discoveredDevice in discoveredDevices)
                    {
                        serendipityDevices.Add(new Devices.SerendipityDevice(discoveredDevice.DeviceType,
                            discoveredDevice.PluginType, discoveredDevice.BusID));
                    }

                    device.InstantDesignerChannelManager.Init(originalDeviceChain.ChannelManager.Channels,
                        originalDeviceChain.ChannelManager.ChannelGroups,
                        serendipityDevices,
                        originalDeviceChain);
                    // Flags are OR'd in, so they accumulate with those set in Create and by
                    // earlier notifications; device selection is turned off and the channel page
                    // may not change devices.
                    devicesPage.InitFlags |= DevicesPageInitFlags.DisableDeviceSelection;
                    devicesPage.ConfiguredDevicesCaption = "Discovered Devices";
                    channelPage.CanChangeDevices = false;
                    pages[pageSequences[sequenceIndex][pageIndex]].HidePage();
                    PageIndex = 0;
                    pages[pageSequences[sequenceIndex][pageIndex]].ShowPage();
                    UpdateNavigationButtons();
                    break;

                case NotificationMessage.DeviceChainConvertPlugins:
                    // Only adjusts the devices page flags; unlike the other two cases, the manager
                    // is not reloaded and the wizard does not return to the first page.
                    devicesPage.InitFlags |= DevicesPageInitFlags.HideDeviceSelection | DevicesPageInitFlags.EnableOnlyPluginSelection;
                    break;
            }

            channelPage.OnNotify(notification);
            devicesPage.OnNotify(notification);
            base.OnNotify(notification);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectConversionView));
            this.bevel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bnCancel
            // 
            this.bnCancel.Location = new System.Drawing.Point(510, 389);
            // 
            // bnBack
            // 
            this.bnBack.Location = new System.Drawing.Point(329, 389);
            // 
            // bnNext
            // 
            this.bnNext.Location = new System.Drawing.Point(410, 389);
            // 
            // panelPage
            // 
            this.panelPage.Location = new System.Drawing.Point(2, 1);
            this.panelPage.Size = new System.Drawing.Size(591, 376);
            // 
            // bnFinish
            // 
            this.bnFinish.Location = new System.Drawing.Point(410, 389);
            // 
            // panelHeader
            // 
            this.panelHeader.Visible = false;
            // 
            // bevel
            // 
            this.bevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bevel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.bevel.Location = new System.Drawing.Point(0, 380);
            this.bevel.Name = "bevel";
            this.bevel.Size = new System.Drawing.Size(599, 2);
            this.bevel.TabIndex = 19;
            // 
            // ProjectConversionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(595, 418);
            this.Controls.Add(this.bevel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(611, 456);
            this.Name = "ProjectConversionView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Convert Project Devices Wizard - Step: 1 of 0";
            this.WindowCaptionBase = "Convert Project Devices Wizard";
            this.Controls.SetChildIndex(this.bevel, 0);
            this.Controls.SetChildIndex(this.bnFinish, 0);
            this.Controls.SetChildIndex(this.bnNext, 0);
            this.Controls.SetChildIndex(this.bnBack, 0);
            this.Controls.SetChildIndex(this.bnCancel, 0);
            this.Controls.SetChildIndex(this.panelPage, 0);
            this.Controls.SetChildIndex(this.panelHeader, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
