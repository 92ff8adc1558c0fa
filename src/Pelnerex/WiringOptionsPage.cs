/*
 * Exposes the device information polling setting as one check box, loaded from and saved to the
 * page host under the same key and kept current by the matching notification.
 */
using System.Data;
using System.Windows.Forms;

using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
  public partial class WiringOptionsPage : ApplicationOptionsPage
  {
//-----------------------------------------------------------------------------
    public WiringOptionsPage()
    {//----------
      InitializeComponent();
    //
      Caption = "Wiring";
    }
//-----------------------------------------------------------------------------
    public override void LoadOptions()
    {//----------
      // The stored option is unboxed directly, so it has to be a bool; a null or any other type
      // throws.
      checkBoxEnableDeviceInfoPolling.Checked = (bool)pageHost.LoadOption("EnableDeviceInfoPolling");
    }
//-----------------------------------------------------------------------------
    public override void SaveOptions()
    {//----------
      pageHost.SaveOption("EnableDeviceInfoPolling", checkBoxEnableDeviceInfoPolling.Checked);
    }
//-----------------------------------------------------------------------------
    public override void OnNotify(INotification notification)
    {
      // Other messages fall through with no effect, and the handled one carries the new state as a
      // bool in its first parameter.
      switch (notification.Message)
      {
        case NotificationMessage.DeviceInfoPollingEnable:
        // (bool enable)
          checkBoxEnableDeviceInfoPolling.Checked = (bool)notification.Parameters[0];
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
