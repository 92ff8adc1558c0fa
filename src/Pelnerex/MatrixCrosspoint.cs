using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The crosspoint of an input (row) and an output (column) channel: its matrix parameters
    /// are attributes of its store (matrix_gain, matrix_mute, matrix_gate, matrix_gate_type...);
    /// the Has* tests tell which ones it carries. Its data source raises their changes.
    /// </summary>
    public class MatrixCrosspoint
    {
        private MatrixDataSource dataSource;
        private string rowName;
        private string colName;
        private IAttributeStore attributeStore = new AttributeStore();

        public MatrixCrosspoint(MatrixDataSource dataSource, string inputChannel, string outputChannel)
        {
            this.dataSource = dataSource;
            this.rowName = inputChannel;
            this.colName = outputChannel;
            attributeStore.AttributeChanged += dataSource.OnCrosspointAttributeChanged;
        }

        /// <summary>
        /// Renames its input or output channel, in its commands too.
        /// </summary>
        internal void Rename(string oldName, string newName)
        {
            rowName = rowName == oldName ? newName : rowName;
            colName = colName == oldName ? newName : colName;
            ChannelBase.RenameInCommands(attributeStore, oldName, newName);
        }

        public MatrixDataSource DataSource { get { return dataSource; } }
        public string RowName { get { return rowName; } }
        public string ColumnName { get { return colName; } }
        public IAttributeStore AttributeStore { get { return attributeStore; } }

        public bool HasMute { get { return attributeStore["matrix_mute"] != null; } }
        public bool HasGate { get { return attributeStore["matrix_gate"] != null; } }
        public bool HasGateType { get { return attributeStore["matrix_gate_type"] != null; } }

        public bool Mute
        {
            get { return (bool)attributeStore.GetValue("matrix_mute"); }
            set { attributeStore.SetValue("matrix_mute", value); }
        }

        public MatrixCrosspointGating Gate
        {
            get { return (bool)attributeStore.GetValue("matrix_gate") ? MatrixCrosspointGating.Gated : MatrixCrosspointGating.Ungated; }
            set { attributeStore.SetValue("matrix_gate", value == MatrixCrosspointGating.Gated); }
        }

        /// <summary>
        /// The device names the gate types "conf" and "sr".
        /// </summary>
        public MatrixCrosspointGatingType GateType
        {
            get { return (string)attributeStore.GetValue("matrix_gate_type") == "sr" ? MatrixCrosspointGatingType.SoundReinforcement : MatrixCrosspointGatingType.Conferencing; }
            set { attributeStore.SetValue("matrix_gate_type", value == MatrixCrosspointGatingType.SoundReinforcement ? "sr" : "conf"); }
        }
    }
}
