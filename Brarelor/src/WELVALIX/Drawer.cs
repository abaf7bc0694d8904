/*
 * Renders the lines for the charts. Draw strokes a polyline through the given points and then puts
 * a marker on each point. The pen width, transparency and marker size come from the
 * LineDrawerStyle, and both colours are looked up in LegendColors by colour index.
 * GetLegendPicture runs Draw on a small three-point bitmap, so legend samples match the chart
 * lines. InterpolateColors blends two colours along a numeric scale.
 */
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Drawing2D;

namespace Brarelor.WELVALIX
{
    static class Drawer
    {
        #region Pen
        /// <summary>
        /// Maps f linearly from c1 at f1 to c2 at f2 and clamps outside that range. For example,
        /// f1=0 with red (255,0,0), f2=10 with blue (0,0,255) and f=2.5 give prop 0.25 and
        /// (191,0,63) after truncation. When f1 equals f2, the two clamp branches cover every f, so
        /// the division is never reached.
        /// </summary>
        internal static Color InterpolateColors(double f1, Color c1, double f2, Color c2, double f)
        {
            double r1 = c1.R;
            double g1 = c1.G;
            double b1 = c1.B;

            double r2 = c2.R;
            double g2 = c2.G;
            double b2 = c2.B;

            double rkof = 0, gkof = 0, bkof = 0;

            if (f <= f1) { rkof = r1; gkof = g1; bkof = b1; }
            else if (f>= f2 ) { rkof = r2; gkof = g2; bkof = b2; }
            else
            {
                double prop = (f - f1) / (f2 - f1);
                rkof = r1 + (r2 - r1) * prop;
                gkof = g1 + (g2 - g1) * prop;
                bkof = b1 + (b2 - b1) * prop;
            }

            // The three-argument FromArgb gives an opaque colour, so any alpha in c1 or c2 is
            // dropped. The int casts truncate rather than round.
            return Color.FromArgb((int)rkof ,(int)gkof , (int)bkof);

        }
        #endregion

        internal static Image GetLegendPicture(int colorIndex)
        {
            Bitmap b = new Bitmap(50,12);
            
            Graphics g = Graphics.FromImage(b);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            
            Rectangle r = new Rectangle(0, 0, 50, 12);
            
            // The bitmap is 50x12. The points sit on the middle row, y=6, at x=10, 25 and 40,
            // which gives a short line with three markers.
            PointF[] p = new PointF[3];
            p[0] = new PointF(r.X + 10, r.Y + r.Height / 2);
            p[1] = new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
            p[2] = new PointF(r.X + r.Width - 10 , r.Y + r.Height / 2);

            // Legend style draws the same 3px opaque line and outlined 6px markers as
            // PositionsActive, so the sample looks like an active positions line.
            Draw(g, p, colorIndex, LineDrawerStyle.Legend);

            return b;
        }
        
        #region Drawer
        /// <summary>
        /// Lines are drawn first and markers second, so markers are painted over the line. With
        /// fewer than two points only markers are drawn, and an empty array draws nothing. Inactive
        /// styles lower the alpha (128 of 255 for positions lines, 48 for laptime and gap lines) so
        /// active drivers stand out.
        /// </summary>
        internal static void Draw(Graphics graphics, PointF[] points, int colorIndex, LineDrawerStyle style)
        {
                        Color pcolor = LegendColors.GetPrimaryColor(colorIndex);
            Color scolor = LegendColors.GetSecondayColor(colorIndex);

            if (points.Length >= 2)
            {
                Pen p;
                switch (style)
                {
                    case LineDrawerStyle.PositionsInactive:
                        p = new Pen(Color.FromArgb(128, pcolor), 3);
                        break;
                    case LineDrawerStyle.PositionsActive:
                    case LineDrawerStyle.Legend:
                        p = new Pen(pcolor , 3);
                        break;

                    case LineDrawerStyle.LaptimesActive:
                    case LineDrawerStyle.GapsActive:
                        p = new Pen(pcolor, 2);
                        break;
                    case LineDrawerStyle.LaptimesInactive:
                    case LineDrawerStyle.GapsInactive:
                        p = new Pen(Color.FromArgb(48, pcolor), 2);
                        break;
                    default:
                        // A style not listed here still draws, using a wide magenta pen, while the
                        // marker loop below asserts in debug builds.
                        p = new Pen(Color.Magenta, 7);
                        break;
                }
                graphics.DrawLines(p, points);
            }
            if (points.Length >= 1)
            {
                foreach (PointF point in points)
                {
                    switch (style)
                    {
                        case LineDrawerStyle.PositionsActive:
                            Pen p = new Pen(pcolor,2);
                            Brush b = new SolidBrush(scolor);
                            // Each marker is centred on its point by offsetting half the 6px
                            // diameter, so the point (100,50) gets the box starting at (97,47).
                            graphics.DrawEllipse(p, point.X - 3, point.Y - 3, 6, 6);
                            graphics.FillEllipse(b, point.X - 3, point.Y - 3, 6, 6);
                            break;

                        case LineDrawerStyle.PositionsInactive:
                            Brush b2 = new SolidBrush(Color.FromArgb(96, pcolor));
                            graphics.FillEllipse(b2, point.X - 3, point.Y - 3, 6, 6);;
                            break;

                        case LineDrawerStyle.Legend:
                            Pen p3 = new Pen(pcolor,2);
                            Brush b3 = new SolidBrush(scolor);
                            graphics.DrawEllipse(p3, point.X - 3, point.Y - 3, 6, 6);
                            graphics.FillEllipse(b3, point.X - 3, point.Y - 3, 6, 6);
                            break;

                        case LineDrawerStyle.LaptimesActive:
                        case LineDrawerStyle.GapsActive:
                            Pen p2 = new Pen(pcolor,2);
                            // Laptime and gap markers are 4px and offset by 2. Alpha 255 makes the
                            // secondary-colour fill fully opaque.
                            Brush b1 = new SolidBrush(Color.FromArgb(255, scolor));
                            graphics.DrawEllipse(p2, point.X - 2, point.Y - 2, 4, 4);
                            graphics.FillEllipse(b1, point.X - 2, point.Y - 2, 4, 4);
                            break;

                        case LineDrawerStyle.LaptimesInactive:
                        case LineDrawerStyle.GapsInactive:
                            Brush b4 = new SolidBrush(Color.FromArgb(64, pcolor));
                            graphics.FillEllipse(b4, point.X - 2, point.Y - 2, 4, 4);
                            break;

                        default:
                            Debug.Assert(false);
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
