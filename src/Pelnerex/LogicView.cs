/*
 * Shows a Safety Mute LED button above two panels, one for device 1 and one for device 2. Each
 * panel stacks a pin selector for port 1 over one for port 2. Create binds the button's LEDEnable
 * property under the name safety_mute, and clicking the button runs Validate.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Dratavia.BRABEVIO.Controls;
    using Dratavia.BRABEVIO.DocView;
    using Dratavia.BRABEVIO.Util;

    public class LogicView : ViewFormImpl
    {
        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private LEDButton safetyMute;
        private RoundedPanel roundedPanel1;
        private LogicPinSelecter logicPinSelecter2;
        private LogicPinSelecter logicPinSelecter1;
        private Label label1;
        private RoundedPanel roundedPanel2;
        private Label label2;
        private LogicPinSelecter logicPinSelecter3;
        private LogicPinSelecter logicPinSelecter4;

        public LogicView()
        {
            this.InitializeComponent();
        }

        /// <param name="document"></param>
        /// <param name="template"></param>
        /// <param name="factory"></param>
        /// <param name="parent"></param>
        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            base.Create(document, template, factory, parent);

            // Passes the button, its LEDEnable property, the Validated event name and the
            // safety_mute key to the binding.
            bc.AddBinding(safetyMute, "LEDEnable", "Validated", "safety_mute");

        }

        /// <param name="notification"></param>
        protected override void OnNotify(INotification notification)
        {
            base.OnNotify(notification);

        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void safetyMute_Click(object sender, EventArgs e)
        {
            // Validate runs validation on the active control, so a Validated event can follow each
            // click.
            this.Validate();
        }

        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Selector 2 (device 1, port 2) shows 12 to 22 in each row and 2 on pin 12. Selector 3
        /// (device 2, port 2) shows 34 to 44 and 4.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.safetyMute = new LEDButton();
            this.roundedPanel1 = new RoundedPanel();
            this.label1 = new Label();
            this.logicPinSelecter2 = new LogicPinSelecter();
            this.logicPinSelecter1 = new LogicPinSelecter();
            this.roundedPanel2 = new RoundedPanel();
            this.label2 = new Label();
            this.logicPinSelecter3 = new LogicPinSelecter();
            this.logicPinSelecter4 = new LogicPinSelecter();
            this.flowLayoutPanel1.SuspendLayout();
            this.roundedPanel1.SuspendLayout();
            this.roundedPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.flowLayoutPanel1.BorderStyle = BorderStyle.FixedSingle;
            this.flowLayoutPanel1.Controls.Add(this.safetyMute);
            this.flowLayoutPanel1.Location = new Point(0, 0);
            this.flowLayoutPanel1.Margin = new Padding(3, 3, 3, 1);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(480, 31);
            this.flowLayoutPanel1.TabIndex = 22;
            // 
            // safetyMute
            // 
            this.safetyMute.LEDDisabledColor = Color.Black;
            this.safetyMute.LEDEnable = false;
            this.safetyMute.LEDEnabledColor = Color.Red;
            this.safetyMute.LEDLocation = new Point(8, 6);
            this.safetyMute.LEDSize = new Size(11, 11);
            this.safetyMute.Location = new Point(3, 3);
            this.safetyMute.Name = "safetyMute";
            this.safetyMute.Size = new Size(89, 23);
            this.safetyMute.TabIndex = 9;
            this.safetyMute.Text = "Safety Mute";
            this.safetyMute.TextAlign = ContentAlignment.MiddleRight;
            this.safetyMute.UseVisualStyleBackColor = true;
            this.safetyMute.Click += new EventHandler(this.safetyMute_Click);
            // 
            // roundedPanel1
            // 
            this.roundedPanel1.Controls.Add(this.label1);
            this.roundedPanel1.Controls.Add(this.logicPinSelecter2);
            this.roundedPanel1.Controls.Add(this.logicPinSelecter1);
            this.roundedPanel1.CornerRadius = 6F;
            this.roundedPanel1.Location = new Point(4, 35);
            this.roundedPanel1.Name = "roundedPanel1";
            this.roundedPanel1.PanelColor = Color.Gray;
            this.roundedPanel1.Size = new Size(255, 152);
            this.roundedPanel1.TabIndex = 26;
            // 
            // label1
            // 
            this.label1.Location = new Point(6, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(244, 19);
            this.label1.TabIndex = 27;
            this.label1.Text = "Device ID: 1, C12";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // logicPinSelecter2
            // 
            this.logicPinSelecter2.BackColor = Color.Transparent;
            this.logicPinSelecter2.DeviceId = 1;
            this.logicPinSelecter2.Location = new Point(6, 91);
            this.logicPinSelecter2.Name = "logicPinSelecter2";
            this.logicPinSelecter2.PortIndex = 2;
            this.logicPinSelecter2.ShowPinLEDs = true;
            this.logicPinSelecter2.Size = new Size(244, 56);
            this.logicPinSelecter2.TabIndex = 27;
            // 
            // logicPinSelecter1
            // 
            this.logicPinSelecter1.BackColor = Color.Transparent;
            this.logicPinSelecter1.DeviceId = 1;
            this.logicPinSelecter1.Location = new Point(6, 29);
            this.logicPinSelecter1.Name = "logicPinSelecter1";
            this.logicPinSelecter1.PortIndex = 1;
            this.logicPinSelecter1.ShowPinLEDs = true;
            this.logicPinSelecter1.Size = new Size(244, 56);
            this.logicPinSelecter1.TabIndex = 26;
            // 
            // roundedPanel2
            // 
            this.roundedPanel2.Controls.Add(this.label2);
            this.roundedPanel2.Controls.Add(this.logicPinSelecter3);
            this.roundedPanel2.Controls.Add(this.logicPinSelecter4);
            this.roundedPanel2.CornerRadius = 6F;
            this.roundedPanel2.Location = new Point(4, 213);
            this.roundedPanel2.Name = "roundedPanel2";
            this.roundedPanel2.PanelColor = Color.Gray;
            this.roundedPanel2.Size = new Size(255, 152);
            this.roundedPanel2.TabIndex = 27;
            // 
            // label2
            // 
            this.label2.Location = new Point(6, 5);
            this.label2.Name = "label2";
            this.label2.Size = new Size(244, 19);
            this.label2.TabIndex = 27;
            this.label2.Text = "Device ID: 2, C12";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // logicPinSelecter3
            // 
            this.logicPinSelecter3.BackColor = Color.Transparent;
            this.logicPinSelecter3.DeviceId = 2;
            this.logicPinSelecter3.Location = new Point(6, 91);
            this.logicPinSelecter3.Name = "logicPinSelecter3";
            this.logicPinSelecter3.PortIndex = 2;
            this.logicPinSelecter3.ShowPinLEDs = true;
            this.logicPinSelecter3.Size = new Size(244, 56);
            this.logicPinSelecter3.TabIndex = 27;
            // 
            // logicPinSelecter4
            // 
            this.logicPinSelecter4.BackColor = Color.Transparent;
            this.logicPinSelecter4.DeviceId = 2;
            this.logicPinSelecter4.Location = new Point(6, 29);
            this.logicPinSelecter4.Name = "logicPinSelecter4";
            this.logicPinSelecter4.PortIndex = 1;
            this.logicPinSelecter4.ShowPinLEDs = true;
            this.logicPinSelecter4.Size = new Size(244, 56);
            this.logicPinSelecter4.TabIndex = 26;
            // 
            // LogicView
            // 
            this.ClientSize = new Size(480, 475);
            this.ControlBox = false;
            this.Controls.Add(this.roundedPanel2);
            this.Controls.Add(this.roundedPanel1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimumSize = new Size(480, 300);
            this.Name = "LogicView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "e";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.roundedPanel1.ResumeLayout(false);
            this.roundedPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
