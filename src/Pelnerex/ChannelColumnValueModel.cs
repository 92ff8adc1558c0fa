using SourceGrid3;
using SourceGrid3.Cells.Models;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The value of a header cell in a fixed row: the name of its column's channel.
    /// </summary>
    public class ChannelColumnValueModel : IValueModel
    {
        protected MatrixDataSource dataSource;

        public ChannelColumnValueModel(MatrixDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        protected virtual MatrixDisplayItem Header(CellContext cellContext)
        {
            return dataSource.MatrixColumnHeaders[cellContext.Position.Column];
        }

        public object GetValue(CellContext cellContext)
        {
            return Header(cellContext).ChannelName;
        }

        public void SetValue(CellContext cellContext, object value)
        {
            Header(cellContext).ChannelName = (string)value;
        }
    }
}
