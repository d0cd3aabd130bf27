using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GalreVel
{
    /// <summary>
    /// gemeinsame Teile eines Stils: Id (Verweis aus den Diagrammdaten) und Name
    /// </summary>
    [Serializable]
    public abstract class Theme
    {
        private int id = -1;
        private string description = "";
        /// <summary>
        /// Id, unter der Diagrammdaten den Stil nennen
        /// </summary>
        public int Id { get { return id; } set { id = value; } }
        /// <summary>
        /// Name des Stils; Namen mit "$" sind Vorgabestile
        /// </summary>
        public string Description { get { return description; } set { description = value; } }
    }
    /// <summary>
    /// Füllstil eines Bereichs oder des Diagrammhintergrunds
    /// </summary>
    [Serializable]
    public class FillColorTheme : Theme
    {
        private Color color = Color.White;
        private Color backColor = Color.Transparent;
        /// <summary>
        /// Füllfarbe
        /// </summary>
        public Color Color { get { return color; } set { color = value; } }
        /// <summary>
        /// Hintergrundfarbe, beim Diagrammhintergrund die Schattenfarbe
        /// </summary>
        public Color BackColor { get { return backColor; } set { backColor = value; } }
    }
    /// <summary>
    /// Linienstil einer Bereichsgrenze
    /// </summary>
    [Serializable]
    public class LineTheme : Theme
    {
        private Color color = Color.Black;
        private float width = 1.0f;
        private DashStyle dashStyle = DashStyle.Solid;
        public Color Color { get { return color; } set { color = value; } }
        /// <summary>
        /// Linienbreite in Pixeln bei Zoomfaktor 1
        /// </summary>
        public float Width { get { return width; } set { width = value; } }
        public DashStyle DashStyle { get { return dashStyle; } set { dashStyle = value; } }
        /// <summary>
        /// Stift für den Zoomfaktor
        /// </summary>
        public Pen CreatePen(float zoomFactor)
        {
            Pen pen = new Pen(color, width * zoomFactor);
            pen.DashStyle = dashStyle;
            return pen;
        }
    }
    /// <summary>
    /// Schriftstil (z.B. Achsenbeschriftung)
    /// </summary>
    [Serializable]
    public class FontTheme : Theme
    {
        private Font font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular, GraphicsUnit.Point);
        public Font Font { get { return font; } set { font = value; } }
    }
    /// <summary>
    /// alle Stile eines Diagramms, gespeichert als .style-Datei (LimitEditor.style)
    /// </summary>
    [Serializable]
    public class DiagramTheme
    {
        private List<FillColorTheme> fillThemes = new List<FillColorTheme>();
        private List<LineTheme> lineThemes = new List<LineTheme>();
        private List<FontTheme> fontThemes = new List<FontTheme>();

        public List<FillColorTheme> FillThemes { get { return fillThemes; } }
        public List<LineTheme> LineThemes { get { return lineThemes; } }
        public List<FontTheme> FontThemes { get { return fontThemes; } }

        /// <summary>
        /// Füllstil über die Id, null wenn unbekannt
        /// </summary>
        public FillColorTheme FindFillTheme(int id) { return fillThemes.Find(t => t.Id == id); }
        /// <summary>
        /// Füllstil über den Namen, null wenn unbekannt
        /// </summary>
        public FillColorTheme FindFillTheme(string description) { return fillThemes.Find(t => t.Description == description); }
        public FontTheme FindFontTheme(int id) { return fontThemes.Find(t => t.Id == id); }
        public FontTheme FindFontTheme(string description) { return fontThemes.Find(t => t.Description == description); }
        public FillColorTheme GetFillTheme(int id) { return FindFillTheme(id); }
        public LineTheme GetLineTheme(int id) { return lineThemes.Find(t => t.Id == id); }

        /// <summary>
        /// Ids müssen je Stilart eindeutig sein: ein Stil mit negativer oder doppelter Id bekommt
        /// die nächste freie Id. Die erste Verwendung einer Id behält sie.
        /// </summary>
        public void CheckIdentifier()
        {
            CheckIdentifier(fillThemes);
            CheckIdentifier(lineThemes);
            CheckIdentifier(fontThemes);
        }
        private static void CheckIdentifier<T>(List<T> themes) where T : Theme
        {
            int next = 0;
            foreach (T t in themes)
                next = Math.Max(next, t.Id + 1);
            HashSet<int> used = new HashSet<int>();
            foreach (T t in themes)
            {
                if (t.Id < 0 || !used.Add(t.Id))
                    t.Id = next++;
                used.Add(t.Id);
            }
        }
        /// <summary>
        /// kleines Legendenbild: Fläche im Füllstil mit Rand im Linienstil auf der Hintergrundfarbe.
        /// Unbekannte Ids lassen Fläche bzw. Rand weg.
        /// </summary>
        public Bitmap DrawLegend(Color backColor, int fillStyle, int lineStyle, int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(backColor);
                Rectangle r = new Rectangle(1, 1, width - 3, height - 3);
                FillColorTheme fill = GetFillTheme(fillStyle);
                if (fill != null)
                    using (Brush brush = new SolidBrush(fill.Color))
                        g.FillRectangle(brush, r);
                LineTheme line = GetLineTheme(lineStyle);
                if (line != null)
                    using (Pen pen = line.CreatePen(1.0f))
                        g.DrawRectangle(pen, r);
            }
            return bmp;
        }
    }
}
