/*
 * Edits the VoIP network, provisioning-server and DHCP boot-server attributes of one channel in a
 * DeviceChain document. The constructor fills the combos and up-downs from
 * SerendipityCommandParameters definitions. A later ChannelBindToView notification naming this
 * view records the channel and loads its attribute store into the controls. Change handlers keep
 * field enable states in step with the network config mode, the boot-server choice and the
 * provisioning type. Apply writes the controls back to the store and sets a save flag, and the
 * window position is read from and written to the registry around ShowView and Destroy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Controls;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public partial class VoipSettingsView : ViewFormImpl
    {
        /// <summary>
        /// Empty until a ChannelBindToView notification for this view arrives. GetVoipSettings and
        /// SetVoipSettings look up the channel by this name and do nothing when the lookup returns
        /// null.
        /// </summary>
        string boundInputChannel = string.Empty;

        /// <summary>
        /// Each name serves as the attribute-store key for both reading and writing. Those passed
        /// to InitParameters also name the parameter definition that supplies list values or
        /// numeric limits.
        /// </summary>
        const string VoipEthSettings = "voip_eth_settings";
        const string VoipProvServType = "voip_prov_serv_type";
        const string VoipProvServAddress = "voip_prov_serv_address";
        const string VoipProvServUser = "voip_prov_serv_user";
        const string VoipProvServPassword = "voip_prov_serv_password";
        const string VoipDhcpBootServer = "voip_dhcp_boot_serv";
        const string VoipDhcpBootServerOption = "voip_dhcp_boot_serv_opt";
        const string VoipDhcpBootServerType = "voip_dhcp_boot_serv_type";
        const string VoipDhcpOption60Type = "voip_dhcp_option_60_type";
        const string VoipEthVlanId = "voip_eth_vlan_id";
        /// <summary>
        /// Only written, as true, at the end of an apply; nothing in this class reads it.
        /// </summary>
        const string VoipNetCfgSave = "voip_net_cfg_save";

        /// <summary>
        /// Holds the saved X and Y window position under the application's base registry key.
        /// </summary>
        readonly string settingsRegKey = Application.SettingsRegKeyBase + @"\VoipSettingsView";

        public VoipSettingsView(): base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Must follow InitializeComponent, which creates the controls. provSrvTypeCombo's
            // handler is already attached by then, so binding its DataSource updates the username
            // and password enable state. dhcpBootSrvCombo's handler is attached only afterwards,
            // so its initial binding runs no handler.
            InitParameters();

            networkSettings.EthernetSettingChanged += new EventHandler(networkSettings_EthernetSettingChanged);
            dhcpBootSrvCombo.SelectedIndexChanged += new EventHandler(dhcpBootSrvCombo_SelectedIndexChanged);
        }

        void dhcpBootSrvCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            string option = (string)dhcpBootSrvCombo.SelectedValue;
            // The address fields are enabled when either the boot-server value or the config mode
            // is "static". For example, mode "dhcp" with boot server "static" enables them, while
            // mode "dhcp" with any other boot-server value disables them.
            EnableStaticProvSrv(option == "static" || networkSettings.ConfigMode == "static");
        }

        void EnableStaticProvSrv(bool enable)
        {
            provSrvAddrLabel.Enabled = enable;
            provSrvAddressTextbox.Enabled = enable;
        }

        void networkSettings_EthernetSettingChanged(object sender, EventArgs e)
        {
            // The DHCP boot-server group is usable only in "dhcp" mode. The address fields are
            // then re-evaluated with the same rule the boot-server combo uses.
            dhcpBootServerPanel.Enabled = networkSettings.ConfigMode == "dhcp";

            string option = (string)dhcpBootSrvCombo.SelectedValue;
            EnableStaticProvSrv(option == "static" || networkSettings.ConfigMode == "static");
        }

        void provSrvTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
              // Only the value "tftp" disables username and password. A null SelectedValue is not
              // "tftp", so the fields stay enabled.
              EnableProvSrvUsernamePassword((string)provSrvTypeCombo.SelectedValue != "tftp");
        }

        void EnableProvSrvUsernamePassword(bool enable)
        {
            provSrvUsernameLabel.Enabled = enable;
            provSrvUsernameTextbox.Enabled = enable;
            provSrvPasswordLabel.Enabled = enable;
            provSrvPasswordTextbox.Enabled = enable;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // While isClosing is set, the base closing handling is skipped entirely.
            if(!isClosing)
            {
                // go on with the close procedure
                base.OnFormClosing(e);
            }
        }

        #region public system calls

        /// <summary>
        /// The position is saved before the base teardown runs.
        /// </summary>
        public override void Destroy(bool closeView)
        {
            // save window position
            SavePosition();

            // pass it on
            base.Destroy(closeView);
        }

        protected override void OnNotify(INotification notification)
        {
            NotificationMessage code = notification.Message;
            switch (code)
            {
                case NotificationMessage.ChannelBindToView:
                    // Parameters[1] carries the target view name and Parameters[0] the channel
                    // name, so only a bind aimed at this view reloads it. Every message still
                    // reaches base.OnNotify.
                    if ((string)notification.Parameters[1] == ViewName)
                    {
                        boundInputChannel = notification.Parameters[0] as string;
                        UpdateViewCaption();
                        GetVoipSettings();
                    }
                    break;
            }

            base.OnNotify(notification);
        }

        private void UpdateViewCaption()
        {
            Text = string.Format("VoIP Network Settings - [Project: {0}, {1}]", 
                Document.Parent.DisplayName, boundInputChannel);
        }

        public override void ShowView(ShowViewMode mode, IView owner)
        {
            RestorePosition();

            // pass it on
            base.ShowView(mode, owner);
        }

        #endregion

        #region events

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // Apply stores and then closes. Cancel only closes, leaving the store unchanged.
            SetVoipSettings();
            Close();
        }

        #endregion
        #region private methods

        void InitParameters()
        {
            InitParameterCombo(VoipProvServType, provSrvTypeCombo);
            InitParameterCombo(VoipDhcpBootServer, dhcpBootSrvCombo);
            InitParameterCombo(VoipDhcpBootServerType, dhcpSrvTypeCombo);
            InitParameterCombo(VoipDhcpOption60Type, dhcpOption60TypeCombo);

            InitParameterUpDown(VoipDhcpBootServerOption, dhcpOptionUpDown);
            InitParameterUpDown(VoipEthVlanId, voipVlanIdUpDown);
        }

        /// <summary>
        /// Each list value becomes a pair of raw Value (Key) and Description (shown text). With
        /// ValueMember "Key", SelectedValue reads and writes the raw strings that are exchanged
        /// with the attribute store.
        /// </summary>
        void InitParameterCombo(string parameter, ComboBox comboBox)
        {
            var list = new List<KeyValuePair<string, string>>();
            var param = SerendipityCommandParameters.Instance.GetParameter(parameter);
            foreach (SerendipityCommandListValue v in param.ListValues)
            {
                list.Add(new KeyValuePair<string, string>(v.Value, v.Description));
            }
            comboBox.DisplayMember = "Value";
            comboBox.ValueMember = "Key";
            comboBox.DataSource = list;
        }

        void InitParameterUpDown(string parameter, NumericUpDown upDown)
        {
            var param = SerendipityCommandParameters.Instance.GetParameter(parameter);

            // These limits and the default replace the designer's 0..255 and 150. Minimum and
            // Maximum are set before Value so the default lies inside the new range, since
            // NumericUpDown rejects an out-of-range Value.
            upDown.Minimum = (int)param.SystemLimits.Minimum;
            upDown.Maximum = (int)param.SystemLimits.Maximum;
            upDown.Value = (int)param.DefaultValue;
        }

        private void GetVoipSettings()
        {
            DeviceChain device = Document as DeviceChain;
            IChannel channel = device.ChannelManager.LookupChannel(
                 boundInputChannel);

            if (channel != null)
            {
                var store = channel.AttributeStore;

                networkSettings.EthernetSettings = (string)store.GetValue(VoipEthSettings);
                // The stored values must be ints within the limits set by InitParameterUpDown, or
                // the unboxing cast or the Value setter throws.
                voipVlanIdUpDown.Value = (int)store.GetValue(VoipEthVlanId);

                // Assigning SelectedValue raises SelectedIndexChanged when the selection actually
                // changes, so the enable states of the username/password and address fields follow
                // the loaded values.
                provSrvTypeCombo.SelectedValue = (string)store.GetValue(VoipProvServType);
                provSrvAddressTextbox.Text = (string)store.GetValue(VoipProvServAddress);
                provSrvUsernameTextbox.Text = (string)store.GetValue(VoipProvServUser);
                provSrvPasswordTextbox.Text = (string)store.GetValue(VoipProvServPassword);

                dhcpBootSrvCombo.SelectedValue = (string)store.GetValue(VoipDhcpBootServer);
                dhcpOptionUpDown.Value = (int)store.GetValue(VoipDhcpBootServerOption);
                dhcpSrvTypeCombo.SelectedValue = (string)store.GetValue(VoipDhcpBootServerType);
                dhcpOption60TypeCombo.SelectedValue = (string)store.GetValue(VoipDhcpOption60Type);
            }
        }

        private void SetVoipSettings()
        {
            DeviceChain device = Document as DeviceChain;
            IChannel channel = device.ChannelManager.LookupChannel(
                boundInputChannel);

            if (channel != null)
            {
                var store = channel.AttributeStore;

                // The ethernet string is skipped only when both the stored and the edited strings
                // start with mode='dhcp'. For example, stored "mode='dhcp'" with edited
                // "mode='dhcp'" keeps the stored value, while stored static with edited dhcp
                // overwrites it.
                if (!((string)store.GetValue(VoipEthSettings)).StartsWith("mode='dhcp'")
                    || !networkSettings.EthernetSettings.StartsWith("mode='dhcp'"))
                {
                    store.SetValue(VoipEthSettings, networkSettings.EthernetSettings);
                }

                store.SetValue(VoipEthVlanId, (int)voipVlanIdUpDown.Value);

                store.SetValue(VoipProvServType, provSrvTypeCombo.SelectedValue);
                store.SetValue(VoipProvServAddress, provSrvAddressTextbox.Text);
                store.SetValue(VoipProvServUser, provSrvUsernameTextbox.Text);
                store.SetValue(VoipProvServPassword, provSrvPasswordTextbox.Text);

                store.SetValue(VoipDhcpBootServer, dhcpBootSrvCombo.SelectedValue);
                store.SetValue(VoipDhcpBootServerOption, (int)dhcpOptionUpDown.Value);
                store.SetValue(VoipDhcpBootServerType, dhcpSrvTypeCombo.SelectedValue);
                store.SetValue(VoipDhcpOption60Type, dhcpOption60TypeCombo.SelectedValue);

                // Set last, after every other value has been stored.
                store.SetValue(VoipNetCfgSave, true);
            }
        }

        private bool RestorePosition()
        {
            bool newWindow = false;
            RegistryPersistence rp = new RegistryPersistence(settingsRegKey);
            rp.ReadSettings();

            // the screen we want to display in
            Rectangle screenRect = Screen.PrimaryScreen.WorkingArea;
            Rectangle virtualScreen = SystemInformation.VirtualScreen;
            int curWidth = Width;
            int curHeight = Height;

            // window position and size
            int X = rp.GetIntSetting("X", screenRect.Left + 5, ref newWindow);
            int Y = rp.GetIntSetting("Y", screenRect.Top + 5, ref newWindow);

            // make sure the setting is within the virtual screen = that all visible
            if (X < virtualScreen.Left) X = virtualScreen.Left;
            // Clamps the window inside the virtual screen. For example, with a right edge of 1920,
            // width 400 and saved X 1800, X becomes 1520.
            if (X + curWidth > virtualScreen.Right) X = virtualScreen.Right - curWidth;
            if (Y < virtualScreen.Top) Y = virtualScreen.Top;
            if (Y + curHeight > virtualScreen.Bottom) Y = virtualScreen.Bottom - curHeight;

            // DesktopBounds is assigned only when GetIntSetting set newWindow; ShowView ignores
            // the returned flag.
            if (newWindow)
                DesktopBounds = new Rectangle(X, Y, curWidth, curHeight);
            return newWindow;
        }

        private void SavePosition()
        {
            RegistryPersistence rp = new RegistryPersistence(settingsRegKey);

            // store window size
            int X = DesktopBounds.Left;
            int Y = DesktopBounds.Top;

            // Only the position is persisted; RestorePosition keeps the form's current size.
            rp.AddIntSetting("X", X);
            rp.AddIntSetting("Y", Y);

            // save settings
            rp.SaveSettings();
        }
        #endregion
    }
}
