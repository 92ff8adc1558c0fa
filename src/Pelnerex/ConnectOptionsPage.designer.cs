namespace Dratavia.BRABEVIO.Pelnerex
{
  partial class ConnectOptionsPage
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {//--------------------------------
      this.panelDeviceDiscovery = new System.Windows.Forms.Panel();
      this.checkBoxEnableSerialDiscovery = new System.Windows.Forms.CheckBox();
      this.checkBoxEnableNetworkDiscovery = new System.Windows.Forms.CheckBox();
      this.panelDeviceDiscovery.SuspendLayout();
      this.SuspendLayout();
      //
      // panelDeviceDiscovery
      //
      this.panelDeviceDiscovery.Controls.Add(this.checkBoxEnableSerialDiscovery);
      this.panelDeviceDiscovery.Controls.Add(this.checkBoxEnableNetworkDiscovery);
      this.panelDeviceDiscovery.Location = new System.Drawing.Point(0, 0);
      this.panelDeviceDiscovery.Name = "panelDeviceDiscovery";
      this.panelDeviceDiscovery.Size = new System.Drawing.Size(210, 48);
      this.panelDeviceDiscovery.TabIndex = 16;
      //
      // checkBoxEnableSerialDiscovery
      //
      this.checkBoxEnableSerialDiscovery.AutoSize = true;
      this.checkBoxEnableSerialDiscovery.Location = new System.Drawing.Point(3, 26);
      this.checkBoxEnableSerialDiscovery.Name = "checkBoxEnableSerialDiscovery";
      this.checkBoxEnableSerialDiscovery.Size = new System.Drawing.Size(169, 17);
      this.checkBoxEnableSerialDiscovery.TabIndex = 14;
      this.checkBoxEnableSerialDiscovery.Text = "Enable serial device discovery";
      this.checkBoxEnableSerialDiscovery.UseVisualStyleBackColor = true;
      //
      // checkBoxEnableNetworkDiscovery
      //
      this.checkBoxEnableNetworkDiscovery.AutoSize = true;
      this.checkBoxEnableNetworkDiscovery.Location = new System.Drawing.Point(3, 3);
      this.checkBoxEnableNetworkDiscovery.Name = "checkBoxEnableNetworkDiscovery";
      this.checkBoxEnableNetworkDiscovery.Size = new System.Drawing.Size(183, 17);
      this.checkBoxEnableNetworkDiscovery.TabIndex = 13;
      this.checkBoxEnableNetworkDiscovery.Text = "Enable network device discovery";
      this.checkBoxEnableNetworkDiscovery.UseVisualStyleBackColor = true;
      //
      // ConnectOptionsPage
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Controls.Add(this.panelDeviceDiscovery);
      this.Name = "ConnectOptionsPage";
      this.panelDeviceDiscovery.ResumeLayout(false);
      this.panelDeviceDiscovery.PerformLayout();
      this.ResumeLayout(false);
    }
//-----------------------------------------------------------------------------
    #endregion

    private System.Windows.Forms.Panel panelDeviceDiscovery;
    private System.Windows.Forms.CheckBox checkBoxEnableSerialDiscovery;
    private System.Windows.Forms.CheckBox checkBoxEnableNetworkDiscovery;
  }
}
