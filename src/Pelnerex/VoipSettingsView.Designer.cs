namespace Dratavia.BRABEVIO.Pelnerex
{
    partial class VoipSettingsView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoipSettingsView));
            this.applyButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.entryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.folderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.voipSettingsPanel = new Dratavia.BRABEVIO.Controls.RoundedPanel();
            this.dhcpBootServerSettingsLabel = new System.Windows.Forms.Label();
            this.dhcpBootServerPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.dhcpBootSrvLabel = new System.Windows.Forms.Label();
            this.dhcpOption60TypeCombo = new System.Windows.Forms.ComboBox();
            this.dhcpOptionUpDown = new System.Windows.Forms.NumericUpDown();
            this.dhcpSrvTypeCombo = new System.Windows.Forms.ComboBox();
            this.dhcpOptionLabel = new System.Windows.Forms.Label();
            this.dhcpSrvTypeLabel = new System.Windows.Forms.Label();
            this.dhcpOption60TypeLabel = new System.Windows.Forms.Label();
            this.dhcpBootSrvCombo = new System.Windows.Forms.ComboBox();
            this.provServSettingsLabel = new System.Windows.Forms.Label();
            this.provSrvPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.provSrvTypeLabel = new System.Windows.Forms.Label();
            this.provSrvPasswordTextbox = new System.Windows.Forms.TextBox();
            this.provSrvAddrLabel = new System.Windows.Forms.Label();
            this.provSrvUsernameTextbox = new System.Windows.Forms.TextBox();
            this.provSrvUsernameLabel = new System.Windows.Forms.Label();
            this.provSrvAddressTextbox = new System.Windows.Forms.TextBox();
            this.provSrvPasswordLabel = new System.Windows.Forms.Label();
            this.provSrvTypeCombo = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.networkSettingsPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.voipVlanIdUpDown = new System.Windows.Forms.NumericUpDown();
            this.voipVlanId = new System.Windows.Forms.Label();
            this.networkSettings = new Dratavia.BRABEVIO.Controls.NetworkSettings();
            this.label1 = new System.Windows.Forms.Label();
            this.voipSettingsPanel.SuspendLayout();
            this.dhcpBootServerPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dhcpOptionUpDown)).BeginInit();
            this.provSrvPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.networkSettingsPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.voipVlanIdUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.Name = "applyButton";
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // entryToolStripMenuItem
            // 
            this.entryToolStripMenuItem.Name = "entryToolStripMenuItem";
            resources.ApplyResources(this.entryToolStripMenuItem, "entryToolStripMenuItem");
            // 
            // folderToolStripMenuItem
            // 
            this.folderToolStripMenuItem.Name = "folderToolStripMenuItem";
            resources.ApplyResources(this.folderToolStripMenuItem, "folderToolStripMenuItem");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Name = "label2";
            // 
            // voipSettingsPanel
            // 
            this.voipSettingsPanel.Controls.Add(this.dhcpBootServerSettingsLabel);
            this.voipSettingsPanel.Controls.Add(this.dhcpBootServerPanel);
            this.voipSettingsPanel.Controls.Add(this.provServSettingsLabel);
            this.voipSettingsPanel.Controls.Add(this.provSrvPanel);
            this.voipSettingsPanel.Controls.Add(this.label6);
            this.voipSettingsPanel.Controls.Add(this.networkSettingsPanel);
            this.voipSettingsPanel.CornerRadius = 6F;
            resources.ApplyResources(this.voipSettingsPanel, "voipSettingsPanel");
            this.voipSettingsPanel.Name = "voipSettingsPanel";
            this.voipSettingsPanel.PanelColor = System.Drawing.Color.Gray;
            // 
            // dhcpBootServerSettingsLabel
            // 
            this.dhcpBootServerSettingsLabel.BackColor = System.Drawing.Color.LightGray;
            this.dhcpBootServerSettingsLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.dhcpBootServerSettingsLabel, "dhcpBootServerSettingsLabel");
            this.dhcpBootServerSettingsLabel.Name = "dhcpBootServerSettingsLabel";
            // 
            // dhcpBootServerPanel
            // 
            resources.ApplyResources(this.dhcpBootServerPanel, "dhcpBootServerPanel");
            this.dhcpBootServerPanel.BackColor = System.Drawing.Color.AliceBlue;
            this.dhcpBootServerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dhcpBootServerPanel.Controls.Add(this.tableLayoutPanel2);
            this.dhcpBootServerPanel.Name = "dhcpBootServerPanel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.dhcpBootSrvLabel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.dhcpOption60TypeCombo, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.dhcpOptionUpDown, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.dhcpSrvTypeCombo, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.dhcpOptionLabel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.dhcpSrvTypeLabel, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.dhcpOption60TypeLabel, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.dhcpBootSrvCombo, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // dhcpBootSrvLabel
            // 
            resources.ApplyResources(this.dhcpBootSrvLabel, "dhcpBootSrvLabel");
            this.dhcpBootSrvLabel.Name = "dhcpBootSrvLabel";
            // 
            // dhcpOption60TypeCombo
            // 
            resources.ApplyResources(this.dhcpOption60TypeCombo, "dhcpOption60TypeCombo");
            this.dhcpOption60TypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dhcpOption60TypeCombo.Name = "dhcpOption60TypeCombo";
            // 
            // dhcpOptionUpDown
            // 
            resources.ApplyResources(this.dhcpOptionUpDown, "dhcpOptionUpDown");
            this.dhcpOptionUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.dhcpOptionUpDown.Name = "dhcpOptionUpDown";
            this.dhcpOptionUpDown.Value = new decimal(new int[] {
            150,
            0,
            0,
            0});
            // 
            // dhcpSrvTypeCombo
            // 
            resources.ApplyResources(this.dhcpSrvTypeCombo, "dhcpSrvTypeCombo");
            this.dhcpSrvTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dhcpSrvTypeCombo.Name = "dhcpSrvTypeCombo";
            // 
            // dhcpOptionLabel
            // 
            resources.ApplyResources(this.dhcpOptionLabel, "dhcpOptionLabel");
            this.dhcpOptionLabel.Name = "dhcpOptionLabel";
            // 
            // dhcpSrvTypeLabel
            // 
            resources.ApplyResources(this.dhcpSrvTypeLabel, "dhcpSrvTypeLabel");
            this.dhcpSrvTypeLabel.Name = "dhcpSrvTypeLabel";
            // 
            // dhcpOption60TypeLabel
            // 
            resources.ApplyResources(this.dhcpOption60TypeLabel, "dhcpOption60TypeLabel");
            this.dhcpOption60TypeLabel.Name = "dhcpOption60TypeLabel";
            // 
            // dhcpBootSrvCombo
            // 
            resources.ApplyResources(this.dhcpBootSrvCombo, "dhcpBootSrvCombo");
            this.dhcpBootSrvCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dhcpBootSrvCombo.Name = "dhcpBootSrvCombo";
            // 
            // provServSettingsLabel
            // 
            this.provServSettingsLabel.BackColor = System.Drawing.Color.LightGray;
            this.provServSettingsLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.provServSettingsLabel, "provServSettingsLabel");
            this.provServSettingsLabel.Name = "provServSettingsLabel";
            // 
            // provSrvPanel
            // 
            this.provSrvPanel.BackColor = System.Drawing.Color.AliceBlue;
            this.provSrvPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.provSrvPanel.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.provSrvPanel, "provSrvPanel");
            this.provSrvPanel.Name = "provSrvPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.provSrvTypeLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.provSrvPasswordTextbox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.provSrvAddrLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.provSrvUsernameTextbox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.provSrvUsernameLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.provSrvAddressTextbox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.provSrvPasswordLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.provSrvTypeCombo, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // provSrvTypeLabel
            // 
            resources.ApplyResources(this.provSrvTypeLabel, "provSrvTypeLabel");
            this.provSrvTypeLabel.Name = "provSrvTypeLabel";
            // 
            // provSrvPasswordTextbox
            // 
            resources.ApplyResources(this.provSrvPasswordTextbox, "provSrvPasswordTextbox");
            this.provSrvPasswordTextbox.Name = "provSrvPasswordTextbox";
            // 
            // provSrvAddrLabel
            // 
            resources.ApplyResources(this.provSrvAddrLabel, "provSrvAddrLabel");
            this.provSrvAddrLabel.Name = "provSrvAddrLabel";
            // 
            // provSrvUsernameTextbox
            // 
            resources.ApplyResources(this.provSrvUsernameTextbox, "provSrvUsernameTextbox");
            this.provSrvUsernameTextbox.Name = "provSrvUsernameTextbox";
            // 
            // provSrvUsernameLabel
            // 
            resources.ApplyResources(this.provSrvUsernameLabel, "provSrvUsernameLabel");
            this.provSrvUsernameLabel.Name = "provSrvUsernameLabel";
            // 
            // provSrvAddressTextbox
            // 
            resources.ApplyResources(this.provSrvAddressTextbox, "provSrvAddressTextbox");
            this.provSrvAddressTextbox.Name = "provSrvAddressTextbox";
            // 
            // provSrvPasswordLabel
            // 
            resources.ApplyResources(this.provSrvPasswordLabel, "provSrvPasswordLabel");
            this.provSrvPasswordLabel.Name = "provSrvPasswordLabel";
            // 
            // provSrvTypeCombo
            // 
            resources.ApplyResources(this.provSrvTypeCombo, "provSrvTypeCombo");
            this.provSrvTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.provSrvTypeCombo.Name = "provSrvTypeCombo";
            this.provSrvTypeCombo.SelectedIndexChanged += new System.EventHandler(this.provSrvTypeCombo_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.LightGray;
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // networkSettingsPanel
            // 
            this.networkSettingsPanel.BackColor = System.Drawing.Color.AliceBlue;
            this.networkSettingsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.networkSettingsPanel.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.networkSettingsPanel, "networkSettingsPanel");
            this.networkSettingsPanel.Name = "networkSettingsPanel";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.voipVlanIdUpDown, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.voipVlanId, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.networkSettings, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.label1, 2, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // voipVlanIdUpDown
            // 
            resources.ApplyResources(this.voipVlanIdUpDown, "voipVlanIdUpDown");
            this.voipVlanIdUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.voipVlanIdUpDown.Name = "voipVlanIdUpDown";
            this.voipVlanIdUpDown.Value = new decimal(new int[] {
            150,
            0,
            0,
            0});
            // 
            // voipVlanId
            // 
            resources.ApplyResources(this.voipVlanId, "voipVlanId");
            this.voipVlanId.Name = "voipVlanId";
            // 
            // networkSettings
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.networkSettings, 3);
            this.networkSettings.EthernetSettings = "mode=\'dhcp\'";
            resources.ApplyResources(this.networkSettings, "networkSettings");
            this.networkSettings.Name = "networkSettings";
            this.networkSettings.NTPServer = "";
            this.networkSettings.ShowNTPServer = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // VoipSettingsView
            // 
            this.AcceptButton = this.applyButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.voipSettingsPanel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VoipSettingsView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.voipSettingsPanel.ResumeLayout(false);
            this.voipSettingsPanel.PerformLayout();
            this.dhcpBootServerPanel.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dhcpOptionUpDown)).EndInit();
            this.provSrvPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.networkSettingsPanel.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.voipVlanIdUpDown)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ToolStripMenuItem entryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem folderToolStripMenuItem;
        private System.Windows.Forms.Label label2;
        private Dratavia.BRABEVIO.Controls.RoundedPanel voipSettingsPanel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel networkSettingsPanel;
        private Controls.NetworkSettings networkSettings;
        private System.Windows.Forms.Label provServSettingsLabel;
        private System.Windows.Forms.Panel provSrvPanel;
        private System.Windows.Forms.Label provSrvTypeLabel;
        private System.Windows.Forms.Label provSrvPasswordLabel;
        private System.Windows.Forms.Label provSrvUsernameLabel;
        private System.Windows.Forms.Label provSrvAddrLabel;
        private System.Windows.Forms.ComboBox provSrvTypeCombo;
        private System.Windows.Forms.TextBox provSrvPasswordTextbox;
        private System.Windows.Forms.TextBox provSrvUsernameTextbox;
        private System.Windows.Forms.TextBox provSrvAddressTextbox;
        private System.Windows.Forms.Label dhcpBootServerSettingsLabel;
        private System.Windows.Forms.Panel dhcpBootServerPanel;
        private System.Windows.Forms.ComboBox dhcpBootSrvCombo;
        private System.Windows.Forms.Label dhcpSrvTypeLabel;
        private System.Windows.Forms.Label dhcpOptionLabel;
        private System.Windows.Forms.Label dhcpBootSrvLabel;
        private System.Windows.Forms.ComboBox dhcpSrvTypeCombo;
        private System.Windows.Forms.ComboBox dhcpOption60TypeCombo;
        private System.Windows.Forms.Label dhcpOption60TypeLabel;
        private System.Windows.Forms.NumericUpDown dhcpOptionUpDown;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label voipVlanId;
        private System.Windows.Forms.NumericUpDown voipVlanIdUpDown;
        private System.Windows.Forms.Label label1;

    }
}
