using System.Collections.Generic;
using SourceGrid3;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class MatrixTests
    {
        [Fact]
        public void HeadersKeepBlanksAndHideTheChannelsOfCollapsedGroups()
        {
            foreach (bool expanded in new[] { true, false })
            {
                MatrixDisplayItem group = new MatrixDisplayItem("Mics", expanded, null);
                MatrixDataSource source = new MatrixDataSource();
                source.RebuildHeaders(
                    new[] { new MatrixDisplayItem(), group, new MatrixDisplayItem("Mic 1", false, group), new MatrixDisplayItem(),
                            new MatrixDisplayItem(), new MatrixDisplayItem("Program", false, null), new MatrixDisplayItem() },
                    new[] { new MatrixDisplayItem(), new MatrixDisplayItem("Out 1", false, null) }, 2, 2);
                Assert.Equal(expanded ? "_ _ Mics Mic 1 _ Program" : "_ _ Mics _ Program", Names(source.MatrixRowHeaders));
                Assert.Equal("_ _ Out 1", Names(source.MatrixColumnHeaders));

                MatrixCrosspoint crosspoint = new MatrixCrosspoint(source, "Program", "Out 1");
                source.AddCrosspoint(crosspoint);
                Position cell = new Position(expanded ? 5 : 4, 2);
                Assert.Same(crosspoint, new MatrixCrosspointValueModel(source).GetValue(new CellContext(null, cell, null)));
            }
        }

        private static string Names(List<MatrixDisplayItem> headers)
        {
            return string.Join(" ", headers.ConvertAll(h => h.IsBlank ? "_" : h.ChannelName));
        }
    }
}
