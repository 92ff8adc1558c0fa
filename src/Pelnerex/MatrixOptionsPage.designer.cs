namespace Dratavia.BRABEVIO.Pelnerex
{
  partial class MatrixOptionsPage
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
      this.checkBoxHideCrosspoints = new System.Windows.Forms.CheckBox();
      this.checkBoxEnableRouting = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      //
      // checkBoxHideCrosspoints
      //
      this.checkBoxHideCrosspoints.AutoSize = true;
      this.checkBoxHideCrosspoints.Location = new System.Drawing.Point(3, 3);
      this.checkBoxHideCrosspoints.Name = "checkBoxHideCrosspoints";
      this.checkBoxHideCrosspoints.Size = new System.Drawing.Size(166, 17);
      this.checkBoxHideCrosspoints.TabIndex = 11;
      this.checkBoxHideCrosspoints.Text = "Hide muted matrix crosspoints";
      this.checkBoxHideCrosspoints.UseVisualStyleBackColor = true;
      //
      // checkBoxEnableRouting
      //
      this.checkBoxEnableRouting.AutoSize = true;
      this.checkBoxEnableRouting.Location = new System.Drawing.Point(3, 26);
      this.checkBoxEnableRouting.Name = "checkBoxEnableRouting";
      this.checkBoxEnableRouting.Size = new System.Drawing.Size(173, 17);
      this.checkBoxEnableRouting.TabIndex = 12;
      this.checkBoxEnableRouting.Text = "Enable automatic matrix routing";
      this.checkBoxEnableRouting.UseVisualStyleBackColor = true;
      //
      // MatrixOptionsPage
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Controls.Add(this.checkBoxEnableRouting);
      this.Controls.Add(this.checkBoxHideCrosspoints);
      this.Name = "MatrixOptionsPage";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
//-----------------------------------------------------------------------------
    #endregion

    private System.Windows.Forms.CheckBox checkBoxHideCrosspoints;
    private System.Windows.Forms.CheckBox checkBoxEnableRouting;
  }
}
