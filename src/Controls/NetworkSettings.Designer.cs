namespace Dratavia.BRABEVIO.Controls
{
  partial class NetworkSettings
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.panel1 = new System.Windows.Forms.Panel();
      this.label6 = new System.Windows.Forms.Label();
      this.gateway = new IPAddressControlLib.IPAddressControl();
      this.label4 = new System.Windows.Forms.Label();
      this.dns2 = new IPAddressControlLib.IPAddressControl();
      this.label3 = new System.Windows.Forms.Label();
      this.dns1 = new IPAddressControlLib.IPAddressControl();
      this.label2 = new System.Windows.Forms.Label();
      this.netmask = new IPAddressControlLib.IPAddressControl();
      this.label1 = new System.Windows.Forms.Label();
      this.ipAddress = new IPAddressControlLib.IPAddressControl();
      this.rbDHCP = new System.Windows.Forms.RadioButton();
      this.rbStatic = new System.Windows.Forms.RadioButton();
      this.ntpServer = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add( this.label6 );
      this.panel1.Controls.Add( this.gateway );
      this.panel1.Controls.Add( this.label4 );
      this.panel1.Controls.Add( this.dns2 );
      this.panel1.Controls.Add( this.label3 );
      this.panel1.Controls.Add( this.dns1 );
      this.panel1.Controls.Add( this.label2 );
      this.panel1.Controls.Add( this.netmask );
      this.panel1.Controls.Add( this.label1 );
      this.panel1.Controls.Add( this.ipAddress );
      this.panel1.Enabled = false;
      this.panel1.Location = new System.Drawing.Point( 8, 49 );
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size( 224, 131 );
      this.panel1.TabIndex = 0;
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point( 24, 57 );
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size( 52, 13 );
      this.label6.TabIndex = 23;
      this.label6.Text = "Gateway:";
      this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // gateway
      // 
      this.gateway.AllowInternalTab = false;
      this.gateway.AutoHeight = true;
      this.gateway.BackColor = System.Drawing.SystemColors.Window;
      this.gateway.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.gateway.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.gateway.Location = new System.Drawing.Point( 82, 54 );
      this.gateway.MinimumSize = new System.Drawing.Size( 87, 20 );
      this.gateway.Name = "gateway";
      this.gateway.ReadOnly = false;
      this.gateway.Size = new System.Drawing.Size( 137, 20 );
      this.gateway.TabIndex = 5;
      this.gateway.Text = "...";
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point( 34, 109 );
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size( 42, 13 );
      this.label4.TabIndex = 19;
      this.label4.Text = "DNS 2:";
      this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // dns2
      // 
      this.dns2.AllowInternalTab = false;
      this.dns2.AutoHeight = true;
      this.dns2.BackColor = System.Drawing.SystemColors.Window;
      this.dns2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.dns2.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.dns2.Location = new System.Drawing.Point( 82, 106 );
      this.dns2.MinimumSize = new System.Drawing.Size( 87, 20 );
      this.dns2.Name = "dns2";
      this.dns2.ReadOnly = false;
      this.dns2.Size = new System.Drawing.Size( 137, 20 );
      this.dns2.TabIndex = 7;
      this.dns2.Text = "...";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point( 34, 83 );
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size( 42, 13 );
      this.label3.TabIndex = 17;
      this.label3.Text = "DNS 1:";
      this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // dns1
      // 
      this.dns1.AllowInternalTab = false;
      this.dns1.AutoHeight = true;
      this.dns1.BackColor = System.Drawing.SystemColors.Window;
      this.dns1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.dns1.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.dns1.Location = new System.Drawing.Point( 82, 80 );
      this.dns1.MinimumSize = new System.Drawing.Size( 87, 20 );
      this.dns1.Name = "dns1";
      this.dns1.ReadOnly = false;
      this.dns1.Size = new System.Drawing.Size( 137, 20 );
      this.dns1.TabIndex = 6;
      this.dns1.Text = "...";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point( 24, 32 );
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size( 52, 13 );
      this.label2.TabIndex = 15;
      this.label2.Text = "Netmask:";
      this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // netmask
      // 
      this.netmask.AllowInternalTab = false;
      this.netmask.AutoHeight = true;
      this.netmask.BackColor = System.Drawing.SystemColors.Window;
      this.netmask.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.netmask.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.netmask.Location = new System.Drawing.Point( 82, 29 );
      this.netmask.MinimumSize = new System.Drawing.Size( 87, 20 );
      this.netmask.Name = "netmask";
      this.netmask.ReadOnly = false;
      this.netmask.Size = new System.Drawing.Size( 137, 20 );
      this.netmask.TabIndex = 4;
      this.netmask.Text = "...";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point( 15, 6 );
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size( 61, 13 );
      this.label1.TabIndex = 13;
      this.label1.Text = "IP Address:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // ipAddress
      // 
      this.ipAddress.AllowInternalTab = false;
      this.ipAddress.AutoHeight = true;
      this.ipAddress.BackColor = System.Drawing.SystemColors.Window;
      this.ipAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.ipAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.ipAddress.Location = new System.Drawing.Point( 82, 3 );
      this.ipAddress.MinimumSize = new System.Drawing.Size( 87, 20 );
      this.ipAddress.Name = "ipAddress";
      this.ipAddress.ReadOnly = false;
      this.ipAddress.Size = new System.Drawing.Size( 137, 20 );
      this.ipAddress.TabIndex = 3;
      this.ipAddress.Text = "...";
      // 
      // rbDHCP
      // 
      this.rbDHCP.AutoSize = true;
      this.rbDHCP.Checked = true;
      this.rbDHCP.Location = new System.Drawing.Point( 8, 3 );
      this.rbDHCP.Name = "rbDHCP";
      this.rbDHCP.Size = new System.Drawing.Size( 175, 17 );
      this.rbDHCP.TabIndex = 1;
      this.rbDHCP.TabStop = true;
      this.rbDHCP.Text = "Automatic configuration (DHCP)";
      this.rbDHCP.UseVisualStyleBackColor = true;
      this.rbDHCP.CheckedChanged += new System.EventHandler( this.rbDHCP_CheckedChanged );
      // 
      // rbStatic
      // 
      this.rbStatic.AutoSize = true;
      this.rbStatic.Location = new System.Drawing.Point( 8, 26 );
      this.rbStatic.Name = "rbStatic";
      this.rbStatic.Size = new System.Drawing.Size( 124, 17 );
      this.rbStatic.TabIndex = 2;
      this.rbStatic.Text = "Manual configuration";
      this.rbStatic.UseVisualStyleBackColor = true;
      this.rbStatic.CheckedChanged += new System.EventHandler( this.rbStatic_CheckedChanged );
      // 
      // ntpServer
      // 
      this.ntpServer.Location = new System.Drawing.Point( 81, 188 );
      this.ntpServer.Name = "ntpServer";
      this.ntpServer.Size = new System.Drawing.Size( 146, 20 );
      this.ntpServer.TabIndex = 25;
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point( 9, 191 );
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size( 66, 13 );
      this.label5.TabIndex = 26;
      this.label5.Text = "NTP Server:";
      this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // NetworkSettings
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add( this.ntpServer );
      this.Controls.Add( this.label5 );
      this.Controls.Add( this.rbStatic );
      this.Controls.Add( this.rbDHCP );
      this.Controls.Add( this.panel1 );
      this.Name = "NetworkSettings";
      this.Size = new System.Drawing.Size( 233, 213 );
      this.panel1.ResumeLayout( false );
      this.panel1.PerformLayout();
      this.ResumeLayout( false );
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label6;
    private IPAddressControlLib.IPAddressControl gateway;
    private System.Windows.Forms.Label label4;
    private IPAddressControlLib.IPAddressControl dns2;
    private System.Windows.Forms.Label label3;
    private IPAddressControlLib.IPAddressControl dns1;
    private System.Windows.Forms.Label label2;
    private IPAddressControlLib.IPAddressControl netmask;
    private System.Windows.Forms.Label label1;
    private IPAddressControlLib.IPAddressControl ipAddress;
    private System.Windows.Forms.RadioButton rbDHCP;
    private System.Windows.Forms.RadioButton rbStatic;
    private System.Windows.Forms.TextBox ntpServer;
    private System.Windows.Forms.Label label5;
  }
}
