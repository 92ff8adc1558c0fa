/*
 * A small tool window that edits one matrix crosspoint's gain, mute, gate and gate type. OnNotify
 * stores the cell from each MatrixSelectedCell notification but rebinds only on MatrixEditCells,
 * so selecting a cell alone changes nothing on screen. BindSelectedCell drops the previous
 * bindings, reads the cell's value as a MatrixCrosspoint, and binds each control whose attribute
 * the crosspoint's AttributeStore holds, disabling the rest. Destroy removes whatever bindings are
 * left.
 */
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.DocView;
using SourceGrid3;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Edits the matrix parameters of the crosspoint last selected in the matrix
    /// (MatrixSelectedCell), taken up when the matrix asks for its cells to be edited
    /// (MatrixEditCells). Each control is bound to its parameter with a MatrixDataBinding and is
    /// enabled only when the crosspoint has that parameter.
    /// </summary>
    public class GridEditView : ViewFormImpl
    {
        private Label crosspointLabel = new Label();
        private NumericUpDown gain = new NumericUpDown();
        private CheckBox mute = new CheckBox();
        private CheckBox gate = new CheckBox();
        private ComboBox gateType = new ComboBox();
        /// <summary>
        /// Holds the latest MatrixSelectedCell value, starting as CellContext.Empty; it is read
        /// only when an edit request arrives.
        /// </summary>
        private CellContext selectedCell = CellContext.Empty;
        /// <summary>
        /// Null while no crosspoint is bound. Bind uses it only for enabled controls, and a control
        /// is enabled only after a crosspoint has caused it to be created.
        /// </summary>
        private BindingCollection crosspointBindings;

        public GridEditView()
        {
            crosspointLabel.SetBounds(8, 8, 264, 20);
            // Rows sit at fixed y positions 36, 64, 92 and 120, 28 pixels apart below the title
            // label. The last 22-pixel row ends at 142, within the 152-pixel client height.
            AddRow("Gain (dB)", gain, 36);
            gain.DecimalPlaces = 1;
            gain.Increment = 0.5m;
            // Gain runs from -100 to 20 dB in 0.5 steps and is shown with one decimal place.
            gain.Minimum = -100;
            gain.Maximum = 20;
            AddRow("Mute", mute, 64);
            AddRow("Gated", gate, 92);
            AddRow("Gate type", gateType, 120);
            gateType.DropDownStyle = ComboBoxStyle.DropDownList;
            // DropDownList forbids typing, so only "conf" or "sr" can be picked; the control is
            // bound through its Text property.
            gateType.Items.AddRange(new object[] { "conf", "sr" });
            Controls.Add(crosspointLabel);
            ClientSize = new Size(280, 152);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "GridEditView";
            ShowInTaskbar = false;
            Text = "Crosspoint";
        }

        private void AddRow(string caption, Control control, int y)
        {
            Label label = new Label();
            label.Text = caption;
            // Each label starts 3 pixels below its control's top and ends at x 98, just left of
            // the control at x 100.
            label.SetBounds(8, y + 3, 90, 20);
            control.SetBounds(100, y, 120, 22);
            Controls.Add(label);
            Controls.Add(control);
        }

        protected override void OnNotify(INotification notification)
        {
            if (notification.Message == NotificationMessage.MatrixSelectedCell)
                selectedCell = (CellContext)notification.Parameters[0];
            else if (notification.Message == NotificationMessage.MatrixEditCells)
                BindSelectedCell();
            // Every notification also reaches the base handler after this view has handled it.
            base.OnNotify(notification);
        }

        private void BindSelectedCell()
        {
            // The old bindings are removed first, so the controls stop tracking the previous
            // crosspoint before any new binding is made.
            if (crosspointBindings != null)
                crosspointBindings.RemoveAllBindings();
            crosspointBindings = null;
            // If the context has no Cell, or its value is not a MatrixCrosspoint, the as cast
            // gives null, the label reads "No crosspoint selected" and every control ends up
            // disabled.
            MatrixCrosspoint crosspoint = selectedCell.Cell == null ? null : selectedCell.Cell.Model.ValueModel.GetValue(selectedCell) as MatrixCrosspoint;
            crosspointLabel.Text = crosspoint == null ? "No crosspoint selected" : crosspoint.RowName + " to " + crosspoint.ColumnName;
            if (crosspoint != null)
                crosspointBindings = new BindingCollection(crosspoint.AttributeStore, this);
            Bind(crosspoint, gain, "Value", "ValueChanged", "matrix_gain");
            Bind(crosspoint, mute, "Checked", "CheckedChanged", "matrix_mute");
            Bind(crosspoint, gate, "Checked", "CheckedChanged", "matrix_gate");
            Bind(crosspoint, gateType, "Text", "SelectedIndexChanged", "matrix_gate_type");
        }

        private void Bind(MatrixCrosspoint crosspoint, Control control, string propertyName, string updateEventName, string attributeName)
        {
            // A control is enabled only when there is a crosspoint and its AttributeStore has a
            // non-null entry for the attribute. A crosspoint without matrix_gate_type leaves the
            // combo box disabled and unbound while the others bind.
            control.Enabled = crosspoint != null && crosspoint.AttributeStore[attributeName] != null;
            if (control.Enabled)
                crosspointBindings.AddBinding(new MatrixDataBinding(control, propertyName, updateEventName, string.Empty,
                    crosspoint.DataSource, crosspointBindings, crosspoint.RowName, crosspoint.ColumnName, attributeName));
        }

        public override void Destroy(bool closeView)
        {
            // Bindings are removed before the base destroys the view, so no binding outlives the
            // controls.
            if (crosspointBindings != null)
                crosspointBindings.RemoveAllBindings();
            base.Destroy(closeView);
        }
    }
}
