using System;
using System.Collections.Generic;
using System.Drawing;

namespace GalreVel
{
    /// <summary>
    /// Axis of the state diagrams (p-h, T-h): a round step, the scale values and the conversion
    /// from a diagram value to a pixel in the axis rectangle.
    /// </summary>
    internal class DiagramAxis
    {
        public double Min { get; private set; }
        public double Max { get; private set; }
        public double Step { get; private set; }

        /// <summary>
        /// Axis over min..max, widened to round steps (about count divisions); an empty range is
        /// widened by one on each side.
        /// </summary>
        public DiagramAxis(double min, double max, int count)
        {
            if (double.IsNaN(min) || double.IsNaN(max) || min > max)
            {
                min = 0;
                max = 1;
            }
            if (max - min < 1e-9)
            {
                min -= 1;
                max += 1;
            }
            Step = NiceStep((max - min) / Math.Max(count, 1));
            Min = Math.Floor(min / Step) * Step;
            Max = Math.Ceiling(max / Step) * Step;
        }

        /// <summary>
        /// 1, 2 or 5 times a power of ten, not smaller than raw.
        /// </summary>
        private static double NiceStep(double raw)
        {
            double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double fraction = raw / power;
            double nice = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10;
            return nice * power;
        }

        public List<double> Values()
        {
            var values = new List<double>();
            for (double v = Min; v <= Max + Step / 2; v += Step)
                values.Add(Math.Round(v / Step) * Step);
            return values;
        }

        public float ToX(double value, RectangleF rect)
        {
            return (float)(rect.Left + (value - Min) / (Max - Min) * rect.Width);
        }

        public float ToY(double value, RectangleF rect)
        {
            return (float)(rect.Bottom - (value - Min) / (Max - Min) * rect.Height);
        }

        /// <summary>
        /// Minimum and maximum of all finite values; (0, 1) when there are none.
        /// </summary>
        public static void Range(IEnumerable<double> values, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            foreach (double v in values)
            {
                if (double.IsNaN(v) || double.IsInfinity(v))
                    continue;
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
            if (min > max)
            {
                min = 0;
                max = 1;
            }
        }

        /// <summary>
        /// Draws grid, frame, scale values and both axis legends (the y legend turned).
        /// </summary>
        public static void DrawFrame(Graphics g, RectangleF rect, DiagramAxis x, DiagramAxis y, Font scaleFont, Font legendFont, string legendX, string legendY)
        {
            using (Pen gridPen = new Pen(Color.LightGray, 1))
            using (Pen framePen = new Pen(Color.Black, 1))
            using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center })
            using (StringFormat rightMiddle = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            {
                foreach (double v in x.Values())
                {
                    float px = x.ToX(v, rect);
                    g.DrawLine(gridPen, px, rect.Top, px, rect.Bottom);
                    g.DrawString(v.ToString("0.###"), scaleFont, Brushes.Black, px, rect.Bottom + 2, center);
                }
                foreach (double v in y.Values())
                {
                    float py = y.ToY(v, rect);
                    g.DrawLine(gridPen, rect.Left, py, rect.Right, py);
                    g.DrawString(v.ToString("0.###"), scaleFont, Brushes.Black, rect.Left - 3, py, rightMiddle);
                }
                g.DrawRectangle(framePen, rect.X, rect.Y, rect.Width, rect.Height);

                float scaleHeight = g.MeasureString("0", scaleFont).Height;
                g.DrawString(legendX ?? "", legendFont, Brushes.Black, rect.Left + rect.Width / 2, rect.Bottom + scaleHeight + 4, center);

                var state = g.Save();
                g.TranslateTransform(2, rect.Top + rect.Height / 2);
                g.RotateTransform(-90);
                g.DrawString(legendY ?? "", legendFont, Brushes.Black, 0, 0, center);
                g.Restore(state);
            }
        }

        /// <summary>
        /// Axis rectangle: room on the left for the turned legend and the scale, at the bottom for
        /// the scale and the legend.
        /// </summary>
        public static RectangleF Layout(Graphics g, int width, int height, DiagramAxis y, Font scaleFont, Font legendFont, float rightSpace)
        {
            float scaleWidth = 0;
            foreach (double v in y.Values())
                scaleWidth = Math.Max(scaleWidth, g.MeasureString(v.ToString("0.###"), scaleFont).Width);
            float scaleHeight = g.MeasureString("0", scaleFont).Height;
            float legendHeight = g.MeasureString("Ag", legendFont).Height;
            float left = 4 + legendHeight + scaleWidth + 6;
            float top = scaleHeight;
            float right = width - Math.Max(rightSpace, scaleHeight);
            float bottom = height - 6 - legendHeight - scaleHeight;
            return new RectangleF(left, top, Math.Max(right - left, 1), Math.Max(bottom - top, 1));
        }
    }
}
