namespace Dratavia.BRABEVIO.Pelnerex
{
    partial class RS232SettingsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region VSDesigner generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboFlowControl = new System.Windows.Forms.ComboBox();
            this.flowControlLabel = new System.Windows.Forms.Label();
            this.baudRateLabel = new System.Windows.Forms.Label();
            this.comboBaudRate = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.comboFlowControl, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowControlLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.baudRateLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBaudRate, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(228, 58);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // comboFlowControl
            // 
            this.comboFlowControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboFlowControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFlowControl.FormattingEnabled = true;
            this.comboFlowControl.Items.AddRange(new object[] {
            "None",
            "Hardware (RTS/CTS)"});
            this.comboFlowControl.Location = new System.Drawing.Point(77, 32);
            this.comboFlowControl.Name = "comboFlowControl";
            this.comboFlowControl.Size = new System.Drawing.Size(148, 21);
            this.comboFlowControl.TabIndex = 13;
            // 
            // flowControlLabel
            // 
            this.flowControlLabel.AutoSize = true;
            this.flowControlLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowControlLabel.Location = new System.Drawing.Point(3, 35);
            this.flowControlLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.flowControlLabel.Name = "flowControlLabel";
            this.flowControlLabel.Size = new System.Drawing.Size(68, 13);
            this.flowControlLabel.TabIndex = 11;
            this.flowControlLabel.Text = "Flow Control:";
            // 
            // baudRateLabel
            // 
            this.baudRateLabel.AutoSize = true;
            this.baudRateLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.baudRateLabel.Location = new System.Drawing.Point(3, 13);
            this.baudRateLabel.Margin = new System.Windows.Forms.Padding(3);
            this.baudRateLabel.Name = "baudRateLabel";
            this.baudRateLabel.Size = new System.Drawing.Size(68, 13);
            this.baudRateLabel.TabIndex = 5;
            this.baudRateLabel.Text = "Baud Rate:";
            // 
            // comboBaudRate
            // 
            this.comboBaudRate.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.comboBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBaudRate.FormattingEnabled = true;
            this.comboBaudRate.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.comboBaudRate.Location = new System.Drawing.Point(77, 5);
            this.comboBaudRate.Margin = new System.Windows.Forms.Padding(3, 3, 46, 3);
            this.comboBaudRate.Name = "comboBaudRate";
            this.comboBaudRate.Size = new System.Drawing.Size(105, 21);
            this.comboBaudRate.TabIndex = 12;
            // 
            // RS232SettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(228, 58);
            this.Name = "RS232SettingsControl";
            this.Size = new System.Drawing.Size(228, 58);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label baudRateLabel;
        private System.Windows.Forms.Label flowControlLabel;
        private System.Windows.Forms.ComboBox comboFlowControl;
        private System.Windows.Forms.ComboBox comboBaudRate;
    }
}
