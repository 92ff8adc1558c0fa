namespace Dratavia.BRABEVIO.Pelnerex
{
  partial class MetersOptionsPage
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
      this.checkBoxEnableMeters = new System.Windows.Forms.CheckBox();
      this.checkBoxEnablePeakMeters = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      //
      // checkBoxEnableMeters
      //
      this.checkBoxEnableMeters.AutoSize = true;
      this.checkBoxEnableMeters.Location = new System.Drawing.Point(3, 3);
      this.checkBoxEnableMeters.Name = "checkBoxEnableMeters";
      this.checkBoxEnableMeters.Size = new System.Drawing.Size(93, 17);
      this.checkBoxEnableMeters.TabIndex = 13;
      this.checkBoxEnableMeters.Text = "Enable meters";
      this.checkBoxEnableMeters.UseVisualStyleBackColor = true;
      this.checkBoxEnableMeters.CheckedChanged += new System.EventHandler(this.checkBoxEnableMeters_CheckedChanged);
      //
      // checkBoxEnablePeakMeters
      //
      this.checkBoxEnablePeakMeters.AutoSize = true;
      this.checkBoxEnablePeakMeters.Location = new System.Drawing.Point(23, 26);
      this.checkBoxEnablePeakMeters.Name = "checkBoxEnablePeakMeters";
      this.checkBoxEnablePeakMeters.Size = new System.Drawing.Size(120, 17);
      this.checkBoxEnablePeakMeters.TabIndex = 14;
      this.checkBoxEnablePeakMeters.Text = "Enable peak meters";
      this.checkBoxEnablePeakMeters.UseVisualStyleBackColor = true;
      //
      // MetersOptionsPage
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Controls.Add(this.checkBoxEnablePeakMeters);
      this.Controls.Add(this.checkBoxEnableMeters);
      this.Name = "MetersOptionsPage";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
//-----------------------------------------------------------------------------
    #endregion

    private System.Windows.Forms.CheckBox checkBoxEnableMeters;
    private System.Windows.Forms.CheckBox checkBoxEnablePeakMeters;
  }
}
