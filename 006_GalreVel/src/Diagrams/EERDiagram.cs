using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace GalreVel
{
    /// <summary>
    /// One tick of the x axis of an EER diagram: its value and, where set, the text shown instead
    /// of the value (e.g. the capacity step "A").
    /// </summary>
    public class XValue
    {
        public XValue(double value, string text = null)
        {
            Value = value;
            Text = text;
        }

        public double Value { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// A curve of an EER diagram: the y values at the x ticks, drawn against its own scale
    /// (YScale: lowest, middle and highest tick), with an optional level line.
    /// </summary>
    public class Curve
    {
        public string Name { get; set; } = "";
        public string Unit { get; set; } = "";
        public Color Color { get; set; } = Color.Black;
        public float LineWidth { get; set; } = 1;
        public List<double> YScale { get; set; } = new List<double>();
        public List<double> Y { get; set; } = new List<double>();
        public bool DrawLevel { get; set; }
        public double Level { get; set; }
        public string NameLevel { get; set; } = "";
    }

    /// <summary>
    /// Part load diagram: the x ticks (load in %, or capacity steps) from left to right, the left
    /// curve (capacity) on the left scale and the right curve (EER / COP) on the right scale; the
    /// level of the right curve (seasonal value) as a dashed line.
    /// </summary>
    public class EERDiagram
    {
        public List<XValue> XAxis { get; set; } = new List<XValue>();
        public string XUnit { get; set; } = "";
        public Curve LeftCurve { get; set; }
        public Curve RightCurve { get; set; }
        public Font DiagramFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular, GraphicsUnit.Point);
        public float GridPenWidth { get; set; } = 1;

        /// <summary>
        /// Draws the diagram on a new white bitmap of width x height.
        /// </summary>
        public Bitmap CreateDiagram(int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(DiagramFont.FontFamily, DiagramFont.Size, DiagramFont.Style, DiagramFont.Unit))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;

                float textHeight = g.MeasureString("0", font).Height;
                float leftWidth = ScaleWidth(g, LeftCurve, font);
                float rightWidth = ScaleWidth(g, RightCurve, font);
                RectangleF rect = new RectangleF(leftWidth + 6, 2 * textHeight, Math.Max(width - leftWidth - rightWidth - 12, 1), Math.Max(height - 5 * textHeight, 1));

                using (Pen gridPen = new Pen(Color.Gray, GridPenWidth))
                using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center })
                {
                    g.DrawRectangle(gridPen, rect.X, rect.Y, rect.Width, rect.Height);

                    // x ticks, evenly spaced in list order
                    for (int i = 0; i < XAxis.Count; i++)
                    {
                        float x = TickX(i, rect);
                        g.DrawLine(gridPen, x, rect.Top, x, rect.Bottom);
                        string text = XAxis[i].Text ?? XAxis[i].Value.ToString("0");
                        g.DrawString(text, font, Brushes.Black, x, rect.Bottom + 2, center);
                    }
                    g.DrawString(XUnit ?? "", font, Brushes.Black, rect.Left + rect.Width / 2, rect.Bottom + textHeight + 4, center);

                    // horizontal grid lines at the ticks of the left scale
                    if (LeftCurve != null)
                    {
                        foreach (double v in LeftCurve.YScale)
                        {
                            float y = ToY(LeftCurve, v, rect);
                            g.DrawLine(gridPen, rect.Left, y, rect.Right, y);
                        }
                    }
                }

                DrawScale(g, LeftCurve, rect, font, true);
                DrawScale(g, RightCurve, rect, font, false);
                DrawCurve(g, LeftCurve, rect, font);
                DrawCurve(g, RightCurve, rect, font);
            }
            return bmp;
        }

        private float TickX(int index, RectangleF rect)
        {
            // the ticks sit in the middle of equal columns
            float column = rect.Width / Math.Max(XAxis.Count, 1);
            return rect.Left + column * (index + 0.5f);
        }

        private static float ToY(Curve curve, double value, RectangleF rect)
        {
            double min = curve.YScale.Count > 0 ? curve.YScale.Min() : 0;
            double max = curve.YScale.Count > 0 ? curve.YScale.Max() : 1;
            if (max - min < 1e-12)
                max = min + 1;
            return (float)(rect.Bottom - (value - min) / (max - min) * rect.Height);
        }

        private static float ScaleWidth(Graphics g, Curve curve, Font font)
        {
            float width = 0;
            if (curve != null)
            {
                foreach (double v in curve.YScale)
                    width = Math.Max(width, g.MeasureString(v.ToString("0.##"), font).Width);
            }
            return width;
        }

        private static void DrawScale(Graphics g, Curve curve, RectangleF rect, Font font, bool left)
        {
            if (curve == null)
                return;
            using (Brush brush = new SolidBrush(curve.Color))
            using (StringFormat format = new StringFormat { Alignment = left ? StringAlignment.Far : StringAlignment.Near, LineAlignment = StringAlignment.Center })
            {
                float x = left ? rect.Left - 3 : rect.Right + 3;
                foreach (double v in curve.YScale)
                    g.DrawString(v.ToString("0.##"), font, brush, x, ToY(curve, v, rect), format);

                // name and unit above the scale
                string title = (curve.Name + " " + curve.Unit).Trim();
                float textHeight = g.MeasureString(title, font).Height;
                using (StringFormat titleFormat = new StringFormat { Alignment = left ? StringAlignment.Near : StringAlignment.Far })
                    g.DrawString(title, font, brush, left ? rect.Left : rect.Right, rect.Top - textHeight * 1.5f, titleFormat);
            }
        }

        private void DrawCurve(Graphics g, Curve curve, RectangleF rect, Font font)
        {
            if (curve == null)
                return;
            using (Pen pen = new Pen(curve.Color, curve.LineWidth))
            using (Brush brush = new SolidBrush(curve.Color))
            {
                int count = Math.Min(curve.Y.Count, XAxis.Count);
                var points = new PointF[count];
                for (int i = 0; i < count; i++)
                    points[i] = new PointF(TickX(i, rect), ToY(curve, curve.Y[i], rect));
                if (count > 1)
                    g.DrawLines(pen, points);
                float r = 1.5f * curve.LineWidth + 1;
                foreach (PointF p in points)
                    g.FillEllipse(brush, p.X - r, p.Y - r, 2 * r, 2 * r);

                if (curve.DrawLevel)
                {
                    float y = ToY(curve, curve.Level, rect);
                    pen.DashStyle = DashStyle.Dash;
                    g.DrawLine(pen, rect.Left, y, rect.Right, y);
                    string text = curve.NameLevel + " " + curve.Level.ToString("0.00");
                    g.DrawString(text, font, brush, rect.Left + 2, y - g.MeasureString(text, font).Height);
                }
            }
        }
    }
}
