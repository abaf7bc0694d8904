/*
 * Renders chart series with GDI+. Draw strokes a polyline through the given points and then marks
 * each point, with pen width, alpha and marker shape picked by the LineDrawerStyle and both colors
 * fetched from LegendColors by series index. GetLegendPicture runs Draw on a fixed three-point
 * row, so a legend swatch matches the series it labels. InterpolateColors is a separate helper
 * that blends two colors linearly over a numeric range.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Brarelor
{
    static internal class Drawer
    {
        
        /// <summary>
        /// Maps f onto the segment from c1 at f1 to c2 at f2 and clamps outside it; for example f1
        /// = 0, f2 = 10 and f = 5, with red 0 and 200, gives red 100. When f1 equals f2, every f
        /// lands in one of the two clamping branches, so the division below never divides by zero.
        /// </summary>
        static internal Color InterpolateColors(double f1, Color c1, double f2, Color c2, double f)
        {
            double r1 = (double)c1.R, g1 = (double)c1.G, b1 = (double)c1.B;
            double r2 = (double)c2.R, g2 = (double)c2.G, b2 = (double)c2.B;

            double red, green, blue;

            if (f <= f1)
            {
                red = r1;
                green = g1;
                blue = b1;
            }
            else if (f >= f2)
            {
                red = r2;
                green = g2;
                blue = b2;
            }
            else
            {
                double rat = (f - f1) / (f2 - f1);
                red = r1 + (r2 - r1) * rat;
                green = g1 + (g2 - g1) * rat;
                blue = b1 + (b2 - b1) * rat;
            }

            // Channels are truncated, not rounded, and the result is always opaque because the
            // alpha of c1 and c2 is not used.
            return Color.FromArgb((int)red, (int)green, (int)blue);
        }

        /// <summary>
        /// Returns a new 50x12 bitmap that the caller owns; the three points sit on the middle row
        /// at x = 10, 25 and 40.
        /// </summary>
        static internal Image GetLegendPicture(int colorIndex)
        {
            Bitmap b = new Bitmap(50, 12);

            Graphics g = Graphics.FromImage(b);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle r = new Rectangle(0, 0, 50, 12);

            PointF[] points = new PointF[3];
            points[0] = new PointF(r.X + 10, r.Y + r.Height / 2);
            points[1] = new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
            points[2] = new PointF(r.X + r.Width - 10, r.Y + r.Height / 2);

            Draw(g, points, colorIndex, LineDrawerStyle.Legend);

            return b;
        }

        static internal void Draw(Graphics graphics, PointF[] points, int colorIndex, LineDrawerStyle style)
        {
            Color pen1Color = LegendColors.GetPrimaryColor(colorIndex);
            Color pen2Color = LegendColors.GetSecondayColor(colorIndex);

            // DrawLines needs at least two points, so a single point gets only its marker.
            if (points.Length >= 2)
            {
                Pen pen;

                // Inactive styles use the primary color with alpha 128 for positions or 48 for
                // gaps and lap times; a style not listed here falls to a 7-pixel magenta pen.
                switch (style)
                {
                    case LineDrawerStyle.PositionsInactive:
                        pen = new Pen(Color.FromArgb(128, pen1Color), 3);
                        break;
                    case LineDrawerStyle.Legend:
                    case LineDrawerStyle.PositionsActive:
                        pen = new Pen(pen1Color, 3);
                        break;
                    case LineDrawerStyle.GapsActive:
                    case LineDrawerStyle.LaptimesActive:
                        pen = new Pen(pen1Color, 2);
                        break;
                    case LineDrawerStyle.GapsInactive:
                    case LineDrawerStyle.LaptimesInactive:
                        pen = new Pen(Color.FromArgb(48, pen1Color), 2);
                        break;
                    default:
                        pen = new Pen(Color.Magenta, 7);
                        break;
                }

                graphics.DrawLines(pen, points);
            }

            // Markers are 6 pixels across for positions and the legend and 4 for gaps and lap
            // times; active styles draw a primary-colored ring filled with the secondary color,
            // inactive ones draw only a translucent primary dot, and unlisted styles draw no
            // marker.
            if (points.Length >= 1)
            {
                foreach (PointF p in points)
                {
                    SolidBrush brush;
                    Pen pen;

                    switch (style)
                    {
                        case LineDrawerStyle.PositionsActive:
                            pen = new Pen(pen1Color, 2);
                            brush = new SolidBrush(pen2Color);
                            graphics.DrawEllipse(pen, p.X - 3, p.Y - 3, 6, 6);
                            graphics.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
                            break;
                        case LineDrawerStyle.PositionsInactive:
                            brush = new SolidBrush(Color.FromArgb(96, pen1Color));
                            graphics.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
                            break;
                        case LineDrawerStyle.Legend:
                            pen = new Pen(pen1Color, 2);
                            brush = new SolidBrush(pen2Color);
                            graphics.DrawEllipse(pen, p.X - 3, p.Y - 3, 6, 6);
                            graphics.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
                            break;
                        case LineDrawerStyle.GapsActive:
                        case LineDrawerStyle.LaptimesActive:
                            pen = new Pen(pen1Color, 2);
                            brush = new SolidBrush(Color.FromArgb(255, pen2Color));
                            graphics.DrawEllipse(pen, p.X - 2, p.Y - 2, 4, 4);
                            graphics.FillEllipse(brush, p.X - 2, p.Y - 2, 4, 4);
                            break;
                        case LineDrawerStyle.GapsInactive:
                        case LineDrawerStyle.LaptimesInactive:
                            brush = new SolidBrush(Color.FromArgb(64, pen1Color));
                            graphics.FillEllipse(brush, p.X - 2, p.Y - 2, 4, 4);
                            break;
                    }
                }
            }
        }
    }
}
