/*
 * A table cell that adds a background, padded and aligned text, and an optional own font to the
 * borders of TableItem. Measure and Draw both start from the base class result, so the text sits
 * inside the left and top borders. Both use the caller's default font when no font is set. Draw
 * returns the area the text was laid out in, or the area inside the borders when no text is drawn.
 */
namespace GalreVel
{
   using System.Drawing;

   public class TableTextItem : TableItem
   {
      private string text;
      private Font font;
      private Padding padding = new Padding(0);
      private Color bkColor = Color.White;
      private Color foreColor = Color.Black;
      private ContentAlignment alignment = ContentAlignment.TopLeft;

      public TableTextItem()
      {
         this.text = "";
      }

      /// <summary>
      /// The text is stored as given, including null; Measure passes it on unchanged and Draw skips
      /// drawing when it is null or whitespace.
      /// </summary>
      public TableTextItem(string text)
      {
         this.text = text;
      }

      public string Text
      {
         get { return this.text; }
         set { this.text = value; }
      }

      public Font Font
      {
         get { return this.font; }
         set { this.font = value; }
      }

      public Padding Padding
      {
         get { return this.padding; }
         set { this.padding = value; }
      }

      public Color BkColor
      {
         get { return this.bkColor; }
         set { this.bkColor = value; }
      }

      public Color ForeColor
      {
         get { return this.foreColor; }
         set { this.foreColor = value; }
      }

      public ContentAlignment Alignment
      {
          get => this.alignment;
          set => this.alignment = value;
      }

      public override SizeF Measure(Graphics g, Font defaultFont, float width)
      {
         SizeF szBorderMeasure = base.Measure(g, defaultFont, width);
         if (this.font != null)
         {
            // With a positive width, the text wraps to the space left after the borders and
            // horizontal padding, and it is not measured at all when nothing is left. With width 0
            // or less, it is measured without a wrap width.
            if (width > 0)
            {
               width = width - szBorderMeasure.Width - this.padding.Horizontal;
               if (width > 0)
               {
                  szBorderMeasure = szBorderMeasure + g.MeasureString(this.text, this.font, (int)width);
               }
            }
            else
            {
               szBorderMeasure = szBorderMeasure + g.MeasureString(this.text, this.font);
            }
         }
         else
         {
            if (width > 0)
            {
               width = width - szBorderMeasure.Width - this.padding.Horizontal;
               if (width > 0)
               {
                  szBorderMeasure = szBorderMeasure + g.MeasureString(this.text, defaultFont, (int)width);
               }
            }
            else
            {
               szBorderMeasure = szBorderMeasure + g.MeasureString(this.text, defaultFont);
            }
         }

         // Height is the top border plus the text height plus the vertical padding.
         szBorderMeasure.Height = szBorderMeasure.Height + this.padding.Vertical;
         // Width 100, a left border of 2 and horizontal padding of 10 leave 88 for wrapping, and
         // the result width becomes 88 + 10 = 98, replacing the summed border and text widths. If
         // that leftover was 0 or less, the width is the border width plus the padding.
         if (width > 0)
         {
            szBorderMeasure.Width = width + this.padding.Horizontal;
         }
         else
         {
            szBorderMeasure.Width = szBorderMeasure.Width + this.padding.Horizontal;
         }

         return szBorderMeasure;
      }

      public override RectangleF Draw(Graphics g, RectangleF rect, Font defaultFont)
      {
         // The base call draws the borders and returns the rectangle inside them, which the
         // background then fills.
         rect = base.Draw(g, rect, defaultFont);

         if (this.bkColor != Color.Transparent)
         {
            using (Brush bkBrush = new SolidBrush(this.bkColor))
            {
               g.FillRectangle(bkBrush, rect);
            }
         }

         if (!string.IsNullOrWhiteSpace(this.text))
         {
            float width = rect.Width - this.padding.Horizontal;
            float height = rect.Height - this.padding.Vertical;

            // Text is drawn only when the padding leaves a positive area. rect is narrowed to that
            // area and returned, so callers get the text box instead of the area inside the
            // borders.
            if(width > 0 && height > 0)
            {
               float left = rect.Left + this.padding.Left;
               float top = rect.Top + this.padding.Top;

               rect.X = left;
               rect.Y = top;
               rect.Width = width;
               rect.Height = height;

               using (Brush foreBrush = new SolidBrush(this.foreColor))
               {
                  StringFormat strFormat = new StringFormat();
                  // The row part of ContentAlignment becomes LineAlignment and the column part
                  // becomes Alignment; any other value keeps the StringFormat defaults, which are
                  // Near for both.
                  switch(this.alignment)
                  {
                     case ContentAlignment.TopLeft:
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.LineAlignment = StringAlignment.Near;
                        break;
                     case ContentAlignment.TopCenter:
                        strFormat.Alignment = StringAlignment.Center;
                        strFormat.LineAlignment = StringAlignment.Near;
                        break;
                     case ContentAlignment.TopRight:
                        strFormat.Alignment = StringAlignment.Far;
                        strFormat.LineAlignment = StringAlignment.Near;
                        break;
                     case ContentAlignment.MiddleLeft:
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.LineAlignment = StringAlignment.Center;
                        break;
                     case ContentAlignment.MiddleCenter:
                        strFormat.Alignment = StringAlignment.Center;
                        strFormat.LineAlignment = StringAlignment.Center;
                        break;
                     case ContentAlignment.MiddleRight:
                        strFormat.Alignment = StringAlignment.Far;
                        strFormat.LineAlignment = StringAlignment.Center;
                        break;
                     case ContentAlignment.BottomLeft:
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.LineAlignment = StringAlignment.Far;
                        break;
                     case ContentAlignment.BottomCenter:
                        strFormat.Alignment = StringAlignment.Center;
                        strFormat.LineAlignment = StringAlignment.Far;
                        break;
                     case ContentAlignment.BottomRight:
                        strFormat.Alignment = StringAlignment.Far;
                        strFormat.LineAlignment = StringAlignment.Far;
                        break;
                  }

                  // The item's own font comes first; otherwise the caller's default font is used,
                  // as in Measure.
                  if (this.font != null)
                  {
                     g.DrawString(this.text, this.font, foreBrush, rect, strFormat);
                  }
                  else
                  {
                     g.DrawString(this.text, defaultFont, foreBrush, rect, strFormat);
                  }
               }
            }
         }

         return rect;
      }

      /// <summary>
      /// Returns the text as stored, so it can be null after the text constructor or setter.
      /// </summary>
      public override string ToString()
      {
         return this.text;
      }
   }
}
