using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace GalreVel
{
    /// <summary>
    /// Diagrammsteuerelement
    /// </summary>
    public class LimitDiagram : Control
    {
        /// <summary>
        /// True from a left click on an edit point until the left button is released. While set,
        /// mouse moves drag the active point.
        /// </summary>
        private bool movingPoint;
        private LimitDiagramSettings settings;
        private VirtualLimitDiagram vld;
        private LimitData data = new LimitData();
        /// <summary>
        /// Shared by the mouse coordinate conversions and ChangeUnit; 0 by default.
        /// </summary>
        private int roundToDecimals;
        /// <summary>
        /// Tag holds the boxed Point the current hint was built for, or null.
        /// </summary>
        private ToolTip toolTip = new ToolTip();


        /// <summary>
        /// gibt das Virtuelle Diagramm zurück
        /// </summary>
        /// kann benutzt werden um außerhalb des Controlls Diagramm auf andere Bitmap zu zeichnen
        public VirtualLimitDiagram VirtualDiagram { get { return vld; } }
        /// <summary>
        /// aktuelle Stil-Einstellungen
        /// </summary>
        public LimitDiagramSettings Settings { get { return settings; } set { settings = value; vld.Settings = value; } }
        /// <summary>
        /// Vorgabestil erzeugen, falls Id's aus der Datei währenddessen verlorengegangen sind
        /// </summary>
        public void SetDefaultStyles()
        {
            data.SetDefaultStyles(settings);
        }
        /// <summary>
        /// aktuelle Anzahl von gerundeten Nachkommastellen
        /// da Fließkommazahlen nie exakt sind, muss man entsprechend runden, wenn die Messwerte displayt werden
        /// und auf das Diagramm mappt
        /// </summary>
        public int RoundToDigits { get { return roundToDecimals; } set { roundToDecimals = value; } }
        /// <summary>
        /// den Sollpunkt automatisch im Diagramm anzeigen?
        /// manchmal willman den Sollpunkt gar nicht anzeigen, weil er als Istwert dient
        /// </summary>
        public bool ShowSetPoint { get { return settings.ShowSetPoint; } set { if (value != settings.ShowSetPoint) { settings.ShowSetPoint = value; Invalidate(); } } }
        /// <summary>
        /// Diagrammmarkierungspunkte
        /// (leerlassen für nicht verwenden)
        /// </summary>
        public List<EditPoint> EditPoints { get { return settings.EditPoints; } }
        /// <summary>
        /// Sollen diese Punkte mit der Maus verschiebbar sein (Designer)
        /// </summary>
        public bool EditMode { get { return settings.EditMode; } set { settings.EditMode = value; } }
        /// <summary>
        /// Größe des Sollpunktes
        /// </summary>
        public float SizeSetPoint { get { return settings.SizeSetPoint; } set { settings.SizeSetPoint = value; } }
        /// <summary>
        /// Farbe des Sollpunkts
        /// </summary>
        public Color ColorSetPoint { get { return settings.ColorSetPoint; } set { settings.ColorSetPoint = value; } }
        /// <summary>
        /// zugehöriges Datenblatt
        /// </summary>
        public LimitData Data
        {
            get { return data; }
            set
            {
                data = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Font der Legende (X- und Y-Achse)
        /// </summary>
        public Font FontLegend { get { return settings.FontLegend; } set { settings.FontLegend = value; } }
        /// <summary>
        /// Font der Skalenbeschreibungen
        /// </summary>
        public Font FontScale { get { return settings.FontScale; } set { settings.FontScale = value; } }
        /// <summary>
        /// Font der Hinttexte
        /// </summary>
        public Font FontHints { get { return settings.FontHints; } set { settings.FontHints = value; } }
        /// <summary>
        /// Diagrammlegendenabstand (zum Rahmen)
        /// </summary>
        public Point SpaceLegend { get { return settings.SpaceLegend; } set { settings.SpaceLegend = value; } }
        /// <summary>
        /// Diagrammskalenabstand (zum Rahmen)
        /// </summary>
        public Point SpaceScale { get { return settings.SpaceScale; } set { settings.SpaceScale = value; } }
        /// <summary>
        /// Skalenlinienrahmenrand
        /// </summary>
        public Point ScaleLine { get { return settings.ScaleLine; } set { settings.ScaleLine = value; } }
        /// <summary>
        /// Farbe der Hilfslinien
        /// </summary>
        public Color ColorGrid { get { return settings.ColorGrid; } set { settings.ColorGrid = value; } }
        /// <summary>
        /// Deckkraft des Diagrammhintergrundbildes
        /// </summary>
        public byte Opacity { get { return settings.Opacity; } set { settings.Opacity = value; } }
        /// <summary>
        /// unterer-linker Punkt des Hintergrundbildes
        /// </summary>
        public Point BackgroundImageOffset { get { return settings.BackgroundImageOffset; } set { settings.BackgroundImageOffset = value; } }
        /// <summary>
        /// Bildvergrößerung (Breite, Höhe)
        /// </summary>
        public Size BackgroundImageStretch { get { return settings.BackgroundImageStretch; } set { settings.BackgroundImageStretch = value; } }
        /// <summary>
        /// Ist der Sollpunk durch den Benutzer nicht über die Maus veränderbar
        /// </summary>
        public bool SetpointLocked { get; set; }

        /// <summary>
        /// Bildname, braucht man für nichts, zB. könnte man argumentfrei das Bild auslesen und dann Speichern
        /// </summary>
        public String ImageFileName { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public LimitDiagram()
        {
            InitializeComponent();
            // Avoids flicker from the Invalidate/Update calls made while dragging.
            DoubleBuffered = true;
            this.BackColor = SystemColors.Window;       //Hintergrundfarbe
            Padding = new Padding(5);
            // Selectable lets Focus() in OnMouseDown succeed, so arrow keys reach OnKeyDown.
            SetStyle(ControlStyles.Selectable, true);
            // The diagram layout depends on the client size, so the whole control repaints on
            // resize.
            SetStyle(ControlStyles.ResizeRedraw, true);
            settings = new LimitDiagramSettings();
            // The control and the virtual diagram share one settings object; the Settings setter
            // keeps them in step.
            vld = new VirtualLimitDiagram(settings);
            // Padding is copied here, on every change and on every paint, because the virtual
            // diagram reads it from settings.
            settings.Padding = Padding;
            PaddingChanged += LimitDiagram_PaddingChanged;
            SetpointLocked = false;
        }
        /// <summary>
        /// es kann sein, daß der Nutzer den Randbalken verändert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LimitDiagram_PaddingChanged(object sender, EventArgs e)
        {
            settings.Padding = Padding;
        }
        /// <summary>
        /// Ändert die Einheiten
        /// </summary>
        /// <param name="unit"></param>
        public void ChangeUnit(LimitDataUnit unit)
        {
            data.ChangeUnit(unit, roundToDecimals);
        }

        /// <summary>
        /// wird ausgelöst, sobald der Sollwert bei einem Klick im Diagramm verändert wird
        /// </summary>
        public event EventHandler OnSetPointChanged;
        /// <summary>
        /// Event feuern
        /// </summary>
        private void FireSetPointChangedEvent()
        {
            // Raised only from OnMouseDown; changing Data.SetPoint in code does not raise it.
            if (OnSetPointChanged != null) OnSetPointChanged(this, new EventArgs());
        }
        /// <summary>
        /// Hintergrundgrafik
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (BackgroundImage != null)
            {
                // The offset grows with the stretch relative to the image size, using integer
                // math. Example: offset 10, stretch width 100 and image width 200 give 10 +
                // 1000/200 = 15.
                int ox = settings.BackgroundImageOffset.X;
                ox += ox * settings.BackgroundImageStretch.Width / BackgroundImage.Width;

                int oy = settings.BackgroundImageOffset.Y;
                oy += oy * settings.BackgroundImageStretch.Height / BackgroundImage.Height;

                // A white layer with alpha Opacity fades the image: 0 leaves it unchanged, 255
                // hides it.
                Brush fadeBrush = new SolidBrush(Color.FromArgb(Opacity, 255, 255, 255));
                pevent.Graphics.DrawImage(BackgroundImage, ox, oy, ClientSize.Width + settings.BackgroundImageStretch.Width, ClientSize.Height + settings.BackgroundImageStretch.Height);
                pevent.Graphics.FillRectangle(fadeBrush, pevent.ClipRectangle);
            }
            else                //Standardhintergrund
            {
                pevent.Graphics.FillRectangle(new SolidBrush(Color.White), pevent.ClipRectangle);
            }
        }
        /// <summary>
        /// Zeichnen
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);           //Rahmen und Hintergrund aus Basisklasse
            // Inflate(-2, -2) keeps the 2-pixel dotted focus frame inside the client area.
            if (Focused)
            {
                Rectangle innerRect = ClientRectangle;
                innerRect.Inflate(-2, -2);
                var pen = new Pen(SystemColors.ActiveBorder, 2);
                pen.DashStyle = DashStyle.Dot;
                pe.Graphics.DrawRectangle(pen, innerRect);
            }
            // Refreshed before every draw so the layout uses the current padding.
            vld.Settings.Padding = Padding;

            try
            {
                vld.Draw(pe.Graphics, data, ClientRectangle.Width, ClientRectangle.Height);
            }
            catch (Exception)       //unwahrscheinlich, aber wenn nicht gezeichnet wird ist auch schöner und bequemer
            {                       //Display bleibt weiß
            }
        }
        /// <summary>
        /// Fensterkoordinatesystem in Diagrammeinheit umrechnen
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private float WindowToDiagramX(float x)
        {
            // Inverse of DiagramToWindowX, then rounded: 390 gives -15 in the example above. A
            // zero RectDiag width yields infinity or NaN, not an exception.
            float n = (x - vld.RectDiag.Left) * (data.XMax - data.XMin) / vld.RectDiag.Width + data.XMin;
            return RoundDiagramPos(n);
        }
        /// <summary>
        /// Fensterkoordinatesystem in Diagrammeinheit umrechnen
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        private float WindowToDiagramY(float y)
        {
            // Measured from Top; since Top + Height is Bottom, this inverts DiagramToWindowY.
            float n = data.YMax - (y - vld.RectDiag.Top) * (data.YMax - data.YMin) / vld.RectDiag.Height;
            return RoundDiagramPos(n);
        }
        /// <summary>
        /// eine Fließkommazahl auf eine bestimmte Anzahl von Nachkommastellen runden
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        private float RoundDiagramPos(float n)
        {
            // Throws for decimals outside 0..15 and rounds half to even. With the default of 0,
            // clicks snap to whole units, e.g. 12.6 becomes 13.
            return (float)Math.Round(n, roundToDecimals);
        }
        /// <summary>
        /// wird nach der Konstruktion aufgerufen
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }
        #region Events

        /// <summary>
        /// das Control wurde verlassen
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            toolTip.Hide(this);          //Hint verstecken
            // Clearing the cache makes the hint rebuild on re-entry, even at the same position.
            toolTip.Tag = null;         //Plotcache löschen
        }
        /// <summary>
        /// Maus wurde über dem Control bewegt
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Converted before the containment test. While dragging, these values are used outside
            // the diagram rectangle too, so a dragged point can leave the axis range.
            float DIAGx = WindowToDiagramX(e.Location.X);       //Mauskoordinaten umrechnen
            float DIAGy = WindowToDiagramY(e.Location.Y);
            if (vld.RectDiag.Contains(e.Location))              //Hint anzeigen, falls Maus im Bereich des Diagramms bewegt wird
            {
                bool Update = true;
                // The same position as the cached one skips rebuilding and resetting the tooltip.
                if (toolTip.Tag != null)          //bereits gepostet?
                    if (((Point)toolTip.Tag).Equals(e.Location))   //bereits gepostet? (gleiche Position)
                        Update = false;

                if (Update)         //gleiche Position?
                {
                    toolTip.Tag = e.Location;        //zu zeichnen
                    string hint = "";
                    // While a point is dragged, only the coordinates are shown.
                    if (!movingPoint)               //Tooltips von Regionen
                        foreach (RegionData rd in data.regions)
                        {
                            if (rd.IsClosed)
                            {
                                rd.MakePath();              //letzter Stand
                                Region gdiRegion = new Region(rd.path);
                                // Every closed region containing the point adds its hint line,
                                // unlike QueryDiagram, which stops at the first.
                                if (gdiRegion.IsVisible(DIAGx, DIAGy))
                                    if (rd.hint.Length > 0)
                                        hint += rd.hint + "\n";
                            }
                        }

                    // The coordinates always form the last line, formatted with the current
                    // culture, e.g. "-15 / 35".
                    hint += DIAGx.ToString() + " / " + DIAGy.ToString();        //Hint zusammenkleben ..
                    toolTip.SetToolTip(this, hint);     //... und anzeigen
                }
            }
            else
            {                               //Hint verstecken
                toolTip.Hide(this);          //Hint verstecken
                toolTip.Tag = null;         //Plotcache löschen
            }

            if (settings.EditMode)          //Editiermodus aktiv?
            {
                bool cursorChange = false;
                foreach (EditPoint ep in settings.EditPoints)    //alle Edit-Punkte prüfen
                {
                    if (movingPoint)            //Punkt wird verschoben?
                    {
                        if (ep.active)          //und es ist der richtige Punkt
                        {
                            // The Location setter raises ChangeEvent; Update repaints at once so
                            // the point follows the mouse.
                            ep.Location = new PointF(DIAGx, DIAGy);     //Position setzen
                            Invalidate();           //neu zeichnen
                            Update();
                            break;
                        }
                    }
                    else if (ep.area.Contains(e.Location.X, e.Location.Y))
                    {
                        cursorChange = true && !movingPoint;
                        break;
                    }
                }
                // During a drag the cursor stays as set in OnMouseDown.
                if (!movingPoint)                                                   //falls gerade mit der Maus ein Markierungspunkt bewegt wird, schließe die Änderung des Mauspointers aus
                    Cursor = cursorChange ? Cursors.Cross : Cursors.Default;        //Mauspointer
            }
            base.OnMouseMove(e);
        }
        /// <summary>
        /// Maustaste gedrückt
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                float DIAGx = WindowToDiagramX(e.Location.X);       //Mauskoordinaten umrechnen
                float DIAGy = WindowToDiagramY(e.Location.Y);
                Focus();

                if (!settings.EditMode)     //Normalbetrieb?
                {
                    if (!SetpointLocked)                                                        //falls der Sollwert über die Maus auf dem Diagramm bewegt werden kann
                    {
                        if (vld.RectDiag.Contains(e.Location))                                      //nur klicks im Bereich des Diagrammes zählen
                        {
                            foreach (RegionData rd in data.regions)                                 //alle Regionen durchsehen
                            {
                                // Hit test in window pixels against rd.region, unlike the hint and
                                // query code, which test rd.path in diagram units. Regions without
                                // a region object are skipped. A click outside every region leaves
                                // the set point unchanged.
                                if (rd.region != null && rd.region.IsVisible(e.Location))           //innerhalb der Regionen kann ein Sollpunkt gesetzt werden
                                {
                                    // Takes the rounded diagram coordinates. Each setter raises
                                    // LimitData.OnSetPointChanged; this control's event fires
                                    // once after both.
                                    data.SetPointX = DIAGx;                                         //Sollpunktübernahme
                                    data.SetPointY = DIAGy;                                         //Sollpunktübernahme
                                    Invalidate();                                                   //Neuzeichnen
                                    FireSetPointChangedEvent();                                     //Änderungen triggern
                                    break;
                                }
                            }
                        }
                    }
                }
                else                       //Edit-Punkte ändern
                {
                    if (e.Button == MouseButtons.Left) //linke Maustaste halten
                    {
                        // Every point not under the cursor is deactivated, so a click on empty
                        // space clears the selection and arrow keys then do nothing. Overlapping
                        // areas activate several points; the first active one in the list is the
                        // one that moves.
                        foreach (EditPoint pt in settings.EditPoints) //alle Edit-Punkte prüfen
                        {
                            if (pt.area.Contains(e.Location.X, e.Location.Y))
                            {
                                Cursor = Cursors.Cross;
                                // Capture keeps mouse messages arriving while dragging outside the
                                // control, so the drag still ends in OnMouseUp.
                                Capture = true;
                                movingPoint = true;
                                pt.active = true; //aktiv
                                Invalidate();   //Ändern im Diagramm
                                Update();
                            }
                            else
                                pt.active = false;
                        }
                    }
                }
            }
            catch
            {

            }
            // Runs even when the handling above threw, since the catch swallows every exception.
            base.OnMouseDown(e);
        }
        /// <summary>
        /// Maustaste losgelassen
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Only the left button ends a drag, matching the button that started it.
            if (movingPoint && e.Button == MouseButtons.Left)
            {
                Capture = false;
                movingPoint = false;            //Punkt loslassen
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Taste gedrückt
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Arrow keys arrive here only because OnPreviewKeyDown marks them as input keys.
            base.OnKeyDown(e);
            if (settings.EditMode)   //Edit-Modus
            {
                foreach (EditPoint pt in settings.EditPoints)
                {
                    if (pt.active)
                    {
                        PointF p = pt.Location;
                        switch (e.KeyCode)
                        {
                            // Keys move by 0.1 regardless of RoundToDigits. Rounding to one
                            // decimal stops float drift such as 1.3000001.
                            case Keys.Up: p.Y = (float)Math.Round(p.Y + 0.1f, 1); break;
                            case Keys.Down: p.Y = (float)Math.Round(p.Y - 0.1f, 1); break;
                            case Keys.Left: p.X = (float)Math.Round(p.X - 0.1f, 1); break;
                            case Keys.Right: p.X = (float)Math.Round(p.X + 0.1f, 1); break;
                            default: break;
                        }
                        // Other keys leave the point unchanged, so there is no ChangeEvent and no
                        // repaint.
                        if (p != pt.Location)
                        {
                            pt.Location = p;
                            Invalidate();
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// hat der Fokus
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Repaint to draw or erase the focus frame.
            Invalidate();
        }
        /// <summary>
        /// Fokus weg
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }
        /// <summary>
        /// Pfeiltasten im Edit-Modus als Eingabetasten behandeln
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Without this, arrow keys would move focus to another control instead of reaching
            // OnKeyDown.
            if (settings.EditMode)
                if (e.KeyCode == Keys.Up ||
                   e.KeyCode == Keys.Down ||
                   e.KeyCode == Keys.Left ||
                   e.KeyCode == Keys.Right)
                    e.IsInputKey = true;
        }

        #endregion

        /// <summary>
        /// Aufräumen
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
