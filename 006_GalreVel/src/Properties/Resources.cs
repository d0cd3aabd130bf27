using System.Drawing;
using System.Drawing.Drawing2D;

namespace GalreVel.Properties
{
    /// <summary>
    /// Markersymbole der Betriebspunkte. The original marker art is not in the repository: each
    /// marker is drawn here as a plain coloured dot with a black rim on white (the caller makes white
    /// transparent). Every call gives a new bitmap, as resource images do.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Marker1 { get { return DrawMarker(Color.Blue); } }
        internal static Bitmap Marker2 { get { return DrawMarker(Color.Green); } }
        internal static Bitmap Marker3 { get { return DrawMarker(Color.Orange); } }
        internal static Bitmap Marker4 { get { return DrawMarker(Color.Magenta); } }
        internal static Bitmap Marker5 { get { return DrawMarker(Color.Cyan); } }
        internal static Bitmap Marker6 { get { return DrawMarker(Color.Brown); } }

        private static Bitmap DrawMarker(Color color)
        {
            Bitmap bmp = new Bitmap(13, 13);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (Brush brush = new SolidBrush(color))
                    g.FillEllipse(brush, 1, 1, 10, 10);
                g.DrawEllipse(Pens.Black, 1, 1, 10, 10);
            }
            return bmp;
        }
    }
}
