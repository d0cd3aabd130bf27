using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace GalreVel
{
    /// <summary>
    /// vorkompilierte Legendenbeschreibungen
    /// </summary>
    public class LimitDataLegend
    {
        /// <summary>
        /// Id des Füllstils
        /// </summary>
        public int FillStyleId { get {return fillStyleId; } set { fillStyleId = value; } }
        /// <summary>
        /// Id des Linienstils
        /// </summary>
        public int LineStyleId { get { return lineStyleId; } set { lineStyleId = value; } }
        /// <summary>
        /// Name des Füllstils
        /// </summary>
        public string FillStyleName { get { return fillStyleName; } set { fillStyleName = value; } }
        /// <summary>
        /// Name des Linienstils
        /// </summary>
        public string LineStyleName { get { return lineStyleName; } set { lineStyleName = value; } }
        /// <summary>
        /// kleines Icon-Bitmap für die Legende
        /// </summary>
        public Bitmap RegionView { get { return regionView; } set { regionView = value; } }

        public LimitDataLegend()
        {
        }
        public LimitDataLegend(FillColorTheme fill, LineTheme line)
        {
            fillStyleId = fill.Id;
            lineStyleId = line.Id;
            fillStyleName = fill.Description;
            lineStyleName = line.Description;
        }
        //------
        private int fillStyleId = -1;
        private int lineStyleId = -1;
        private string fillStyleName = "";
        private string lineStyleName = "";
        private Bitmap regionView;
    }
    /// <summary>
    /// ein Datenblatt
    /// serialisierbar
    /// </summary>
    [Serializable]
    public class LimitData
    {        
        /// <summary>
        /// Stored in each file as version; raising it needs a matching upgrade step in
        /// OnDeserialized.
        /// </summary>
        private const int CURRENT_VERSION = 2;

        /// <summary>
        /// Einheitssystem - grundsätzlich für die Speicherung, aber Achtung beim Erzeugen des Styles (entspr.Farbeinstellung wählen)
        /// </summary>
        public LimitDataUnit DataUnit { get { return dataUnit; }set { dataUnit = value; } }


        /// <summary>
        /// BinaryFormatter does not run field initializers or constructors, so after loading this
        /// value comes from the file. Only new objects start at the current version.
        /// </summary>
        private int version = CURRENT_VERSION;
        private int fontStyle;
        private int fillDiagramStyle;
        private string legendX = "X";
        private string legendY = "Y";
        /// <summary>
        /// A new diagram spans x -50..20 and y 0..70, with the set point (-20, 35) inside it.
        /// </summary>
        private float xMin = -50f;
        private float xMax = 20f;
        private float yMin;
        private float yMax = 70f;
        private float xStep = 0;
        private float yStep = 0;
        private PointF setPoint = new PointF(-20f, 35f);
        private string comment = "New diagram";
        /// <summary>
        /// Only read when upgrading files below version 2; dataUnit is the field used afterwards.
        /// </summary>
        private bool unitFahrenheit;
        private LimitDataUnit dataUnit;

        public LimitData()
        {
        }
        /// <summary>
        /// bei der Deserialisierung alte Dateien anpassen
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Upgrade steps are cumulative and run in ascending order, so a version 0 file passes
            // through both blocks.
            if(version != CURRENT_VERSION)
            {
                if (version < 1)      //Version 0 -> 1
                {
                    xStep = yStep = 0;
                    fontStyle = 0;
                    fillDiagramStyle = 0;
                }
                if(version < 2)      //Version 1 -> 2
                {
                    // Version 1 files only had a Fahrenheit flag, so they always become Celsius or
                    // Fahrenheit and never a pressure unit.
                    if (unitFahrenheit)
                        dataUnit = LimitDataUnit.Fahrenheit;
                    else
                        dataUnit = LimitDataUnit.Celsius;
                }

                version = CURRENT_VERSION;
            }
        }
        /// <summary>
        /// Stil des Hintergrundes
        /// </summary>
        public int FillDiagramStyle { get { return fillDiagramStyle; } set { fillDiagramStyle = value; } }
        /// <summary>
        /// findet das Font-Objekt über die Zahl
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public Font GetFont(LimitDiagramSettings settings)
        {
            FontTheme style = settings.Style.FindFontTheme(fontStyle);
            // Font ids the style does not know fall back to the legend font of the settings.
            if (style == null) return settings.FontLegend; else return style.Font;
        }
        /// <summary>
        /// Stil des Hintergrundes
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public Color GetDiagramFillColor(LimitDiagramSettings settings)
        {
            FillColorTheme style = settings.Style.FindFillTheme(fillDiagramStyle);
            if (style == null) return Color.White; else return style.Color;
        }
        /// <summary>
        /// Stil des Schattens
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public Color GetShadowColor(LimitDiagramSettings settings)
        {
            // Uses the same fill theme as the background color, but takes its BackColor. It is
            // Transparent when the id is unknown, while the background is then White.
            FillColorTheme style = settings.Style.FindFillTheme(fillDiagramStyle);
            if (style == null) return Color.Transparent; else return style.BackColor;
        }
        /// <summary>
        /// Font-ID
        /// </summary>
        public int FontStyle { get { return fontStyle; } set { fontStyle = value; } }
        /// <summary>
        /// Beschriftung X-Achse
        /// </summary>
        public string LegendX { get { return legendX; } set { legendX = value; } }
        /// <summary>
        /// Beschriftung Y-Achse
        /// </summary>
        public string LegendY { get { return legendY; } set { legendY = value; } }
        /// <summary>
        /// Beschriftung X-Achse links
        /// </summary>
        public float XMin { get { return xMin; } set { xMin = value; } }
        /// <summary>
        /// Beschriftung X-Achse rechts
        /// </summary>
        public float XMax { get { return xMax; } set { xMax = value; } }
        /// <summary>
        /// Beschriftung Y-Achse unten
        /// </summary>
        public float YMin { get { return yMin; } set { yMin = value; } }
        /// <summary>
        /// Beschriftung Y-Achse oben
        /// </summary>
        public float YMax { get { return yMax; } set { yMax = value; } }
        /// <summary>
        /// Anzeigeschritt X-Achse
        /// </summary>
        public float XStep { get { return xStep; } set { xStep = value; } }
        /// <summary>
        /// Anzeigeschritt Y-Achse
        /// </summary>
        public float YStep { get { return yStep; } set { yStep = value; } }
        /// <summary>
        /// aktuelle Position (Sollpunkt)
        /// </summary>
        public PointF SetPoint { get { return setPoint; } set { setPoint = value; FireSetPointChangedEvent(); } }
        /// <summary>
        /// aktuelle Position auf der X-Achse
        /// </summary>
        public float SetPointX { get { return setPoint.X; } set { setPoint.X = value; FireSetPointChangedEvent(); } }
        /// <summary>
        /// aktuelle Position auf der Y-Achse
        /// </summary>
        public float SetPointY { get { return setPoint.Y; } set { setPoint.Y = value; FireSetPointChangedEvent(); } }
        /// <summary>
        /// Diagrammbeschreibung
        /// </summary>
        public string Comment { get { return comment; } set { comment = value; } }
        /// <summary>
        /// Breite des Diagramms in Diagrammeinheiten
        /// </summary>
        public float Width { get { return xMax - xMin; } }
        /// <summary>
        /// Höhe des Diagramms in Diagrammeinheiten
        /// </summary>
        public float Height { get { return yMax - yMin; } }
        /// <summary>
        /// Mittelpunkt des Diagramms
        /// </summary>
        public PointF Center { get { return new PointF(xMin + Width / 2, yMin + Height / 2); } }
        /// <summary>
        /// einfache Liste der Bereiche
        /// </summary>
        public List<RegionData> regions = new List<RegionData>();
        /// <summary>
        /// Liste aller Tooltips
        /// </summary>
        public List<HintData> hints = new List<HintData>();

        /// <summary>
        /// wird ausgelöst, sobald der Sollwert verändert wird
        /// </summary>
        public event EventHandler OnSetPointChanged;
        /// <summary>
        /// Event feuern
        /// </summary>
        private void FireSetPointChangedEvent()
        {
            if (OnSetPointChanged != null) OnSetPointChanged(this, new EventArgs());
        }
        /// <summary>
        /// Umrechnung der Temperaturen
        /// </summary>
        /// <param name="t">Celsius</param>
        /// <returns>Fahrenheit</returns>
        public static float CelsiusToFahrenheit(float t) { return t * 1.8f + 32; }

        /// <summary>
        /// Umrechnung der Temperaturen
        /// </summary>
        /// <param name="t">Fahrenheit</param>
        /// <returns>Celsius</returns>
        public static float FahrenheitToCelsius(float t) { return (t - 32) / 1.8f; }

        /// <summary>
        /// Umrechnung der Drücke
        /// </summary>
        /// <param name="p">Bar</param>
        /// <returns>PSI</returns>
        public static float BarToPsi(float p) { return (p / 0.068947576f); }


        /// <summary>
        /// Umrechnung der Drücke
        /// </summary>
        /// <param name="p">PSI</param>
        /// <returns>Bar</returns>
        public static float PsiToBar(float p) { return (p * 0.068947576f); }

        /// <summary>
        /// Umrechnung der Einheiten
        /// das muss asymmetrisch sein, weil die beiden Einheiten unterschiedliche Nullpunkte haben können
        /// </summary>
        /// <param name="value"></param>
        /// <param name="unitFrom"></param>
        /// <param name="unitTo"></param>
        /// <returns></returns>
        public static float ChangeUnit(float value, LimitDataUnit unitFrom, LimitDataUnit unitTo, int decimals)
        {
            // Pairs not listed pass the value through, only rounded. This includes same unit to
            // same unit and temperature to pressure. Example: ChangeUnit(37.78f, Celsius,
            // Fahrenheit, 1) gives 100.004, which rounds to 100.
            float result = value;
            // Examples: 100 °C gives 212 °F, and -40 stays -40. 1 bar gives about 14.504 psi, and
            // 10 psi about 0.689 bar.
            if (unitFrom == LimitDataUnit.Celsius && unitTo == LimitDataUnit.Fahrenheit)
                result = LimitData.CelsiusToFahrenheit(value);
            else if (unitFrom == LimitDataUnit.Fahrenheit && unitTo == LimitDataUnit.Celsius)
                result = LimitData.FahrenheitToCelsius(value);
            else if (unitFrom == LimitDataUnit.Bar && unitTo == LimitDataUnit.Psi)
                result = LimitData.BarToPsi(value);
            else if (unitFrom == LimitDataUnit.Psi && unitTo == LimitDataUnit.Bar)
                result = LimitData.PsiToBar(value);
            // Math.Round rounds half to even and throws ArgumentOutOfRangeException for decimals
            // outside 0..15.
            return (float)Math.Round(result, decimals);
        }
        /// <summary>
        /// Ändert die interne Temperatur-Repräsentation
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="decimals"></param>
        public void ChangeUnit(LimitDataUnit unit, int decimals)
        {
            // Same unit is a no-op. Each change rounds every value, so a round trip such as
            // Celsius to Fahrenheit and back can drift by the rounding step.
            if (unit != dataUnit)
            {
                this.xMin = ChangeUnit(xMin, dataUnit, unit, decimals);
                this.xMax = ChangeUnit(xMax, dataUnit, unit, decimals);
                this.yMin = ChangeUnit(yMin, dataUnit, unit, decimals);
                this.yMax = ChangeUnit(yMax, dataUnit, unit, decimals);
                // setPoint is a struct field, so its X and Y are changed in place.
                this.setPoint.X = ChangeUnit(setPoint.X, dataUnit, unit, decimals);
                this.setPoint.Y = ChangeUnit(setPoint.Y, dataUnit, unit, decimals);
                // Hints and regions get the old unit as their source, so dataUnit may only be
                // updated after them.
                foreach (HintData hd in hints)
                    hd.ChangeUnit(dataUnit, unit, decimals);
                foreach (RegionData rd in regions)
                    rd.ChangeUnit(dataUnit, unit, decimals);
                dataUnit = unit;
            }
        }
        /// <summary>
        /// Vorgabestil erzeugen, falls Id's aus der Datei währenddessen verlorengegangen sind
        /// </summary>
        public void SetDefaultStyles(LimitDiagramSettings settings)
        {
            // Only ids that no longer resolve are replaced. If the default name is missing too,
            // the stale id is kept.
            if (settings.Style.FindFillTheme(FillDiagramStyle) == null)
            {
                FillColorTheme df = settings.Style.FindFillTheme("$Diagrammhintergrund");  //"default" fill style name
                if (df != null) FillDiagramStyle = df.Id;
            }
            if (settings.Style.FindFontTheme(FontStyle) == null)
            {
                FontTheme fl = settings.Style.FindFontTheme("$Achsenbeschriftung");  //"default" font style name
                if (fl != null) FontStyle = fl.Id;
            }
        }
        /// <summary>
        /// berechnet die Legendeninformationen aus den Bereichen und Stilen
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="bmpWidth"></param>
        /// <param name="bmpHeight"></param>
        /// <returns></returns>
        public List<LimitDataLegend> CreateLegendInfo(LimitDiagramSettings settings, int bmpWidth = 32, int bmpHeight = 20)
        {
            List<LimitDataLegend> list = new List<LimitDataLegend>();
            DiagramTheme dt = settings.Style;
            // Builds one legend entry per distinct fill/line id pair, in region order.
            foreach (RegionData rd in regions)
            {
                //doppelte Stil-Kombinationen überspringen
                bool found = false;
                foreach (LimitDataLegend ldl in list)
                {
                    if (ldl.FillStyleId == rd.fillStyle && ldl.LineStyleId == rd.lineStyle)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    FillColorTheme fill = dt.GetFillTheme(rd.fillStyle);
                    LineTheme line = dt.GetLineTheme(rd.lineStyle);
                    // A region whose fill or line theme is not found gets no entry. Since nothing
                    // is added, a later region with the same pair is tried again.
                    if (fill != null && line != null)
                    {
                        LimitDataLegend ldl = new LimitDataLegend(fill, line);
                        // The icon is drawn on the diagram background color so it matches the
                        // plot.
                        ldl.RegionView = dt.DrawLegend(GetDiagramFillColor(settings), rd.fillStyle, rd.lineStyle, bmpWidth, bmpHeight);
                        list.Add(ldl);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// dieser Methode kann man über ein Diagramm abfragen
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="diagram"></param>
        /// <param name="region">Füllstil-Id des ersten Bereichs am Punkt</param>
        /// <returns></returns>
        public static DiagramQueryResult QueryDiagram(float x, float y, string diagram, out string region)
        {
            // These defaults are returned when the file loads but no closed region contains the
            // point.
            DiagramQueryResult result = DiagramQueryResult.OutOfRange;
            region = "error";
            try
            {
                // A name without an extension gets one, e.g. "plant" becomes "plant.diagram"; an
                // existing extension is kept.
                if (string.IsNullOrWhiteSpace(Path.GetExtension(diagram)))
                    diagram = Path.ChangeExtension(diagram, "diagram");
                if (!File.Exists(diagram))
                    return DiagramQueryResult.DiagramNotFound;
                // The style file must sit next to the diagram under this fixed name. For a bare
                // file name it is looked up relative to the current directory.
                string styleFileName = "LimitEditor.style";
                string path = Path.GetDirectoryName(diagram);
                if (!string.IsNullOrWhiteSpace(path))
                    styleFileName = Path.Combine(path, styleFileName);
                if (!File.Exists(styleFileName))
                    return DiagramQueryResult.StyleFileNotFound;
                LimitDiagramSettings lds = new LimitDiagramSettings();
                if (!lds.LoadStyleFile(styleFileName))
                    return DiagramQueryResult.StyleFileError;
                using (Stream stream = File.OpenRead(diagram))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new DiagramTypeBinder();
                    // Only a stream whose root object is not LimitData gives DataError.
                    if (!(bf.Deserialize(stream) is LimitData ld))
                        return DiagramQueryResult.DataError;
                    stream.Close();
                    // Regions are tested in diagram units and in list order. Open regions are
                    // skipped, and the first closed region containing the point wins, so
                    // overlapping regions report the earlier one.
                    foreach (RegionData rd in ld.regions)
                    {
                        if (rd.IsClosed)
                        {
                            rd.MakePath();
                            Region gdiRegion = new Region(rd.path);
                            if (gdiRegion.IsVisible(x, y))
                            {
                                // The out value is the fill style id as text, e.g. "3", not the
                                // style name. It stays "error" whenever the result is not Ok.
                                region = rd.fillStyle.ToString();
                                result = DiagramQueryResult.Ok;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Every exception lands here, including a type rejected by the binder and a
                // corrupt stream.
                result = DiagramQueryResult.FileError;
            }

            return result;
        }

        /// <summary>
        /// lässt beim Einlesen von Diagrammdateien nur erwartete Typen zu
        /// </summary>
        internal sealed class DiagramTypeBinder : SerializationBinder
        {
            /// <summary>
            /// The own assembly is matched by simple name only, so the full name stored in the file
            /// need not match exactly. All other assemblies go through Assembly.Load.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Assembly own = typeof(LimitData).Assembly;
                Type type = Type.GetType(typeName + ", " + assemblyName,
                    name => name.Name == own.GetName().Name ? own : Assembly.Load(name),
                    null, false);
                // Names that cannot be resolved give null because throwOnError is false. Both null
                // and disallowed types throw, and QueryDiagram reports that as FileError, not
                // DataError.
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Unzulässiger Typ in Diagrammdatei: " + typeName);
                return type;
            }

            /// <summary>
            /// Rules, in order: arrays are judged by their element type. Generic types are allowed
            /// only as List&lt;T&gt; with allowed arguments; this check comes before the assembly
            /// test, so a generic type from this assembly is rejected too. Then any type from this
            /// assembly passes, as do string, primitives and enums from any assembly.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType)
                {
                    if (type.GetGenericTypeDefinition() != typeof(List<>))
                        return false;
                    foreach (Type arg in type.GetGenericArguments())
                        if (!IsAllowed(arg))
                            return false;
                    return true;
                }
                if (type.Assembly == typeof(LimitData).Assembly)
                    return true;
                if (type == typeof(string) || type.IsPrimitive || type.IsEnum)
                    return true;
                // Value types from the core library or System.Drawing also pass, e.g. decimal,
                // DateTime, PointF or Color. Reference types from those assemblies, such as
                // Bitmap, do not.
                return type.IsValueType && (type.Assembly == typeof(object).Assembly || type.Assembly == typeof(PointF).Assembly);
            }
        }

    }
}
