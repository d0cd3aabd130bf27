/*
 * Describes a table cell's left and top borders and its spans, measures the space the borders
 * take, and draws them. Draw paints the left border, then the top border in what remains, and
 * returns the leftover rectangle for subclasses to fill. HitTest checks the rectangle stored by
 * the last Draw call.
 */
namespace GalreVel
{
   using System;
   using System.Drawing;

   public class TableItem
   {
      private Color leftBorderColor = Color.Black;
      private Color topBorderColor = Color.Black;
      /// <summary>
      /// Spans start at 1 and their setters ignore zero or negative values, so a span is always at
      /// least 1.
      /// </summary>
      private int columnSpan = 1;
      private int rowSpan = 1;
      private int leftBorderWidth;
      private int topBorderWidth;
      /// <summary>
      /// Each Draw call sets this to the full rectangle before the borders are taken off. It stays
      /// empty until the first Draw, so HitTest returns false until then.
      /// </summary>
      private RectangleF itemRect;

      public int LeftBorderWidth
      {
         get { return this.leftBorderWidth; }
         // A negative width is stored as 0, so no border is drawn.
         set { this.leftBorderWidth = value >= 0 ? value : 0; }
      }

      public int TopBorderWidth
      {
         get { return this.topBorderWidth; }
         set { this.topBorderWidth = value >= 0 ? value : 0; }
      }

      public Color LeftBorderColor
      {
         get { return this.leftBorderColor; }
         set { this.leftBorderColor = value; }
      }

      public Color TopBorderColor
      {
         get { return this.topBorderColor; }
         set { this.topBorderColor = value; }
      }

      public int ColumnSpan
      {
         get => this.columnSpan;
         set 
         {
            if(value > 0)
            {
               this.columnSpan = value;
            }
         }
      }

      public int RowSpan
      {
         get => this.rowSpan;
         set
         {
            if (value > 0)
            {
               this.rowSpan = value;
            }
         }
      }

      public void SetBorders(int leftWidth, int topWidth, Color colorLeft, Color colorTop)
      {
         this.LeftBorderWidth = leftWidth;
         this.TopBorderWidth = topWidth;
         this.leftBorderColor = colorLeft;
         this.topBorderColor = colorTop;
      }

      /// <summary>
      /// Returns only the border size: the left border width by the top border width. A positive
      /// width narrower than the left border caps the result, so a left border of 5 with width 3
      /// gives (3, topBorderWidth).
      /// </summary>
      public virtual SizeF Measure(Graphics g, Font defaultFont, float width)
      {
         if (width > 0 && width < this.leftBorderWidth)
         {
            return new SizeF(width, this.topBorderWidth);
         }

         return new SizeF(this.leftBorderWidth, this.topBorderWidth);
      }

      public virtual RectangleF Draw(Graphics g, RectangleF rect, Font defaultFont)
      {
         this.itemRect = rect;

         if (this.leftBorderWidth > 0)
         {
            // The pen is never wider than the rectangle, and the same clamped value is taken off
            // the width so the width cannot go negative.
            float width = this.leftBorderWidth < rect.Width ? this.leftBorderWidth : rect.Width;
            using (Pen pen = new Pen(this.leftBorderColor, width))
            {
               g.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom);
            }

            rect.X = rect.X + this.leftBorderWidth;
            rect.Width = rect.Width - width;
         }

         if (this.topBorderWidth > 0)
         {
            float height = this.topBorderWidth < rect.Height ? this.topBorderWidth : rect.Height;
            using (Pen pen = new Pen(this.topBorderColor, height))
            {
               g.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Top);
            }

            rect.Y = rect.Y + this.topBorderWidth;
            rect.Height = rect.Height - height;
         }

         return rect;
      }

      public virtual bool HitTest(PointF pt)
      {
         return this.itemRect.Contains(pt);
      }
   }
}
