using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GalreVel
{
    /// <summary>
    /// ein Bereich des Diagramms: Polygon (geschlossen) oder Linienzug, in Diagrammeinheiten
    /// </summary>
    [Serializable]
    public class RegionData
    {
        /// <summary>
        /// Eckpunkte in Diagrammeinheiten
        /// </summary>
        public List<PointF> points = new List<PointF>();
        /// <summary>
        /// vom Benutzer geschlossen (Fläche) oder offen (Linie)
        /// </summary>
        public bool closed;
        /// <summary>
        /// Id des Füllstils (DiagramTheme)
        /// </summary>
        public int fillStyle;
        /// <summary>
        /// Id des Linienstils (DiagramTheme)
        /// </summary>
        public int lineStyle;
        /// <summary>
        /// Tooltip des Bereichs
        /// </summary>
        public string hint = "";
        /// <summary>
        /// Umriss in Diagrammeinheiten (Runtime, aus MakePath)
        /// </summary>
        [NonSerialized]
        public GraphicsPath path;
        /// <summary>
        /// Fläche in Fensterkoordinaten des letzten Zeichnens (Runtime), null bei offenen Bereichen
        /// </summary>
        [NonSerialized]
        public Region region;

        /// <summary>
        /// Fläche: geschlossen und mindestens drei Punkte
        /// </summary>
        public bool IsClosed { get { return closed && points.Count > 2; } }
        /// <summary>
        /// baut path aus den aktuellen Punkten
        /// </summary>
        public void MakePath()
        {
            path = new GraphicsPath();
            if (IsClosed)
                path.AddPolygon(points.ToArray());
            else if (points.Count > 1)
                path.AddLines(points.ToArray());
        }
        /// <summary>
        /// rechnet alle Punkte in eine andere Einheit um
        /// </summary>
        public void ChangeUnit(LimitDataUnit unitFrom, LimitDataUnit unitTo, int decimals)
        {
            for (int i = 0; i < points.Count; i++)
                points[i] = new PointF(LimitData.ChangeUnit(points[i].X, unitFrom, unitTo, decimals), LimitData.ChangeUnit(points[i].Y, unitFrom, unitTo, decimals));
        }
    }
    /// <summary>
    /// ein Hinweistext an einer Stelle des Diagramms (Diagrammeinheiten)
    /// </summary>
    [Serializable]
    public class HintData
    {
        public PointF position;
        public string text = "";
        /// <summary>
        /// rechnet die Position in eine andere Einheit um
        /// </summary>
        public void ChangeUnit(LimitDataUnit unitFrom, LimitDataUnit unitTo, int decimals)
        {
            position = new PointF(LimitData.ChangeUnit(position.X, unitFrom, unitTo, decimals), LimitData.ChangeUnit(position.Y, unitFrom, unitTo, decimals));
        }
    }
}
