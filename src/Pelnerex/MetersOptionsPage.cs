/*
 * Lets the user turn meters on or off and, beneath that, peak meters, with the peak box greyed out
 * whenever meters are off. This dependency is kept in three places: after LoadOptions, when a
 * notification changes the meters setting, and through the CheckedChanged handler that the
 * designer code wires up for user clicks.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
  public partial class MetersOptionsPage : ApplicationOptionsPage
  {
//-----------------------------------------------------------------------------
    public MetersOptionsPage()
    {//----------
      InitializeComponent();
    //
      Caption = "Meters";
    }
//-----------------------------------------------------------------------------
    public override void LoadOptions()
    {//----------
      checkBoxEnableMeters.Checked = (bool)pageHost.LoadOption("EnableMeters");
      // The peak value is loaded even when meters are off, so a disabled peak box still keeps its
      // own checked state and SaveOptions writes it unchanged.
      checkBoxEnablePeakMeters.Checked = (bool)pageHost.LoadOption("EnablePeakMeters");
    //
      checkBoxEnablePeakMeters.Enabled = checkBoxEnableMeters.Checked;
    }
//-----------------------------------------------------------------------------
    public override void SaveOptions()
    {//----------
      pageHost.SaveOption("EnableMeters", checkBoxEnableMeters.Checked);
      pageHost.SaveOption("EnablePeakMeters", checkBoxEnablePeakMeters.Checked);
    }
//-----------------------------------------------------------------------------
    public override void OnNotify(INotification notification)
    {
      switch (notification.Message)
      {
        case NotificationMessage.MetersGlobalEnable:
        // (bool enable)
          checkBoxEnableMeters.Checked = (bool)notification.Parameters[0];
          checkBoxEnablePeakMeters.Enabled = checkBoxEnableMeters.Checked;
          break;

        // This changes only the peak box's checked state; its Enabled state still follows the
        // meters box.
        case NotificationMessage.MetersGlobalPeakEnable:
        //  (bool enablePeak)
          checkBoxEnablePeakMeters.Checked = (bool)notification.Parameters[0];
         break;
      }
    }
//-----------------------------------------------------------------------------
    private void checkBoxEnableMeters_CheckedChanged(object sender, EventArgs e)
    {//----------
      // This runs for user clicks and for programmatic changes to Checked alike, so turning meters
      // off greys out the peak box without clearing it.
      checkBoxEnablePeakMeters.Enabled = checkBoxEnableMeters.Checked;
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
