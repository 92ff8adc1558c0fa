namespace Dratavia.BRABEVIO.Pelnerex
{
  partial class TelephonyOptionsPage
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
      this.checkBoxEnableTelephonyPolling = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      //
      // checkBoxEnableTelephonyPolling
      //
      this.checkBoxEnableTelephonyPolling.AutoSize = true;
      this.checkBoxEnableTelephonyPolling.Location = new System.Drawing.Point(3, 3);
      this.checkBoxEnableTelephonyPolling.Name = "checkBoxEnableTelephonyPolling";
      this.checkBoxEnableTelephonyPolling.Size = new System.Drawing.Size(195, 17);
      this.checkBoxEnableTelephonyPolling.TabIndex = 15;
      this.checkBoxEnableTelephonyPolling.Text = "Enable telephony information polling";
      this.checkBoxEnableTelephonyPolling.UseVisualStyleBackColor = true;
      //
      // TelephonyOptionsPage
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Controls.Add(this.checkBoxEnableTelephonyPolling);
      this.Name = "TelephonyOptionsPage";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
//-----------------------------------------------------------------------------
    #endregion

    private System.Windows.Forms.CheckBox checkBoxEnableTelephonyPolling;
  }
}
