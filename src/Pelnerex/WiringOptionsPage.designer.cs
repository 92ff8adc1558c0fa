namespace Dratavia.BRABEVIO.Pelnerex
{
  partial class WiringOptionsPage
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
      this.checkBoxEnableDeviceInfoPolling = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      //
      // checkBoxEnableDeviceInfoPolling
      //
      this.checkBoxEnableDeviceInfoPolling.AutoSize = true;
      this.checkBoxEnableDeviceInfoPolling.Location = new System.Drawing.Point(3, 3);
      this.checkBoxEnableDeviceInfoPolling.Name = "checkBoxEnableDeviceInfoPolling";
      this.checkBoxEnableDeviceInfoPolling.Size = new System.Drawing.Size(181, 17);
      this.checkBoxEnableDeviceInfoPolling.TabIndex = 14;
      this.checkBoxEnableDeviceInfoPolling.Text = "Enable device information polling";
      this.checkBoxEnableDeviceInfoPolling.UseVisualStyleBackColor = true;
      //
      // WiringOptionsPage
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Controls.Add(this.checkBoxEnableDeviceInfoPolling);
      this.Name = "WiringOptionsPage";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
//-----------------------------------------------------------------------------
    #endregion

    private System.Windows.Forms.CheckBox checkBoxEnableDeviceInfoPolling;
  }
}
