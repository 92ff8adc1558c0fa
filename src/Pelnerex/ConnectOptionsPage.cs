/*
 * Shows the network and serial device discovery settings as two check boxes whose captions come
 * from the application's UI string resources. The page host supplies stored values through
 * LoadOptions and takes them back through SaveOptions under the same two keys. OnNotify keeps the
 * boxes in step when either setting is changed elsewhere.
 */
using System.Data;
using System.Windows.Forms;

using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
  public partial class ConnectOptionsPage : ApplicationOptionsPage
  {
//-----------------------------------------------------------------------------
    public ConnectOptionsPage()
    {//----------
      // This must run first, because the check boxes are created here; the resource captions set
      // below then replace the texts the designer gave them.
      InitializeComponent();
    //
      Caption = AppView.UIStringsResourceManager.GetString("ConnectOptionsPageCaption");
    //
      checkBoxEnableNetworkDiscovery.Text = AppView.UIStringsResourceManager.GetString("ConnectOptionsNetworkCheckBoxCaption");
      checkBoxEnableSerialDiscovery.Text = AppView.UIStringsResourceManager.GetString("ConnectOptionsSerialCheckBoxCaption");
    }
//-----------------------------------------------------------------------------
    public override void LoadOptions()
    {//----------
      // Each stored value is unboxed straight to bool, so a null or non-bool option throws here
      // rather than falling back to a default.
      checkBoxEnableNetworkDiscovery.Checked = (bool)pageHost.LoadOption("EnableNetworkDiscovery");
      checkBoxEnableSerialDiscovery.Checked = (bool)pageHost.LoadOption("EnableSerialDiscovery");
    }
//-----------------------------------------------------------------------------
    public override void SaveOptions()
    {//----------
      // These keys match the ones read in LoadOptions, so a save followed by a load round-trips
      // each box's state.
      pageHost.SaveOption("EnableNetworkDiscovery", checkBoxEnableNetworkDiscovery.Checked);
      pageHost.SaveOption("EnableSerialDiscovery", checkBoxEnableSerialDiscovery.Checked);
    }
//-----------------------------------------------------------------------------
    public override void OnNotify(INotification notification)
    {
      // Messages other than the two discovery ones are ignored, and each handled message must
      // carry its new value as a boxed bool in the first parameter.
      switch (notification.Message)
      {
        case NotificationMessage.DiscoveryEnableNetwork:
        // (bool enable)
          checkBoxEnableNetworkDiscovery.Checked = (bool)notification.Parameters[0];
          break;

        case NotificationMessage.DiscoveryEnableSerial:
        // (bool enable)
          checkBoxEnableSerialDiscovery.Checked = (bool)notification.Parameters[0];
          break;
      }
    }
//-----------------------------------------------------------------------------
#region Disposal

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {//------------------------------------------------------------
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

#endregion
  }
}
