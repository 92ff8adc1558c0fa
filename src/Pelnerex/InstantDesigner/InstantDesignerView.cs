/*
 * Runs a four-page wizard that edits a device chain: input channels, output channels, devices,
 * then upload. All four pages share the chain's InstantDesigner channel manager. Finish works only
 * while the upload page can continue, and it then sends two notifications, discovery cancel first
 * and then finalize configuration. Window bounds, discovery and address-book column widths and the
 * splitter position are read from the registry when the view is shown and written back on Destroy.
 * Create must run first, because later members use uploadPage.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;

using Dratavia.BRABEVIO.Util;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Pelnerex;

namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
	/// <summary>
	/// View Wizard to create InstantDesigner configuration document
	/// </summary>
	public class InstantDesignerView : WizardView
	{
		#region Private Members
		/// <summary>
		/// Set in Create by an as-cast; for a document that is not a DeviceChain it stays null and
		/// Create throws at its first channel-manager access.
		/// </summary>
		private DeviceChain devChain;
		/// <summary>
		/// Kept so that Finish enabling, closing and position persistence can reach the upload page
		/// and its controls; it is null until Create.
		/// </summary>
		private UploadPage uploadPage;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label bevel;
		#endregion

		/// <summary>
		/// One registry key read by RestorePosition and written by SavePosition.
		/// </summary>
		private readonly string settingsRegKey = Application.SettingsRegKeyBase + "\\InstantDesignerView";

		public InstantDesignerView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();			
		}

		public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent) 
		{
			base.Create (document, template, factory, parent);
			devChain = document as DeviceChain;

			// Pages get indices in the order they are added (0 to 3), and the sequence below
			// refers to those indices.
			AddPage(new ChannelEditPage(SignalsPageInitFlags.Inputs | 
				SignalsPageInitFlags.Bidirectionals |
				SignalsPageInitFlags.RemoteControls |
				SignalsPageInitFlags.TouchControls,
				"Channels", "Input", 
				devChain.InstantDesignerChannelManager));

			AddPage(new ChannelEditPage(SignalsPageInitFlags.Outputs | 
				SignalsPageInitFlags.Bidirectionals |
				SignalsPageInitFlags.CheckForNoSignals | 
				SignalsPageInitFlags.CheckForCodecs | 
				SignalsPageInitFlags.CheckForAmps | 
				SignalsPageInitFlags.CheckForMics,
				"Channels", "Output",
				devChain.InstantDesignerChannelManager));

			AddPage(new DevicesPage(DevicesPageInitFlags.CheckDeviceChannels, 
				devChain.InstantDesignerChannelManager));

			uploadPage = new UploadPage(devChain.InstantDesignerChannelManager, AppView.Application);
			AddPage(uploadPage);
			
			AddPageSequence(new int[] {0,1,2,3});
			
			SequenceIndex = 0;
			PageIndex = 0;

			// Finish is handled by the event below, which can still veto the click.
			FinishClicked += new CancellableButtonClickedEvent(InstantDesignerView_FinishClicked);
		}

		public override bool EnableFinishButton
		{
			get
			{
				// True before Create has run, when uploadPage is null.
				return (uploadPage == null ||
					uploadPage.CanContinue());
			}
		}

		private void InstantDesignerView_FinishClicked(object sender, Dratavia.BRABEVIO.Pelnerex.CancellableButtonClickedEventArgs args)
		{
			// Cancel may already be true from another subscriber; either way neither notification
			// is sent.
			if (!uploadPage.CanContinue())
				args.Cancel = true;

			if (args.Cancel)
				return;

			AppView.Application.SendNotify(NotificationMessage.DiscoveryCancel, DocViewNotification.EmptyParameters);
			// The payload is a two-element array holding the chain and the option to initialize
			// channel parameters.
			AppView.Application.SendNotify(NotificationMessage.InstantDesignerFinalizeConfiguration, new object[2] {devChain, FinalizeConfigurationOption.InitializeChannelParameters });
		}
		
		public override void ShowView(int x, int y, ShowViewMode mode, IView owner)
		{
			// When a saved position exists, the passed x and y are ignored.
			if (!RestorePosition())
			{
				base.ShowView(x, y, mode, owner);
				return;
			}
			
			//discard the passed in position and use our persisted position instead.
			base.ShowView(mode, owner);
		}

		public override void ShowView(ShowViewMode mode, IView owner)
		{
			// The result is ignored: with no saved values nothing is applied and the base class
			// positions the window.
			RestorePosition();
			base.ShowView(mode, owner);
		}

		protected override void OnFormClosing(FormClosingEventArgs e) 
		{
			// The address book gets the same event args, along with the address book path, before
			// the confirmation check runs.
			uploadPage.AddressBookControl.OnClosing(AppView.Application.AddressBookPath, e);

			//confirm if closing form as X or Cancel and config is not empty
			if (!isClosing && viewDialogResult != ViewDialogResult.None && devChain.InstantDesignerChannelManager.Channels.Count > 0)
			{
				// The prompt appears only when the view is not already closing, the dialog result
				// is not None and at least one channel exists; answering No keeps the window open.
				if (DialogResult.No == MessageBox.Show(this, "Exit InstantDesigner and discard changes?", 
					"Exit InstantDesigner?",
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question))
				{
					e.Cancel = true;
				}
			}
			
			// Called even when closing was cancelled, so the base class sees the final e.Cancel.
			base.OnFormClosing (e);
		}

		public override void Destroy(bool closeView)
		{
			// Saved before base.Destroy while the upload page controls still exist.
			SavePosition();

			base.Destroy (closeView);
		}

		/// <summary>
		/// The same isValueExist flag is passed by ref to all twelve reads. Its final value decides
		/// both whether anything is applied and what is returned.
		/// </summary>
		private bool RestorePosition()
		{
			bool isValueExist = false;
			
			RegistryPersistence settings = new RegistryPersistence(settingsRegKey);
			settings.ReadSettings();
			
			Rectangle defaultScreen = Screen.PrimaryScreen.WorkingArea;
			Rectangle virtualScreen = SystemInformation.VirtualScreen;
			
			//View dimensions
			int x = settings.GetIntSetting("X", defaultScreen.Left + 5, ref isValueExist);
			// Defaults place the window 5 pixels inside the primary working area at 507 by 416.
			int y = settings.GetIntSetting("Y", defaultScreen.Top + 5, ref isValueExist);
			int width = settings.GetIntSetting("W", 507, ref isValueExist);
			int height = settings.GetIntSetting("H", 416, ref isValueExist);
						
			//DiscoveryControl column widths
			int discoveryColumn1Width = settings.GetIntSetting("DiscoveryCol1Width", 175, ref isValueExist);
			int discoveryColumn2Width = settings.GetIntSetting("DiscoveryCol2Width", 90, ref isValueExist);
			int discoveryColumn3Width = settings.GetIntSetting("DiscoveryCol3Width", 100, ref isValueExist);
			int discoveryColumn4Width = settings.GetIntSetting("DiscoveryCol4Width", 65, ref isValueExist);

			//AddressBookControl column widths and splitter distance
			int addressColumn1Width = settings.GetIntSetting("AddressCol1Width", 156, ref isValueExist);
			int addressColumn2Width = settings.GetIntSetting("AddressCol2Width", 123, ref isValueExist);
			int addressColumn3Width = settings.GetIntSetting("AddressCol3Width", 164, ref isValueExist);
			int addressSplitterDistance = settings.GetIntSetting("AddressHSplitterPos", 147, ref isValueExist);

			//if previous saved window size is smaller than allowed, reset to minimum
			if (width < this.MinimumSize.Width)
				width = this.MinimumSize.Width;

			// Minimum size is applied first, then the virtual-screen size, so on a screen smaller
			// than the minimum the screen size wins. For example, the default 507 by 416 becomes
			// 611 by 501.
			if (height < this.MinimumSize.Height)
				height = this.MinimumSize.Height;

			//if bigger than screen size, set to full screen
			if (width > virtualScreen.Width)
				width = virtualScreen.Width;

			if (height > virtualScreen.Height)
				height = virtualScreen.Height;

			//adjust positions if off screen
			if (x < virtualScreen.Left)
				x = virtualScreen.Left;

			// Width is already at most the screen width, so moving left here cannot pass
			// virtualScreen.Left. For example, with right edge 1920, width 611 and x 1500, x
			// becomes 1309.
			if (x + width > virtualScreen.Right)
				x = virtualScreen.Right - width;

			if (y < virtualScreen.Top)
				y = virtualScreen.Top;

			if (y + height > virtualScreen.Bottom)
				y = virtualScreen.Bottom - height;

			// Negative widths and splitter distance become 0; no upper limit is enforced.
			if (discoveryColumn1Width < 0)
				discoveryColumn1Width = 0;

			if (discoveryColumn2Width < 0)
				discoveryColumn2Width = 0;

			if (discoveryColumn3Width < 0)
				discoveryColumn3Width = 0;

			if (discoveryColumn4Width < 0)
				discoveryColumn4Width = 0;

			if (addressColumn1Width < 0)
				addressColumn1Width = 0;

			if (addressColumn2Width < 0)
				addressColumn2Width = 0;

			if (addressColumn3Width < 0)
				addressColumn3Width = 0;

			if (addressSplitterDistance < 0)
				addressSplitterDistance = 0;
			
			//resize if all values exist
			if (isValueExist)
			{
				// DesktopBounds uses desktop coordinates, which match the virtual-screen bounds
				// the clamps used.
				this.DesktopBounds = new Rectangle(x, y, width, height);

				this.uploadPage.DeviceDiscoveryControl.Column1Width = discoveryColumn1Width;
				this.uploadPage.DeviceDiscoveryControl.Column2Width = discoveryColumn2Width;
				this.uploadPage.DeviceDiscoveryControl.Column3Width = discoveryColumn3Width;
				this.uploadPage.DeviceDiscoveryControl.Column4Width = discoveryColumn4Width;

				this.uploadPage.AddressBookControl.Column1Width = addressColumn1Width;
				this.uploadPage.AddressBookControl.Column2Width = addressColumn2Width;
				this.uploadPage.AddressBookControl.Column3Width = addressColumn3Width;
				this.uploadPage.AddressBookControl.SplitterDistance = addressSplitterDistance;
			}

			return isValueExist;
		}

		/// <summary>
		/// Writes the current values without checking them; clamping happens only on the next
		/// RestorePosition.
		/// </summary>
		private void SavePosition()
		{
			RegistryPersistence settings = new RegistryPersistence(settingsRegKey);

			int x, y, width, height;
			int discoveryColumn1Width, discoveryColumn2Width, discoveryColumn3Width, discoveryColumn4Width;
			int addressColumn1Width, addressColumn2Width, addressColumn3Width, addressSplitterDistance;

			x = DesktopBounds.Left;
			y = DesktopBounds.Top;
			width = DesktopBounds.Width;
			height = DesktopBounds.Height;

			discoveryColumn1Width = uploadPage.DeviceDiscoveryControl.Column1Width;
			discoveryColumn2Width = uploadPage.DeviceDiscoveryControl.Column2Width;
			discoveryColumn3Width = uploadPage.DeviceDiscoveryControl.Column3Width;
			discoveryColumn4Width = uploadPage.DeviceDiscoveryControl.Column4Width;
			
			addressColumn1Width = uploadPage.AddressBookControl.Column1Width;
			addressColumn2Width = uploadPage.AddressBookControl.Column2Width;
			addressColumn3Width = uploadPage.AddressBookControl.Column3Width;
			addressSplitterDistance = uploadPage.AddressBookControl.SplitterDistance;

			settings.AddIntSetting("X", x);
			settings.AddIntSetting("Y", y);
			settings.AddIntSetting("W", width);
			settings.AddIntSetting("H", height);
			settings.AddIntSetting("DiscoveryCol1Width", discoveryColumn1Width);
			settings.AddIntSetting("DiscoveryCol2Width", discoveryColumn2Width);
			settings.AddIntSetting("DiscoveryCol3Width", discoveryColumn3Width);
			settings.AddIntSetting("DiscoveryCol4Width", discoveryColumn4Width);
			settings.AddIntSetting("AddressCol1Width", addressColumn1Width);
			settings.AddIntSetting("AddressCol2Width", addressColumn2Width);
			settings.AddIntSetting("AddressCol3Width", addressColumn3Width);
			settings.AddIntSetting("AddressHSplitterPos", addressSplitterDistance);

			// The values added above are stored under settingsRegKey here.
			settings.SaveSettings();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose, not on the finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstantDesignerView));
			this.bevel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.bnCancel.Location = new System.Drawing.Point(510, 432);
			this.bnBack.Location = new System.Drawing.Point(329, 432);
			this.bnNext.Location = new System.Drawing.Point(410, 432);
			this.panelPage.Location = new System.Drawing.Point(2, 1);
			this.panelPage.Size = new System.Drawing.Size(591, 419);
			this.bnFinish.Location = new System.Drawing.Point(410, 432);
			this.panelHeader.BackColor = System.Drawing.SystemColors.Control;
			this.panelHeader.Visible = false;
			this.bevel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.bevel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.bevel.Location = new System.Drawing.Point(0, 423);
			this.bevel.Name = "bevel";
			this.bevel.Size = new System.Drawing.Size(596, 2);
			this.bevel.TabIndex = 9;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(595, 463);
			this.Controls.Add(this.bevel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(611, 501);
			this.Name = "InstantDesignerView";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create A Project - Step: 1 of 0";
			this.WindowCaptionBase = "Create A Project";
			this.Controls.SetChildIndex(this.bnFinish, 0);
			this.Controls.SetChildIndex(this.bnNext, 0);
			this.Controls.SetChildIndex(this.bnBack, 0);
			this.Controls.SetChildIndex(this.bnCancel, 0);
			this.Controls.SetChildIndex(this.panelPage, 0);
			this.Controls.SetChildIndex(this.bevel, 0);
			this.Controls.SetChildIndex(this.panelHeader, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
