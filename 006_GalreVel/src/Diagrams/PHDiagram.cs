using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GalreVel
{
    /// <summary>
    /// Pressure/enthalpy diagram of a CO2 booster system. Each data set holds one row per change
    /// of state as the booster design's drawable data gives it: Nr1, Nr2, P1, H1, T1, P2, H2, T2
    /// and the text of the point; a row is drawn as a line from (H1, P1) to (H2, P2) with the
    /// point numbers at its ends.
    /// </summary>
    public class PHDiagram
    {
        private static readonly Color[] seriesColors = { Color.Blue, Color.Red, Color.DarkGreen, Color.DarkOrange };

        private readonly bool ipUnits;
        private readonly bool ejectorEnabled;

        /// <param name="ipUnits">the values are in IP units (psi, Btu/lb), else in SI units (bar, kJ/kg)</param>
        /// <param name="ejectorEnabled">the ejector data set is drawn</param>
        public PHDiagram(bool ipUnits, bool ejectorEnabled)
        {
            this.ipUnits = ipUnits;
            this.ejectorEnabled = ejectorEnabled;
        }

        public float ScaleFontSize { get; set; } = 8;
        public float LegendFontSize { get; set; } = 8;
        public float OpPointFontSize { get; set; } = 8;
        public string LegendX { get; set; } = "";
        public string LegendY { get; set; } = "";

        /// <summary>
        /// Draws the three stage data sets and, when the ejector is enabled, the ejector data set
        /// on a new white bitmap; a data set that is null is left out.
        /// </summary>
        public Bitmap Draw(int width, int height, object[,] data1, object[,] data2, object[,] data3, object[,] ejectorData)
        {
            var sets = new List<object[,]> { data1, data2, data3, ejectorEnabled ? ejectorData : null };

            var hs = new List<double>();
            var ps = new List<double>();
            foreach (var set in sets)
            {
                if (set == null)
                    continue;
                for (int i = 0; i < set.GetLength(0); i++)
                {
                    hs.Add(Value(set, i, 3));
                    hs.Add(Value(set, i, 6));
                    ps.Add(Value(set, i, 2));
                    ps.Add(Value(set, i, 5));
                }
            }
            DiagramAxis.Range(hs, out double hMin, out double hMax);
            DiagramAxis.Range(ps, out double pMin, out double pMax);
            var axisX = new DiagramAxis(hMin, hMax, 8);
            var axisY = new DiagramAxis(Math.Min(pMin, 0), pMax, 6);

            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font scaleFont = new Font(FontFamily.GenericSansSerif, ScaleFontSize, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Font legendFont = new Font(FontFamily.GenericSansSerif, LegendFontSize, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Font pointFont = new Font(FontFamily.GenericSansSerif, OpPointFontSize, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;

                string legendX = LegendX + (ipUnits ? " [Btu/lb]" : " [kJ/kg]");
                string legendY = LegendY + (ipUnits ? " [psi]" : " [bar]");
                RectangleF rect = DiagramAxis.Layout(g, width, height, axisY, scaleFont, legendFont, g.MeasureString(axisX.Max.ToString("0.###"), scaleFont).Width / 2 + 4);
                DiagramAxis.DrawFrame(g, rect, axisX, axisY, scaleFont, legendFont, legendX, legendY);

                var state = g.Save();
                g.SetClip(rect);
                for (int s = 0; s < sets.Count; s++)
                {
                    if (sets[s] != null)
                        DrawSet(g, rect, axisX, axisY, sets[s], seriesColors[s], s == 3, pointFont);
                }
                g.Restore(state);
            }
            return bmp;
        }

        private void DrawSet(Graphics g, RectangleF rect, DiagramAxis axisX, DiagramAxis axisY, object[,] set, Color color, bool dashed, Font pointFont)
        {
            using (Pen pen = new Pen(color, Math.Max(1, OpPointFontSize / 8)))
            using (Brush brush = new SolidBrush(color))
            {
                if (dashed)
                    pen.DashStyle = DashStyle.Dash;
                for (int i = 0; i < set.GetLength(0); i++)
                {
                    PointF p1 = new PointF(axisX.ToX(Value(set, i, 3), rect), axisY.ToY(Value(set, i, 2), rect));
                    PointF p2 = new PointF(axisX.ToX(Value(set, i, 6), rect), axisY.ToY(Value(set, i, 5), rect));
                    g.DrawLine(pen, p1, p2);
                    DrawPoint(g, p1, Convert.ToString(set[i, 0]), brush, pointFont);
                    DrawPoint(g, p2, Convert.ToString(set[i, 1]), brush, pointFont);

                    string text = set.GetLength(1) > 8 ? Convert.ToString(set[i, 8]) : null;
                    if (!string.IsNullOrEmpty(text))
                        g.DrawString(text, pointFont, brush, (p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
                }
            }
        }

        private static void DrawPoint(Graphics g, PointF p, string number, Brush brush, Font font)
        {
            float r = Math.Max(2, font.Size / 4);
            g.FillEllipse(brush, p.X - r, p.Y - r, 2 * r, 2 * r);
            if (!string.IsNullOrEmpty(number))
                g.DrawString(number, font, brush, p.X + r, p.Y - font.Size - r);
        }

        private static double Value(object[,] set, int row, int column)
        {
            object value = set[row, column];
            return value == null ? double.NaN : Convert.ToDouble(value);
        }
    }
}
