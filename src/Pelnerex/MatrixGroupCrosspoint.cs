namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A crosspoint whose input or output (or both) is a channel group.
    /// </summary>
    public class MatrixGroupCrosspoint : MatrixCrosspoint
    {
        public MatrixGroupCrosspoint(MatrixDataSource dataSource, string inputChannel, string outputChannel)
            : base(dataSource, inputChannel, outputChannel)
        {
        }
    }
}
