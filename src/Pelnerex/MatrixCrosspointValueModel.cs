using SourceGrid3;
using SourceGrid3.Cells.Models;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The value of a matrix cell: the crosspoint of its row's and its column's channel, or null.
    /// </summary>
    public class MatrixCrosspointValueModel : IValueModel
    {
        private MatrixDataSource dataSource;

        public MatrixCrosspointValueModel(MatrixDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        public object GetValue(CellContext cellContext)
        {
            return dataSource[dataSource.MatrixRowHeaders[cellContext.Position.Row].ChannelName,
                              dataSource.MatrixColumnHeaders[cellContext.Position.Column].ChannelName];
        }

        public void SetValue(CellContext cellContext, object value)
        {
            dataSource.AddCrosspoint((MatrixCrosspoint)value);
        }
    }
}
