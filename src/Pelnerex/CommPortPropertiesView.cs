/*
 * Builds a two-column properties dialog for a comm port document and registers each editor with
 * bc.AddBinding, naming the control's property, its change event and a property of the document.
 * The constructor sets up only the empty table and the OK button. The rows depend on the document,
 * so Create adds them after base.Create has attached it. A serial port (RS232CommPort) gets a port
 * name row and a baud rate and flow control editor; any other port gets an address row and a TCP
 * port spinner. OK calls ApplySettings on the document, cast to CommPortImpl, and then closes the
 * dialog.
 */
using System;
using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The settings of a comm port (its default view): port name, baud rate and flow control of a
    /// serial port, address and TCP port of a network port. OK applies them to the port.
    /// </summary>
    public class CommPortPropertiesView : ViewFormImpl
    {
        private TableLayoutPanel table;
        private Button buttonOK;

        public CommPortPropertiesView()
        {
            this.table = new TableLayoutPanel();
            this.buttonOK = new Button();
            this.table.AutoSize = true;
            this.table.ColumnCount = 2;
            this.table.Dock = DockStyle.Fill;
            this.table.Padding = new Padding(8);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.table);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommPortPropertiesView";
            this.ShowInTaskbar = false;
        }

        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            // base.Create runs first because the title and every binding below read the document
            // it attaches.
            base.Create(document, template, factory, parent);
            Text = document.DisplayName + " Properties";
            bool serial = document is RS232CommPort;
            // The label and the document property both follow the port kind: "Port name" and
            // PortName for serial, "Address" and Address otherwise. AddRow returns the TextBox, so
            // it can go straight into AddBinding.
            bc.AddBinding(AddRow(serial ? "Port name" : "Address", new TextBox()), "Text", "TextChanged", serial ? "PortName" : "Address");
            if (serial)
            {
                // A null label makes AddRow span the settings control across both columns. The
                // cast holds because AddRow returns the same control it was given.
                RS232SettingsControl settings = (RS232SettingsControl)AddRow(null, new RS232SettingsControl());
                bc.AddBinding(settings, "BaudRate", "BaudRateChanged", "BaudRate");
                bc.AddBinding(settings, "FlowControl", "FlowControlChanged", "FlowControl");
            }
            else
            {
                NumericUpDown tcpPort = new NumericUpDown();
                // A NumericUpDown has a default maximum of 100, so it is raised to 65535, the
                // largest TCP port number; the minimum stays at 0.
                tcpPort.Maximum = 65535;
                bc.AddBinding(AddRow("TCP port", tcpPort), "Value", "ValueChanged", "TcpPort");
            }
            // The OK button is the last row, spans both columns and is anchored right. As
            // AcceptButton, it is also clicked by Enter.
            AddRow(null, buttonOK).Anchor = AnchorStyles.Right;
            AcceptButton = buttonOK;
        }

        /// <summary>
        /// Adds a row with a label and the control, or the control alone across both columns.
        /// </summary>
        private Control AddRow(string label, Control control)
        {
            if (label != null)
                table.Controls.Add(new Label() { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            else
                table.SetColumnSpan(control, 2);
            // Narrow controls are widened to at least 160 pixels and wider ones keep their width;
            // a TextBox at its default 100 becomes 160.
            control.Width = Math.Max(control.Width, 160);
            // With two columns, controls fill the next free cell left to right. A label followed
            // by its control therefore makes one row, and a spanned control takes a whole row.
            table.Controls.Add(control);
            return control;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            ((CommPortImpl)Document).ApplySettings();
            Close();
        }
    }
}
