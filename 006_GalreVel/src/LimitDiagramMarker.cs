using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GalreVel
{
    /// <summary>
    /// markiert spezielle Punkte im Diagramm, zB. aktuelle Messdaten
    /// </summary>
    [Serializable]
    public class LimitDiagramMarker
    {
        private bool show;
        /// <summary>
        /// Held by reference: the marker neither copies nor disposes the image, so the caller keeps
        /// ownership.
        /// </summary>
        private Image image;
        /// <summary>
        /// Not converted by LimitData.ChangeUnit, which only touches the limits, set point, hints
        /// and regions.
        /// </summary>
        private PointF position;
        /// <summary>
        /// Anzeigen?
        /// </summary>
        public bool Show { get { return show; } set { show = value; } }
        /// <summary>
        /// Symbol
        /// </summary>
        public Image Image { get { return image; } set { image = value; } }
        /// <summary>
        /// Position
        /// </summary>
        public PointF Position { get { return position; } set { position = value; } }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="show"></param>
        /// <param name="img"></param>
        /// <param name="pos"></param>
        public LimitDiagramMarker(bool show, Image img, PointF pos)
        {
            this.show = show;
            image = img;
            position = pos;
        }
    }
}
