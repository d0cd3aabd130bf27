/*
 * Holds the display settings of a limit diagram: theme, fonts, spacing, colors, padding, shadow,
 * opacity, background image placement, edit points and marker bitmaps. Size-related getters
 * multiply the stored base values by ZoomFactor on every read, while setters store what they are
 * given, so callers should write unzoomed values. The theme alone can be saved to or loaded from a
 * binary style file, and both calls report failure as false instead of throwing. The constructor
 * seeds six markers, and a deserialization hook puts back an empty marker list when none was
 * restored.
 */
namespace GalreVel
{
   using System;
   using System.Drawing;
   using System.Collections.Generic;
   using System.IO;
   using System.Runtime.Serialization;
   using System.Runtime.Serialization.Formatters.Binary;

   // Fonts write their style and unit as objects and markers hold bitmaps; the DataContract copy
   // (Utils.DeepClone) must know these types.
   [Serializable]
   [KnownType(typeof(FontStyle))]
   [KnownType(typeof(GraphicsUnit))]
   [KnownType(typeof(Bitmap))]
   public class LimitDiagramSettings
   {
      DiagramTheme style = new DiagramTheme();
      bool editMode;
      bool showSetPoint;
      /// <summary>
      /// Scale applied by the zoom-aware getters; 1.0 makes them return the stored objects
      /// themselves instead of new scaled copies.
      /// </summary>
      float zoomFactor = 1.0f;

      const int CURRENT_SERIALIZE_VERSION = 0;
      int serializedVersion = 0;

      Font fontLegend = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular, GraphicsUnit.Point);
      Font fontScale = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular, GraphicsUnit.Point);
      Font fontHints = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular, GraphicsUnit.Point);
      Point spaceLegend = new Point(2, 2);
      Point spaceScale = new Point(2, 2);
      Point scaleLine = new Point(5, 5);
      Color colorGrid = Color.Black;
      Color colorSetPoint = Color.Red;
      float sizeSetPoint = 10.0f;
      /// <summary>
      /// Readonly with a getter only, so callers edit this one list in place rather than replacing
      /// it.
      /// </summary>
      readonly List<EditPoint> editPoints = new List<EditPoint>();
      Padding padding = new Padding(5);
      float shadowOffset = 4.0f;
      byte opacity = 100;
      Point backgroundImageOffset = new Point(0, 0);
      Size backgroundImageStretch = new Size(0, 0);
      List<LimitDiagramMarker> marker = new List<LimitDiagramMarker>();

      /// <summary>
      /// Adds six markers in a fixed order, each from a resource bitmap with white made
      /// transparent, not yet set and placed at the origin.
      /// </summary>
      public LimitDiagramSettings()
      {
         Bitmap bmp = Properties.Resources.Marker1;
         bmp.MakeTransparent(Color.White);
         this.marker.Add(new LimitDiagramMarker(false, bmp, new PointF(0, 0)));
         
         bmp = Properties.Resources.Marker2;
         bmp.MakeTransparent(Color.White);
         this.marker.Add(new LimitDiagramMarker(false, bmp, new PointF(0, 0)));

         bmp = Properties.Resources.Marker3;
         bmp.MakeTransparent(Color.White);
         this.marker.Add(new LimitDiagramMarker(false, bmp, new PointF(0, 0)));
         
         bmp = Properties.Resources.Marker4;
         bmp.MakeTransparent(Color.White);
         this.marker.Add(new LimitDiagramMarker(false, bmp, new PointF(0, 0)));
         
         bmp = Properties.Resources.Marker5;
         bmp.MakeTransparent(Color.White);
         this.marker.Add(new LimitDiagramMarker(false, bmp, new PointF(0, 0)));

         bmp = Properties.Resources.Marker6;
         bmp.MakeTransparent(Color.White);
         this.marker.Add(new LimitDiagramMarker(false, bmp, new PointF(0, 0)));
      }

      public DiagramTheme Style
      {
         get { return this.style; }
         set { this.style = value; }
      }

      /// <summary>
      /// Replaces the current theme only if the stream deserializes to a DiagramTheme and
      /// CheckIdentifier returns without throwing; any exception, such as a missing file, is caught
      /// and leaves the old theme with a false result.
      /// </summary>
      public bool LoadStyleFile(string fileName)
      {
         bool ok = false;
         try
         {
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
               BinaryFormatter formatter = new BinaryFormatter();
               // The binder is built from the assembly that defines DiagramTheme and is set before
               // Deserialize is called.
               formatter.Binder = new AllowedTypesBinder(typeof(DiagramTheme).Assembly);
               // The "as" cast yields null for any other root type, which leaves ok false.
               DiagramTheme obj = formatter.Deserialize(fs) as DiagramTheme;
               fs.Close();
               if (obj != null)
               {
                  obj.CheckIdentifier();
                  this.style = obj;
                  ok = true;
               }
            }
         }
         catch (Exception)
         {
         }

         return ok;
      }

      /// <summary>
      /// Writes only the theme, not the other settings; FileMode.Create overwrites an existing
      /// file, and any exception gives false.
      /// </summary>
      public bool SaveStyleFile(string fileName)
      {
         bool ok = false;
         try
         {
            using (var fs = File.Open(fileName, FileMode.Create, FileAccess.Write))
            {
               BinaryFormatter bin = new BinaryFormatter();
               bin.Serialize(fs, this.style);
               fs.Close();
               ok = true;
            }
         }
         catch (Exception)
         {
         }

         return ok;
      }

      public float ZoomFactor
      {
         get { return this.zoomFactor; }
         set { this.zoomFactor = value; }
      }

      public Font FontLegend
      {
         get 
         { 
            // Exact float comparison: any zoom other than exactly 1.0 builds a new Font, e.g. size
            // 10 at zoom 1.5 gives 15 points; this constructor uses regular style and point units
            // whatever the stored font had.
            if(this.zoomFactor != 1.0f)
            {
               return new Font(fontLegend.FontFamily, fontLegend.Size * zoomFactor);
            }
            return fontLegend; 
         }
         set => fontLegend = value;
      }

      public Font FontScale
      {
         get 
         { 
            if(this.zoomFactor != 1.0f)
            {
               return new Font(fontScale.FontFamily, fontScale.Size * zoomFactor);
            }
            return fontScale; 
         }
         set => fontScale = value;
      }

      public Font FontHints
      {
         get
         {
            if (this.zoomFactor != 1.0f)
            {
               return new Font(fontHints.FontFamily, fontHints.Size * zoomFactor);
            }
            return fontHints;
         }
         set => fontHints = value;
      }

      public Point SpaceLegend
      {
         get 
         { 
            if(this.zoomFactor != 1.0f)
            {
               // Scaled coordinates are truncated toward zero, e.g. (2,2) at zoom 1.2 gives 2.4
               // and so (2,2), while zoom 1.5 gives (3,3).
               return new Point((int)(spaceLegend.X * zoomFactor), (int)(spaceLegend.Y * zoomFactor));
            }
            return spaceLegend; 
         }
         set => spaceLegend = value;
      }

      public Point SpaceScale
      {
         get 
         { 
            if(this.zoomFactor != 1.0f)
            {
               return new Point((int)(spaceScale.X * zoomFactor), (int)(spaceScale.Y * zoomFactor));
            }
            return spaceScale; 
         }
         set => spaceScale = value;
      }

      public Point ScaleLine
      {
         get 
         { 
            if(this.zoomFactor != 1.0f)
            {
               return new Point((int)(scaleLine.X * zoomFactor), (int)(scaleLine.Y * zoomFactor));
            }
            return scaleLine; 
         }
         set => scaleLine = value;
      }

      public Color ColorGrid
      {
         get => colorGrid;
         set => colorGrid = value;
      }

      public Color ColorSetPoint
      {
         get => colorSetPoint;
         set => colorSetPoint = value;
      }

      public float SizeSetPoint
      {
         // Scaled on every read with no 1.0 shortcut, e.g. the default 10 at zoom 2 reads as 20,
         // while the setter stores the value unscaled.
         get => sizeSetPoint * ZoomFactor;
         set => sizeSetPoint = value;
      }

      public bool EditMode
      {
         get => this.editMode;
         set => this.editMode = value;
      }

      public List<EditPoint> EditPoints
      {
         get => this.editPoints;
      }

      public bool ShowSetPoint
      {
         get => this.showSetPoint;
         set => this.showSetPoint = value;
      }

      public Padding Padding
      {
         get
         {
            // Each side is scaled and truncated on its own, e.g. the default 5 at zoom 1.5 gives
            // 7.5 and so 7 on all four sides.
            if (this.zoomFactor != 1.0f)
            {
               return new Padding((int)(padding.Left * zoomFactor), 
                  (int)(padding.Top * zoomFactor), (int)(padding.Right * zoomFactor), 
                  (int)(padding.Bottom * zoomFactor));
            }
            return this.padding;
         }
         set => this.padding = value;
      }

      public float ShadowOffset
      {
         // The default 4 reads as 6 at zoom 1.5.
         get => this.shadowOffset * ZoomFactor;
         set => this.shadowOffset = value;
      }

      public byte Opacity
      {
         get => this.opacity;
         set => this.opacity = value;
      }

      public Point BackgroundImageOffset
      {
         get => this.backgroundImageOffset;
         set => this.backgroundImageOffset = value;
      }

      public Size BackgroundImageStretch
      {
         get => this.backgroundImageStretch;
         set => this.backgroundImageStretch = value;
      }

      public List<LimitDiagramMarker> Marker
      {
         get => this.marker;
         // Can be set to null; only the deserialization hook below replaces a null list.
         set => this.marker = value;
      }

      /// <summary>
      /// Runs after binary or DataContract deserialization, neither of which runs the constructor
      /// or field initializers, so a stream without marker data leaves the list null until this
      /// hook creates an empty one.
      /// </summary>
      [OnDeserialized()]
      private void SetValuesOnDeserialized(StreamingContext context)
      {
         if (this.marker == null)
         {
            this.marker = new List<LimitDiagramMarker>();
         }

         this.serializedVersion = CURRENT_SERIALIZE_VERSION;
      }
   }
}
