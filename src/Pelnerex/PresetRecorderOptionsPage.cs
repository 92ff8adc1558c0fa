/*
 * Shows one checkbox on an options page and passes its state to and from the page host:
 * LoadOptions reads a stored bool under a fixed key, and SaveOptions writes the checked state back
 * under that same key.
 */
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public class PresetRecorderOptionsPage : ApplicationOptionsPage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxStoreOnlyFinalParameterValues;

        public PresetRecorderOptionsPage()
            : base()
        {
            InitializeComponent();
            this.Caption = "Preset Recorder";
        }

        public override void LoadOptions()
        {
            // The key must match the one in SaveOptions. Unboxing throws if the stored value is
            // null or not a bool.
            checkBoxStoreOnlyFinalParameterValues.Checked = (bool)pageHost.LoadOption("PresetRecorderStoreOnlyFinalParameterValues");
        }


        public override void SaveOptions()
        {
            pageHost.SaveOption("PresetRecorderStoreOnlyFinalParameterValues", checkBoxStoreOnlyFinalParameterValues.Checked);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkBoxStoreOnlyFinalParameterValues = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBoxStoreOnlyFinalParameterValues
            // 
            this.checkBoxStoreOnlyFinalParameterValues.AutoSize = true;
            this.checkBoxStoreOnlyFinalParameterValues.Location = new System.Drawing.Point(3, 3);
            this.checkBoxStoreOnlyFinalParameterValues.Name = "checkBoxEnablePresetRecCmdFolding";
            this.checkBoxStoreOnlyFinalParameterValues.Size = new System.Drawing.Size(179, 17);
            this.checkBoxStoreOnlyFinalParameterValues.TabIndex = 15;
            this.checkBoxStoreOnlyFinalParameterValues.Text = "Store only final parameter values";
            this.checkBoxStoreOnlyFinalParameterValues.UseVisualStyleBackColor = true;
            // 
            // PresetRecorderOptionsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.checkBoxStoreOnlyFinalParameterValues);
            this.Name = "PresetRecorderOptionsPage";
            this.Size = new System.Drawing.Size(201, 207);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
