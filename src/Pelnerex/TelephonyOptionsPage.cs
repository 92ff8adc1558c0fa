/*
 * Exposes the single telephony information polling setting as one check box. The page host's
 * stored bool fills it in LoadOptions and receives it back in SaveOptions under the same key, and
 * a polling notification from elsewhere updates it.
 */
using System.Data;
using System.Windows.Forms;

using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
  public partial class TelephonyOptionsPage : ApplicationOptionsPage
  {
//-----------------------------------------------------------------------------
    public TelephonyOptionsPage()
    {//----------
      InitializeComponent();
    //
      Caption = "Telephony";
    }
//-----------------------------------------------------------------------------
    public override void LoadOptions()
    {//----------
      // The option is unboxed straight to bool, so a null or non-bool stored value throws instead
      // of defaulting.
      checkBoxEnableTelephonyPolling.Checked = (bool)pageHost.LoadOption("EnableTelephonyInfoPolling");
    }
//-----------------------------------------------------------------------------
    public override void SaveOptions()
    {//----------
      pageHost.SaveOption("EnableTelephonyInfoPolling", checkBoxEnableTelephonyPolling.Checked);
    }
//-----------------------------------------------------------------------------
    public override void OnNotify(INotification notification)
    {
      // Any message other than the polling one is ignored, and the handled one must carry a boxed
      // bool as its first parameter.
      switch (notification.Message)
      {
        case NotificationMessage.TelephonyInfoPollingEnable:
        // (bool enable)
          checkBoxEnableTelephonyPolling.Checked = (bool)notification.Parameters[0];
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
