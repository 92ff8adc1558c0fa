/*
 * Tests the application options dialog and the Graph control. The options test drives
 * ApplicationOptionsView through its own controls, found by name on its pages, and restores the
 * two application attributes it changes in finally. The Graph tests set the size and axis
 * properties in code, render the control into a bitmap with DrawToBitmap, and compare single
 * pixels or the points of a clipping path.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Controls;
using Dratavia.BRABEVIO.DocView;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// Shows the view and returns the checkbox on the first page that edits
        /// HideMutedCrosspoints.
        /// </summary>
        private static CheckBox HideMutedBox(ApplicationOptionsView view)
        {
            view.Show();
            return (CheckBox)view.Pages[0].Controls.Find("checkBoxHideCrosspoints", true)[0];
        }

        [Fact]
        public void OkSavesPersistsAndAnnouncesCancelChangesNothing()
        {
            Program.Start(new string[0]);
            DocViewFactory factory = DocViewFactory.Instance;
            IDocument application = factory.Root;
            // The originals are kept for the finally block, because the OK path persists the
            // setting: a new Application reads it back.
            bool original = (bool)application.AttributeStore.GetValue("HideMutedCrosspoints");
            string bookPath = (string)application.AttributeStore.GetValue("CustomAddressBookPath");
            try
            {
                // The custom-path text box on page 5 is expected to show this value once its
                // specify-location radio button is checked.
                application.AttributeStore.SetValue("CustomAddressBookPath", "book.xml");
                object announced = null;
                // Captures the first parameter of MatrixHideMutedCrosspoints, and it stays null
                // until that notification arrives.
                application.Notify += delegate(INotification n)
                {
                    if (n.Message == NotificationMessage.MatrixHideMutedCrosspoints) announced = n.Parameters[0];
                };
                ApplicationOptionsView view = (ApplicationOptionsView)factory.CreateView("ApplicationOptionsView", application, null);
                HideMutedBox(view).Checked = !original;
                ((RadioButton)view.Pages[5].Controls.Find("rbSpecifyLocation", true)[0]).Checked = true;
                Assert.Equal("book.xml", view.Pages[5].Controls.Find("customPathTextBox", true)[0].Text);
                ((Button)view.CancelButton).PerformClick();
                Assert.Equal(original, application.AttributeStore.GetValue("HideMutedCrosspoints"));
                factory.DestroyView(view.ViewName);

                view = (ApplicationOptionsView)factory.CreateView("ApplicationOptionsView", application, null);
                HideMutedBox(view).Checked = !original;
                ((Button)view.AcceptButton).PerformClick();
                Assert.Equal(!original, announced);
                Assert.Equal(!original, new Application().AttributeStore.GetValue("HideMutedCrosspoints"));
            }
            finally
            {
                application.AttributeStore.SetValue("HideMutedCrosspoints", original);
                application.AttributeStore.SetValue("CustomAddressBookPath", bookPath);
                factory.Destroy();
            }
        }

        [Fact]
        public void LogarithmicClippingMapsTheOriginToTheOffsetBaseline()
        {
            Graph graph = new Graph();
            graph.Size = new System.Drawing.Size(200, 100);
            graph.XIsLogarithmic = graph.YIsLogarithmic = true;
            // Min and origin are both 10, so the segment starts at the origin. The origin sits 20
            // pixels in from the left and 10 up from the bottom.
            graph.XMin = graph.XOrigin = 10; graph.XMax = 1000;
            graph.YMin = graph.YOrigin = 10; graph.YMax = 1000;
            graph.XOriginOffset = 20; graph.YOriginOffset = 10;
            GraphicsPath path = new GraphicsPath();
            // Maps (10,10) to (20, Height-10), the offset baseline, and (1000,1000), the axis
            // maxima, to the top-right corner (200, 0).
            graph.AddClippingSegment(ref path, 10, 10, 1000, 1000);
            System.Drawing.PointF[] points = path.PathPoints;
            Assert.Equal(20f, points[0].X, 3);
            Assert.Equal(graph.ClientRectangle.Height - 10f, points[0].Y, 3);
            Assert.Equal(200f, points[1].X, 3);
            Assert.Equal(0f, points[1].Y, 3);
        }

        /// <summary>
        /// Renders the whole control into a new bitmap of its size, and the caller disposes it.
        /// </summary>
        private static Bitmap Paint(Graph graph)
        {
            Bitmap bmp = new Bitmap(graph.Width, graph.Height);
            graph.DrawToBitmap(bmp, graph.ClientRectangle);
            return bmp;
        }

        private static int Pixel(Graph graph, int x, int y)
        {
            using (Bitmap bmp = Paint(graph))
                return bmp.GetPixel(x, y).ToArgb();
        }

        [Fact]
        public void LogarithmicAxisWithAZeroMinimumStillPaintsTheBorder()
        {
            Graph graph = new Graph();
            graph.Size = new Size(200, 100);
            graph.BorderColor = Color.Blue;
            graph.XIsLogarithmic = true;
            // A logarithmic axis with a minimum of 0 has no finite log value, yet the left border
            // pixel must still be painted blue.
            graph.XMin = 0; graph.XMax = 1000; graph.XTickFrequency = 1;
            Assert.Equal(Color.Blue.ToArgb(), Pixel(graph, 0, 50));
        }

        [Fact]
        public void GridFollowsAResize()
        {
            Graph graph = new Graph();
            graph.Size = new Size(200, 100);
            graph.XOriginOffset = 0; graph.XMax = 100; graph.XTickFrequency = 50;
            graph.XShowGrid = true; graph.GridColor = Color.Blue;
            // Painting once at 200 pixels wide and then resizing checks that the grid is laid out
            // again for the new size.
            Paint(graph).Dispose();
            graph.Size = new Size(300, 100);
            // The test expects a grid pixel at x=150, half of the new 300-pixel width, rather than
            // the 100 of the old 200-pixel layout.
            Assert.Equal(Color.Blue.ToArgb(), Pixel(graph, 150, 40));
        }

        [Fact]
        public void YCaptionLeavesTheXCaptionBandAlone()
        {
            Graph graph = new Graph();
            graph.Size = new Size(200, 100);
            graph.XCaption = "Frequency";
            // Rows 76 through 98 and columns 1 through 198, inside the outer edge, must be
            // identical before and after the Y caption is set.
            using (Bitmap before = Paint(graph))
            {
                graph.YCaption = "Level";
                using (Bitmap after = Paint(graph))
                    for (int y = 76; y < 99; y++)
                        for (int x = 1; x < 199; x++)
                            Assert.Equal(before.GetPixel(x, y), after.GetPixel(x, y));
            }
        }
    }
}
