using SourceGrid3;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The value of a header cell in a fixed column: the name of its row's channel.
    /// </summary>
    public class ChannelRowValueModel : ChannelColumnValueModel
    {
        public ChannelRowValueModel(MatrixDataSource dataSource)
            : base(dataSource)
        {
        }

        protected override MatrixDisplayItem Header(CellContext cellContext)
        {
            return dataSource.MatrixRowHeaders[cellContext.Position.Row];
        }
    }
}
