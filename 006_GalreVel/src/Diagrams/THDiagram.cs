/*
 * Draws a temperature/enthalpy chart of up to three heat exchangers on a new bitmap. All points of
 * the six curves are first gathered to fix one shared pair of axes, so every curve is drawn on the
 * same scale. DiagramAxis then lays out the axis rectangle and draws grid, scale and legends
 * before the curves are drawn. Each exchanger uses one pen: its refrigerant curve is drawn solid
 * and labelled with its number, then its fluid curve is drawn dashed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GalreVel
{
    /// <summary>
    /// Temperature/enthalpy diagram of the heat recovery of a CO2 system: for up to three heat
    /// exchangers the refrigerant curve (solid) and the curve of the heated fluid (dashed), each
    /// exchanger in its own colour and marked with its number.
    /// </summary>
    public class THDiagram
    {
        private static readonly Color[] exchangerColors = { Color.Red, Color.Blue, Color.DarkGreen };

        private readonly bool ipUnits;

        /// <param name="ipUnits">the values are in IP units (°F, Btu/lb), else in SI units (°C, kJ/kg)</param>
        public THDiagram(bool ipUnits)
        {
            this.ipUnits = ipUnits;
        }

        public float ScaleFontSize { get; set; } = 8;
        public float LegendFontSize { get; set; } = 8;
        public float CurveLegendFontSize { get; set; } = 8;
        public string LegendX { get; set; } = "";
        public string LegendY { get; set; } = "";

        /// <summary>
        /// Draws the refrigerant curves of heat exchangers 1 to 3 (refr1..refr3) and their fluid
        /// curves (fluid1..fluid3) on a new white bitmap; an empty or null curve is left out.
        /// </summary>
        public Bitmap Draw(int width, int height, PointF[] refr1, PointF[] refr2, PointF[] refr3, PointF[] fluid1, PointF[] fluid2, PointF[] fluid3)
        {
            PointF[][] refr = { refr1, refr2, refr3 };
            PointF[][] fluid = { fluid1, fluid2, fluid3 };

            var xs = new System.Collections.Generic.List<double>();
            var ys = new System.Collections.Generic.List<double>();
            foreach (PointF[] curve in refr)
                Collect(curve, xs, ys);
            foreach (PointF[] curve in fluid)
                Collect(curve, xs, ys);
            DiagramAxis.Range(xs, out double xMin, out double xMax);
            DiagramAxis.Range(ys, out double yMin, out double yMax);
            // Axes are widened to round steps: e.g. x from 200 to 480 with 8 divisions gives a raw
            // step of 35, rounded up to 50, so the axis runs 200..500.
            var axisX = new DiagramAxis(xMin, xMax, 8);
            var axisY = new DiagramAxis(yMin, yMax, 6);

            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font scaleFont = new Font(FontFamily.GenericSansSerif, ScaleFontSize, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Font legendFont = new Font(FontFamily.GenericSansSerif, LegendFontSize, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Font curveFont = new Font(FontFamily.GenericSansSerif, CurveLegendFontSize, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;

                string legendX = LegendX + (ipUnits ? " [Btu/lb]" : " [kJ/kg]");
                string legendY = LegendY + (ipUnits ? " [°F]" : " [°C]");
                // The right margin is half the width of the last x scale label plus 4 px, so that
                // label, centered on the right edge, still fits in the bitmap.
                RectangleF rect = DiagramAxis.Layout(g, width, height, axisY, scaleFont, legendFont, g.MeasureString(axisX.Max.ToString("0.###"), scaleFont).Width / 2 + 4);
                DiagramAxis.DrawFrame(g, rect, axisX, axisY, scaleFont, legendFont, legendX, legendY);

                var state = g.Save();
                // The curves are clipped to the axis rectangle; Restore lifts the clip again.
                g.SetClip(rect);
                // The refr, fluid and colour arrays each hold three entries, so the index picks
                // matching curves and colour.
                for (int i = 0; i < 3; i++)
                {
                    // The line width grows with the curve font: size 8 gives 1 px, size 16 gives 2
                    // px, and it never drops below 1.
                    using (Pen pen = new Pen(exchangerColors[i], Math.Max(1, CurveLegendFontSize / 8)))
                    using (Brush brush = new SolidBrush(exchangerColors[i]))
                    {
                        DrawCurve(g, rect, axisX, axisY, refr[i], pen, brush, curveFont, (i + 1).ToString());
                        // The dash style is set only after the refrigerant curve is drawn. The pen
                        // is created anew for each exchanger, so the next refrigerant curve starts
                        // solid again.
                        pen.DashStyle = DashStyle.Dash;
                        DrawCurve(g, rect, axisX, axisY, fluid[i], pen, brush, curveFont, null);
                    }
                }
                g.Restore(state);
            }
            return bmp;
        }

        /// <summary>
        /// Null curves add nothing. NaN or infinite values are added here but skipped later by
        /// DiagramAxis.Range, which falls back to 0..1 when no finite value is left.
        /// </summary>
        private static void Collect(PointF[] curve, System.Collections.Generic.List<double> xs, System.Collections.Generic.List<double> ys)
        {
            if (curve == null)
                return;
            foreach (PointF p in curve)
            {
                xs.Add(p.X);
                ys.Add(p.Y);
            }
        }

        private static void DrawCurve(Graphics g, RectangleF rect, DiagramAxis axisX, DiagramAxis axisY, PointF[] curve, Pen pen, Brush brush, Font font, string label)
        {
            if (curve == null || curve.Length == 0)
                return;
            var points = new PointF[curve.Length];
            for (int i = 0; i < curve.Length; i++)
                points[i] = new PointF(axisX.ToX(curve[i].X, rect), axisY.ToY(curve[i].Y, rect));
            // A single point has no line; only its label, if any, is drawn.
            if (points.Length > 1)
                g.DrawLines(pen, points);
            if (label != null)
            {
                PointF end = points[points.Length - 1];
                // The label ends 2 px left of the last point and sits above it; the font is in
                // pixels, so Size is a pixel offset.
                g.DrawString(label, font, brush, end.X - g.MeasureString(label, font).Width - 2, end.Y - font.Size - 2);
            }
        }
    }
}
