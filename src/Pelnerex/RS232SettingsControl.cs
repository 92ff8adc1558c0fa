/*
 * Shows a baud rate drop-down and a flow control drop-down and exposes them as an int and a bool.
 * Each selection change is passed on through a typed event that carries the newly read value.
 * Enabled and ReadOnly combine so that the drop-downs can be edited only when the control is
 * enabled and not read-only, while the labels follow Enabled alone.
 */
using System;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// UI for control of RS232 port settings.
    /// </summary>
    public partial class RS232SettingsControl : UserControl
    {
        /// <summary>
        /// create the port settings UI
        /// </summary>
        public RS232SettingsControl()
        {
            InitializeComponent();
            comboBaudRate.SelectedIndexChanged += new EventHandler(comboBaudRate_SelectedIndexChanged);
            comboFlowControl.SelectedIndexChanged += new EventHandler(comboFlowControl_SelectedIndexChanged);
        }

        void comboBaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The new rate is read back through BaudRate, so handlers receive the parsed number.
            if (BaudRateChanged != null)
            {
                BaudRateChanged(BaudRate);
            }
        }

        void comboFlowControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (FlowControlChanged != null)
            {
                FlowControlChanged(FlowControl);
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Reapplies ReadOnly whenever Enabled changes, so re-enabling does not unlock a
            // read-only control.
            comboBaudRate.Enabled = !ReadOnly && Enabled;
            baudRateLabel.Enabled = Enabled;
            comboFlowControl.Enabled = !ReadOnly && Enabled;
            flowControlLabel.Enabled = Enabled;
        }
        /// <summary>
        /// get or set the current baud rate
        /// </summary>
        public int BaudRate
        {
            get
            {
                if (comboBaudRate.Text != string.Empty)
                {
                    // The listed items are all plain integers, so parsing succeeds for any
                    // selection.
                    return int.Parse(comboBaudRate.Text);
                }
                // With no selection, the text is empty and 9600 is reported.
                return 9600; // default
            }
            set
            {
                comboBaudRate.Text = value.ToString();
            }
        }
        /// <summary>
        /// get or set whether hardware flow control is used
        /// </summary>
        public bool FlowControl
        {
            get
            {
                // Only an empty text or "None" mean no flow control. Any other item counts as
                // hardware.
                return comboFlowControl.Text != string.Empty && comboFlowControl.Text != "None";
            }
            set
            {
                // These strings must match the designer's items exactly to select them.
                comboFlowControl.Text = value ? "Hardware (RTS/CTS)" : "None";
            }
        }

        private bool readOnly = false;
        /// <summary>
        /// The lock applies at once, and OnEnabledChanged reapplies it whenever Enabled changes.
        /// </summary>
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; comboBaudRate.Enabled = !readOnly && Enabled; comboFlowControl.Enabled = !readOnly && Enabled; } }

        public event BaudRateChangedEvent BaudRateChanged;
        public event FlowControlChangedEvent FlowControlChanged;

    }
}
