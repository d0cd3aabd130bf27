using System;
using System.Drawing;

namespace GalreVel
{
    /// <summary>
    /// markierter Punkt (Diagrammeinheit)
    /// </summary>
    [Serializable]
    public class EditPoint
    {
        /// <summary>
        /// The Location setter raises ChangeEvent only when X or Y actually changes.
        /// </summary>
        private PointF location;
        /// <summary>
        /// Position des markierten Punkts (User oder gecalled)
        /// </summary>
        public PointF Location { get { return location; } set { if (location.X != value.X || location.Y != value.Y) { location = value; FireEvent(); } } }
        /// <summary>
        /// Benutzerdefiniertes Objekt (Nummer oder Name)
        /// </summary>
        public object tag;
        /// <summary>
        /// Fläche, worin auf den Punkt geklickt werden kann (Runtime)
        /// </summary>
        public RectangleF area;
        /// <summary>
        /// Ist der Punkt aktiv (Runtime). Nur ein Punkt kann aktiv sein (z.B. Klick)
        /// </summary>
        public bool active;
        /// <summary>
        /// Farbe des Punkts
        /// </summary>
        public Brush brush = Brushes.Aqua;

        /// <summary>
        /// Änderungsereignis
        /// </summary>
        public event EventHandler ChangeEvent;
        private void FireEvent()
        {
            if (ChangeEvent != null) ChangeEvent(this, new EventArgs());
        }
    }
}
