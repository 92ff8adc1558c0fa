/*
 * Presents two matrix settings, hiding muted crosspoints and automatic routing, as check boxes
 * that the page host loads and saves as bool options under fixed keys.
 */
using System.Data;
using System.Windows.Forms;

using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
  public partial class MatrixOptionsPage : ApplicationOptionsPage
  {
//-----------------------------------------------------------------------------
    public MatrixOptionsPage()
    {//----------
      InitializeComponent();
    //
      Caption = "Matrix";
    }
//-----------------------------------------------------------------------------
    public override void LoadOptions()
    {//----------
      // Each stored value is unboxed directly to bool, so a null or non-bool option makes the cast
      // throw.
      checkBoxHideCrosspoints.Checked = (bool)pageHost.LoadOption("HideMutedCrosspoints");
      checkBoxEnableRouting.Checked = (bool)pageHost.LoadOption("EnableMatrixRouting");
    }
//-----------------------------------------------------------------------------
    public override void SaveOptions()
    {//----------
      pageHost.SaveOption("HideMutedCrosspoints", checkBoxHideCrosspoints.Checked);
      pageHost.SaveOption("EnableMatrixRouting", checkBoxEnableRouting.Checked);
    }
//-----------------------------------------------------------------------------
    public override void OnNotify(INotification notification)
    {
      // Only the hide-muted-crosspoints message is handled, so the routing box changes only
      // through LoadOptions or the user, and any other message is ignored.
      switch (notification.Message)
      {
        case NotificationMessage.MatrixHideMutedCrosspoints:
        // (bool hide)
          checkBoxHideCrosspoints.Checked = (bool)notification.Parameters[0];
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
        // The designer code never assigns components, so it stays null and only the base class
        // cleanup runs.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

#endregion
  }
}
