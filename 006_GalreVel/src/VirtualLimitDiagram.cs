using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GalreVel
{
    /// <summary>
    /// Grenzdiagramm ohne Steuerelement: zeichnet ein Datenblatt (LimitData) mit den Einstellungen
    /// (LimitDiagramSettings) auf ein Graphics-Objekt oder eine neue Bitmap
    /// </summary>
    public class VirtualLimitDiagram
    {
        /// <summary>
        /// Line colours of the limit restrictions, by their position in LimitRestriction;
        /// DrawRestrictionLegend uses the same colours.
        /// </summary>
        private static readonly Color[] restrictionColors = { Color.Blue, Color.DarkOrange, Color.Magenta, Color.DarkGreen, Color.Red, Color.DarkCyan };
        private LimitDiagramSettings settings;
        /// <summary>
        /// Diagrammfläche (Achsenrechteck) in Pixeln, vom letzten Zeichnen
        /// </summary>
        private RectangleF rectDiag;
        /// <summary>
        /// das zuletzt gezeichnete Datenblatt
        /// </summary>
        private LimitData data;
        private readonly Dictionary<string, double[,]> limitRestriction = new Dictionary<string, double[,]>();

        public VirtualLimitDiagram(LimitDiagramSettings settings)
        {
            this.settings = settings;
        }
        /// <summary>
        /// aktuelle Stil-Einstellungen
        /// </summary>
        public LimitDiagramSettings Settings { get { return settings; } set { settings = value; } }
        /// <summary>
        /// Achsenrechteck des letzten Zeichnens in Pixeln; Grundlage der Umrechnung Pixel - Diagrammeinheit
        /// </summary>
        public RectangleF RectDiag { get { return rectDiag; } }
        /// <summary>
        /// dynamische Einsatzgrenzen je Schlüssel (z.B. "50Hz"): Zeile i ist der Punkt [i, 0] (x),
        /// [i, 1] (y); Werte bis -900 sind leere Zeilen. Gezeichnet als Linienzug.
        /// </summary>
        public Dictionary<string, double[,]> LimitRestriction { get { return limitRestriction; } }

        /// <summary>
        /// zeichnet das Diagramm auf eine neue weiße Bitmap der Größe width x height
        /// </summary>
        public Bitmap Draw(LimitData data, int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                Draw(g, data, width, height);
            }
            return bmp;
        }
        /// <summary>
        /// zeichnet das Diagramm in die Fläche (0, 0, width, height): Hintergrund mit Schatten,
        /// Bereiche, Hilfslinien, Einsatzgrenzen, Rahmen, Skalen, Achsenbeschriftung, Hinweise,
        /// Marker und Sollpunkt
        /// </summary>
        public void Draw(Graphics g, LimitData data, int width, int height)
        {
            this.data = data;
            float zoom = settings.ZoomFactor;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Fonts are made anew from family, size and style: on Linux a font read back from a
            // .style file or from a copied settings object has no native handle. The axis font
            // comes from the font style of the data; a style font is scaled by the zoom here, the
            // settings' fallback font is already scaled.
            bool styleFont = settings.Style.FindFontTheme(data.FontStyle) != null;
            Font fontAxis = RenewFont(data.GetFont(settings), styleFont ? zoom : 1.0f);
            Font fontScale = RenewFont(settings.FontScale, 1.0f);
            List<float> xs = ScaleValues(data.XMin, data.XMax, data.XStep > 0 ? data.XStep : AutoStep(data.Width));
            List<float> ys = ScaleValues(data.YMin, data.YMax, data.YStep > 0 ? data.YStep : AutoStep(data.Height));

            // Layout from the outside in: padding, axis legend, legend space, scale text, scale
            // space, scale line. The y legend is drawn turned, so its height is its width.
            SizeF legendX = g.MeasureString(data.LegendX, fontAxis);
            SizeF legendY = g.MeasureString(data.LegendY, fontAxis);
            float scaleWidth = 0;
            foreach (float y in ys)
                scaleWidth = Math.Max(scaleWidth, g.MeasureString(y.ToString(), fontScale).Width);
            float scaleHeight = g.MeasureString("0", fontScale).Height;
            float lastXHalf = xs.Count > 0 ? g.MeasureString(xs[xs.Count - 1].ToString(), fontScale).Width / 2 : 0;
            Padding pad = settings.Padding;
            Point spaceLegend = settings.SpaceLegend;
            Point spaceScale = settings.SpaceScale;
            Point scaleLine = settings.ScaleLine;
            float left = pad.Left + legendY.Height + spaceLegend.X + scaleWidth + spaceScale.X + scaleLine.X;
            float top = pad.Top + scaleHeight / 2;
            float right = width - pad.Right - Math.Max(settings.ShadowOffset, lastXHalf);
            float bottom = height - pad.Bottom - legendX.Height - spaceLegend.Y - scaleHeight - spaceScale.Y - scaleLine.Y;
            rectDiag = new RectangleF(left, top, Math.Max(right - left, 1), Math.Max(bottom - top, 1));

            Color shadow = data.GetShadowColor(settings);
            if (shadow.A > 0 && settings.ShadowOffset > 0)
            {
                RectangleF rs = rectDiag;
                rs.Offset(settings.ShadowOffset, settings.ShadowOffset);
                using (Brush brush = new SolidBrush(shadow))
                    g.FillRectangle(brush, rs);
            }
            using (Brush brush = new SolidBrush(data.GetDiagramFillColor(settings)))
                g.FillRectangle(brush, rectDiag);

            GraphicsState state = g.Save();
            g.SetClip(rectDiag);
            foreach (RegionData rd in data.regions)
                DrawRegion(g, rd, zoom);
            using (Pen gridPen = new Pen(settings.ColorGrid, zoom))
            {
                gridPen.DashStyle = DashStyle.Dot;
                foreach (float x in xs)
                    g.DrawLine(gridPen, DiagramToWindowX(x), rectDiag.Top, DiagramToWindowX(x), rectDiag.Bottom);
                foreach (float y in ys)
                    g.DrawLine(gridPen, rectDiag.Left, DiagramToWindowY(y), rectDiag.Right, DiagramToWindowY(y));
            }
            // The index counts every restriction, drawn or not, so colours match the legend.
            int index = 0;
            foreach (KeyValuePair<string, double[,]> restriction in limitRestriction)
                DrawRestriction(g, restriction.Value, index++, zoom);
            g.Restore(state);

            using (Pen framePen = new Pen(settings.ColorGrid, zoom))
            using (Brush textBrush = new SolidBrush(settings.ColorGrid))
            {
                g.DrawRectangle(framePen, rectDiag.X, rectDiag.Y, rectDiag.Width, rectDiag.Height);
                StringFormat center = new StringFormat();
                center.Alignment = StringAlignment.Center;
                StringFormat rightMiddle = new StringFormat();
                rightMiddle.Alignment = StringAlignment.Far;
                rightMiddle.LineAlignment = StringAlignment.Center;
                foreach (float x in xs)
                {
                    float px = DiagramToWindowX(x);
                    g.DrawLine(framePen, px, rectDiag.Bottom, px, rectDiag.Bottom + scaleLine.Y);
                    g.DrawString(x.ToString(), fontScale, textBrush, px, rectDiag.Bottom + scaleLine.Y + spaceScale.Y, center);
                }
                foreach (float y in ys)
                {
                    float py = DiagramToWindowY(y);
                    g.DrawLine(framePen, rectDiag.Left - scaleLine.X, py, rectDiag.Left, py);
                    g.DrawString(y.ToString(), fontScale, textBrush, rectDiag.Left - scaleLine.X - spaceScale.X, py, rightMiddle);
                }
                g.DrawString(data.LegendX, fontAxis, textBrush, rectDiag.Left + rectDiag.Width / 2, rectDiag.Bottom + scaleLine.Y + spaceScale.Y + scaleHeight + spaceLegend.Y, center);
                GraphicsState turned = g.Save();
                g.TranslateTransform(pad.Left, rectDiag.Top + rectDiag.Height / 2);
                g.RotateTransform(-90);
                g.DrawString(data.LegendY, fontAxis, textBrush, 0, 0, center);
                g.Restore(turned);

                Font fontHints = RenewFont(settings.FontHints, 1.0f);
                foreach (HintData hd in data.hints)
                    g.DrawString(hd.text, fontHints, textBrush, DiagramToWindowPos(hd.position));
            }

            // Markers are centred on their position and scaled with the zoom.
            foreach (LimitDiagramMarker marker in settings.Marker)
            {
                if (marker.Show && marker.Image != null)
                {
                    PointF p = DiagramToWindowPos(marker.Position);
                    float w = marker.Image.Width * zoom;
                    float h = marker.Image.Height * zoom;
                    g.DrawImage(marker.Image, p.X - w / 2, p.Y - h / 2, w, h);
                }
            }
            if (settings.ShowSetPoint)
            {
                PointF p = DiagramToWindowPos(data.SetPoint);
                float size = settings.SizeSetPoint;
                using (Brush brush = new SolidBrush(settings.ColorSetPoint))
                    g.FillEllipse(brush, p.X - size / 2, p.Y - size / 2, size, size);
            }
        }
        /// <summary>
        /// Legendenbild einer Einsatzgrenze: waagrechte Linie in deren Farbe auf Weiß
        /// </summary>
        /// <param name="index">Position der Grenze in LimitRestriction</param>
        public Bitmap DrawRestrictionLegend(int index, int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = CreateRestrictionPen(index, 1.0f))
            {
                g.Clear(Color.White);
                g.DrawLine(pen, 1, height / 2, width - 2, height / 2);
            }
            return bmp;
        }
        /// <summary>
        /// Diagrammeinheit in Fensterkoordinatesystem umrechnen
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        private PointF DiagramToWindowPos(PointF pt)
        {
            pt.X = DiagramToWindowX(pt.X);
            pt.Y = DiagramToWindowY(pt.Y);
            return pt;
        }
        /// <summary>
        /// Diagrammeinheit in Fensterkoordinatesystem umrechnen
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private float DiagramToWindowX(float x)
        {
            // Linear map from the axis range onto RectDiag. Example: XMin -50, XMax 20, Left 40
            // and Width 700 map x = -15 to 40 + 35/70·700 = 390.
            return RectDiag.Left + ((x - data.XMin) / (data.XMax - data.XMin) * RectDiag.Width);
        }
        /// <summary>
        /// Diagrammeinheit in Fensterkoordinatesystem umrechnen
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        private float DiagramToWindowY(float y)
        {
            // Screen y grows downward, so YMin maps to Bottom and YMax to Top.
            return RectDiag.Bottom - ((y - data.YMin) / (data.YMax - data.YMin) * RectDiag.Height);
        }
        /// <summary>
        /// Bereich zeichnen und seine Fensterfläche (region) für Klicks merken
        /// </summary>
        private void DrawRegion(Graphics g, RegionData rd, float zoom)
        {
            rd.region = null;
            if (rd.points.Count < 2)
                return;
            PointF[] pts = rd.points.ConvertAll(DiagramToWindowPos).ToArray();
            LineTheme line = settings.Style.GetLineTheme(rd.lineStyle);
            using (Pen pen = line != null ? line.CreatePen(zoom) : new Pen(settings.ColorGrid, zoom))
            {
                if (rd.IsClosed)
                {
                    GraphicsPath windowPath = new GraphicsPath();
                    windowPath.AddPolygon(pts);
                    rd.region = new Region(windowPath);
                    FillColorTheme fill = settings.Style.GetFillTheme(rd.fillStyle);
                    if (fill != null)
                        using (Brush brush = new SolidBrush(fill.Color))
                            g.FillPath(brush, windowPath);
                    g.DrawPath(pen, windowPath);
                }
                else
                {
                    g.DrawLines(pen, pts);
                }
            }
        }
        /// <summary>
        /// Einsatzgrenze als Linienzug durch die gültigen Zeilen (beide Werte über -900)
        /// </summary>
        private void DrawRestriction(Graphics g, double[,] matrix, int index, float zoom)
        {
            List<PointF> pts = new List<PointF>();
            for (int i = matrix.GetLowerBound(0); i <= matrix.GetUpperBound(0); i++)
            {
                if (matrix[i, 0] > -900 && matrix[i, 1] > -900)
                    pts.Add(DiagramToWindowPos(new PointF((float)matrix[i, 0], (float)matrix[i, 1])));
            }
            if (pts.Count > 1)
                using (Pen pen = CreateRestrictionPen(index, zoom))
                    g.DrawLines(pen, pts.ToArray());
        }
        private static Pen CreateRestrictionPen(int index, float zoom)
        {
            Pen pen = new Pen(restrictionColors[index % restrictionColors.Length], 2 * zoom);
            pen.DashStyle = DashStyle.Dash;
            return pen;
        }
        private static Font RenewFont(Font font, float scale)
        {
            return new Font(font.FontFamily, font.Size * scale, font.Style, font.Unit);
        }
        /// <summary>
        /// Skalenschritt für etwa zehn Teile: 1, 2 oder 5 mal eine Zehnerpotenz; 0 ohne Bereich
        /// </summary>
        private static float AutoStep(float range)
        {
            if (!(range > 0) || float.IsInfinity(range))
                return 0;
            double raw = range / 10.0;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double norm = raw / magnitude;
            return (float)((norm <= 1 ? 1 : norm <= 2 ? 2 : norm <= 5 ? 5 : 10) * magnitude);
        }
        /// <summary>
        /// Vielfache von step zwischen min und max
        /// </summary>
        private static List<float> ScaleValues(float min, float max, float step)
        {
            List<float> values = new List<float>();
            if (step > 0 && max > min)
            {
                for (double v = Math.Ceiling(min / step) * step; v <= max + step * 1e-6; v += step)
                    values.Add((float)Math.Round(v, 6));
            }
            return values;
        }
    }
}
