/*
 * Wraps the network settings form in a control that reads and writes them as one serialized
 * string. The EthernetSettings property turns that string into radio-button choices and address
 * fields and back through ProjectSerializer. The DHCP and Manual radio buttons enable or disable
 * the address panel through their CheckedChanged handlers. Radio-button clicks and address field
 * edits are all forwarded as a single EthernetSettingChanged event.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Pelnerex;

namespace Dratavia.BRABEVIO.Controls
{
  public partial class NetworkSettings : UserControl
  {

    public NetworkSettings()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // The parameter lookup runs only outside the designer; in the designer the text box keeps
      // its default length limit.
      if ( !this.DesignMode )
      {
        SerendipityCommandParameter parameter = SerendipityCommandParameters.Instance.GetParameter( "dev_ntp_server" );
        // If the device parameter table has no "dev_ntp_server" entry, a 32-character cap is used
        // instead.
        if ( parameter != null )
        {
          ntpServer.MaxLength = parameter.SystemLimits.MaxStringLength;
        }
        else
        {
          ntpServer.MaxLength = 32;
        }
      }
      rbDHCP.Click += new EventHandler( this.rbDHCP_Click );
      rbStatic.Click += new EventHandler( this.rbStatic_Click );
      ipAddress.FieldChangedEvent += new EventHandler<IPAddressControlLib.FieldChangedEventArgs>( this.networkSetting_FieldChangedEvent );
      netmask.FieldChangedEvent += new EventHandler<IPAddressControlLib.FieldChangedEventArgs>( this.networkSetting_FieldChangedEvent );
      gateway.FieldChangedEvent += new EventHandler<IPAddressControlLib.FieldChangedEventArgs>( this.networkSetting_FieldChangedEvent );
      dns1.FieldChangedEvent += new EventHandler<IPAddressControlLib.FieldChangedEventArgs>( this.networkSetting_FieldChangedEvent );
      dns2.FieldChangedEvent += new EventHandler<IPAddressControlLib.FieldChangedEventArgs>( this.networkSetting_FieldChangedEvent );
    }

    /// <summary>
    /// Click, rather than CheckedChanged, raises the change event, so only user clicks are reported
    /// as edits.
    /// </summary>
    private void rbStatic_Click( object sender, EventArgs e )
    {
      if ( EthernetSettingChanged != null )
      {
        EthernetSettingChanged( this, EventArgs.Empty );
      }
    }

    private void rbDHCP_Click( object sender, EventArgs e )
    {
      if ( EthernetSettingChanged != null )
      {
        EthernetSettingChanged( this, EventArgs.Empty );
      }
    }

    /// <summary>
    /// One handler serves all five address fields, so listeners learn that something changed but
    /// not which field.
    /// </summary>
    private void networkSetting_FieldChangedEvent( object sender, IPAddressControlLib.FieldChangedEventArgs e )
    {
      if ( EthernetSettingChanged != null )
      {
        EthernetSettingChanged( this, EventArgs.Empty );
      }
    }

    /// <summary>
    /// Each radio button only handles its own checked state, so the panel is changed once per
    /// switch and not twice.
    /// </summary>
    private void rbDHCP_CheckedChanged( object sender, EventArgs e )
    {
      if ( rbDHCP.Checked )
      {
        panel1.Enabled = false;
      }
    }

    private void rbStatic_CheckedChanged( object sender, EventArgs e )
    {
      if ( rbStatic.Checked )
      {
        panel1.Enabled = true;
      }
    }
    public string ConfigMode
    {
      get
      {
        // Any state where DHCP is not checked counts as static.
        if ( rbDHCP.Checked )
        {
          return "dhcp";
        }

        return "static";
      }
    }

    public string EthernetSettings
    {
      get
      {
        string ip = ipAddress.Text;
        string maskString = netmask.Text;
        string gatewayString = gateway.Text;
        string dns1String = dns1.Text;
        string dns2String = dns2.Text;

        // The designer starts every address field with the text "...", so that value is sent as an
        // empty string.
        if ( ip == "..." ) ip = string.Empty;
        if ( maskString == "..." ) maskString = string.Empty;
        if ( gatewayString == "..." ) gatewayString = string.Empty;
        if ( dns1String == "..." ) dns1String = string.Empty;
        if ( dns2String == "..." ) dns2String = string.Empty;

        return ProjectSerializer.SerializeEthernetSettings( ConfigMode, ip, maskString, gatewayString, dns1String, dns2String );
      }
      set
      {
        string configMode;
        string ip;
        string mask;
        string gateway;
        string dns1;
        string dns2;

        ProjectSerializer.DeserializeEthernetSettings( value, out configMode, out ip, out mask, out gateway, out dns1, out dns2 );

        // Any mode string other than "static", including an empty one, selects DHCP. Its
        // CheckedChanged handler then disables the address panel.
        if ( configMode == "static" )
        {
          rbStatic.Checked = true;
        }
        else
        {
          rbDHCP.Checked = true;
        }

        // An empty value or the "..." text both clear the field, so a blank address never reaches
        // the control as text.
        if ( ip != string.Empty && ip != "..." )
        {
          ipAddress.Text = ip;
        }
        else
        {
          ipAddress.Text = string.Empty;
        }

        if ( mask != string.Empty && mask != "..." )
        {
          netmask.Text = mask;
        }
        else
        {
          netmask.Text = string.Empty;
        }

        if ( gateway != string.Empty && gateway != "..." )
        {
          // The "this." prefix is needed because the local out variables share their names with
          // the gateway and DNS fields.
          this.gateway.Text = gateway;
        }
        else
        {
          this.gateway.Text = string.Empty;
        }

        if ( dns1 != string.Empty && dns1 != "..." )
        {
          this.dns1.Text = dns1;
        }
        else
        {
          this.dns1.Text = string.Empty;
        }

        if ( dns2 != string.Empty && dns2 != "..." )
        {
          this.dns2.Text = dns2;
        }
        else
        {
          this.dns2.Text = string.Empty;
        }
      }
    }

    public string NTPServer
    {
      get
      {
        return ntpServer.Text;
      }
      set
      {
        // NTPServerChanged is raised only from this setter and only when the text differs. Setting
        // the same value twice raises it once.
        if ( value != ntpServer.Text )
        {
          ntpServer.Text = value;
          if ( NTPServerChanged != null )
          {
            NTPServerChanged( this, EventArgs.Empty );
          }
        }
      }
    }

    public bool ShowNTPServer
    {
      get
      {
        return ntpServer.Visible;
      }
      set
      {
        // The label is hidden along with the box so no caption is left without its input.
        ntpServer.Visible = value;
        label5.Visible = value;
      }
    }

    public event EventHandler EthernetSettingChanged;
    public event EventHandler NTPServerChanged;
  }
}
