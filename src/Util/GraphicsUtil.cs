/*
 * Rounded rectangles are one closed path of four corner arcs that is filled or outlined, then
 * disposed; the Rectangle overloads pass their fields to the float versions.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dratavia.BRABEVIO.Util
{
    /// <summary>
    /// Rectangles with rounded corners of the given radius, as Graphics extension methods.
    /// </summary>
    public static class GraphicsUtil
    {
        public static void FillRoundRectangle(this Graphics g, Brush brush, float x, float y, float width, float height, float radius)
        {
            using (GraphicsPath path = RoundRectanglePath(x, y, width, height, radius))
            {
                g.FillPath(brush, path);
            }
        }

        public static void FillRoundRectangle(this Graphics g, Brush brush, Rectangle rect, float radius)
        {
            FillRoundRectangle(g, brush, rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        public static void DrawRoundRectangle(this Graphics g, Pen pen, float x, float y, float width, float height, float radius)
        {
            using (GraphicsPath path = RoundRectanglePath(x, y, width, height, radius))
            {
                g.DrawPath(pen, path);
            }
        }

        public static void DrawRoundRectangle(this Graphics g, Pen pen, Rectangle rect, float radius)
        {
            DrawRoundRectangle(g, pen, rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        private static GraphicsPath RoundRectanglePath(float x, float y, float width, float height, float radius)
        {
            // Each corner arc fits a d by d square in its corner; at 0,0, 100 by 50 with radius 4,
            // d is 8 and the top-right square starts at x 92.
            float d = radius * 2;
            GraphicsPath path = new GraphicsPath();
            // Angles run clockwise from the x axis, so arcs go top-left, top-right, bottom-right,
            // bottom-left, each joined to the last by a straight edge.
            path.AddArc(x, y, d, d, 180, 90);
            path.AddArc(x + width - d, y, d, d, 270, 90);
            path.AddArc(x + width - d, y + height - d, d, d, 0, 90);
            path.AddArc(x, y + height - d, d, d, 90, 90);
            // Adds the left edge back to the first arc.
            path.CloseFigure();
            return path;
        }
    }
}
