using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Tordalio
{
    /// <summary>
    /// A picture put together from image layers and text fields as a configuration text describes
    /// them, one entry per line with the fields separated by ';':
    ///   img;name;x;y;file[;0xRRGGBB]   image layer at x/y, the optional colour drawn transparent
    ///   txt;name;x;y;width;height;...  text field (the rest of the line names the source)
    ///   var;name;value                 switch with its start value
    ///   expr;name;expression           switches combined with !, &amp;, | and brackets
    ///   show;name;condition            the layer or field is drawn only when the switch or
    ///                                  expression is not 0; entries without a show line are
    ///                                  always drawn
    /// Layers are drawn in the order of their lines, the text fields over them. The picture has
    /// the size of the area the layers and fields cover.
    /// </summary>
    public class DynamicPicture : IDisposable
    {
        private class ImageLayer
        {
            public string Name;
            public int X;
            public int Y;
            public string File;
            public bool HasTransparentColor;
            public Color TransparentColor;
            public Bitmap Picture;
        }

        private class TextField
        {
            public string Name;
            public Rectangle Bounds;
            public string Text = "";
        }

        private List<ImageLayer> images = new List<ImageLayer>();
        private List<TextField> texts = new List<TextField>();
        private Dictionary<string, int> variables = new Dictionary<string, int>();
        private Dictionary<string, string> expressions = new Dictionary<string, string>();
        private Dictionary<string, string> showConditions = new Dictionary<string, string>();
        private string imageDirectory = "";

        public Color TextBackgroundColor { get; set; } = Color.White;

        /// <summary>
        /// Reads the configuration; the image files are looked up in imageDirectory when the
        /// picture is first created.
        /// </summary>
        public void Configure(string configuration, string imageDirectory)
        {
            Dispose();
            images.Clear();
            texts.Clear();
            variables.Clear();
            expressions.Clear();
            showConditions.Clear();
            // Paths may be written with either separator.
            this.imageDirectory = imageDirectory.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);

            foreach (string line in configuration.Split('\n'))
            {
                string[] parts = line.Split(';').Select(p => p.Trim()).ToArray();
                switch (parts[0])
                {
                    case "img":
                        ImageLayer layer = new ImageLayer() { Name = parts[1], X = ToInt(parts[2]), Y = ToInt(parts[3]), File = parts[4] };
                        if (parts.Length > 5 && parts[5] != "")
                        {
                            layer.HasTransparentColor = true;
                            layer.TransparentColor = Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(parts[5], 16)));
                        }
                        images.Add(layer);
                        break;
                    case "txt":
                        texts.Add(new TextField() { Name = parts[1], Bounds = new Rectangle(ToInt(parts[2]), ToInt(parts[3]), ToInt(parts[4]), ToInt(parts[5])) });
                        break;
                    case "var":
                        variables[parts[1]] = ToInt(parts[2]);
                        break;
                    case "expr":
                        expressions[parts[1]] = parts[2];
                        break;
                    case "show":
                        showConditions[parts[1]] = parts[2];
                        break;
                }
            }
        }

        public void SetVariable(string name, int value)
        {
            variables[name] = value;
        }

        public void SetText(string name, string text)
        {
            foreach (TextField field in texts.Where(t => t.Name == name))
            {
                field.Text = text ?? "";
            }
        }

        /// <summary>
        /// Draws the picture at width x height. A size of 0 is taken from the other one so that
        /// the proportions stay; with both given and keepAspectRatio the picture is fitted into
        /// that size without distortion.
        /// </summary>
        public Image CreateImage(int width, int height, bool keepAspectRatio)
        {
            LoadImages();

            int canvasWidth = 1;
            int canvasHeight = 1;
            foreach (ImageLayer layer in images.Where(l => l.Picture != null))
            {
                canvasWidth = Math.Max(canvasWidth, layer.X + layer.Picture.Width);
                canvasHeight = Math.Max(canvasHeight, layer.Y + layer.Picture.Height);
            }
            foreach (TextField field in texts)
            {
                canvasWidth = Math.Max(canvasWidth, field.Bounds.Right);
                canvasHeight = Math.Max(canvasHeight, field.Bounds.Bottom);
            }

            using (Bitmap canvas = new Bitmap(canvasWidth, canvasHeight))
            {
                using (Graphics g = Graphics.FromImage(canvas))
                {
                    g.Clear(Color.White);
                    foreach (ImageLayer layer in images.Where(l => l.Picture != null && IsShown(l.Name)))
                    {
                        g.DrawImage(layer.Picture, layer.X, layer.Y, layer.Picture.Width, layer.Picture.Height);
                    }
                    using (Font font = new Font(FontFamily.GenericSansSerif, 12, GraphicsUnit.Pixel))
                    using (StringFormat format = new StringFormat() { LineAlignment = StringAlignment.Center })
                    using (SolidBrush background = new SolidBrush(TextBackgroundColor))
                    {
                        foreach (TextField field in texts.Where(t => t.Text != "" && IsShown(t.Name)))
                        {
                            g.FillRectangle(background, field.Bounds);
                            g.DrawString(field.Text, font, Brushes.Black, field.Bounds, format);
                        }
                    }
                }

                if (width <= 0 && height <= 0)
                {
                    width = canvasWidth;
                    height = canvasHeight;
                }
                else if (width <= 0)
                {
                    width = Math.Max(1, height * canvasWidth / canvasHeight);
                }
                else if (height <= 0)
                {
                    height = Math.Max(1, width * canvasHeight / canvasWidth);
                }
                else if (keepAspectRatio)
                {
                    double scale = Math.Min((double)width / canvasWidth, (double)height / canvasHeight);
                    width = Math.Max(1, (int)(canvasWidth * scale));
                    height = Math.Max(1, (int)(canvasHeight * scale));
                }

                Bitmap result = new Bitmap(width, height);
                using (Graphics g = Graphics.FromImage(result))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(canvas, 0, 0, width, height);
                }
                return result;
            }
        }

        public void Dispose()
        {
            foreach (ImageLayer layer in images)
            {
                if (layer.Picture != null)
                {
                    layer.Picture.Dispose();
                    layer.Picture = null;
                }
            }
        }

        /// <summary>
        /// Loads the image files not loaded yet; a file that is not there leaves its layer out.
        /// </summary>
        private void LoadImages()
        {
            foreach (ImageLayer layer in images.Where(l => l.Picture == null))
            {
                string file = Path.Combine(imageDirectory, layer.File);
                if (File.Exists(file))
                {
                    using (Image loaded = Image.FromFile(file))
                    {
                        layer.Picture = new Bitmap(loaded);
                    }
                    if (layer.HasTransparentColor)
                    {
                        layer.Picture.MakeTransparent(layer.TransparentColor);
                    }
                }
            }
        }

        private bool IsShown(string name)
        {
            string condition;
            return !showConditions.TryGetValue(name, out condition) || Evaluate(condition, 0) != 0;
        }

        /// <summary>
        /// Value of a switch, an expression or a number; unknown names are 0. depth stops
        /// expressions that name each other.
        /// </summary>
        private int Value(string name, int depth)
        {
            int value;
            string expression;
            if (variables.TryGetValue(name, out value))
                return value;
            if (depth < 20 && expressions.TryGetValue(name, out expression))
                return Evaluate(expression, depth + 1);
            if (int.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return 0;
        }

        private int Evaluate(string expression, int depth)
        {
            int pos = 0;
            return ParseOr(expression, ref pos, depth) ? 1 : 0;
        }

        private bool ParseOr(string s, ref int pos, int depth)
        {
            bool value = ParseAnd(s, ref pos, depth);
            while (NextChar(s, ref pos) == '|')
            {
                pos++;
                bool right = ParseAnd(s, ref pos, depth);
                value = value || right;
            }
            return value;
        }

        private bool ParseAnd(string s, ref int pos, int depth)
        {
            bool value = ParseUnary(s, ref pos, depth);
            while (NextChar(s, ref pos) == '&')
            {
                pos++;
                bool right = ParseUnary(s, ref pos, depth);
                value = value && right;
            }
            return value;
        }

        private bool ParseUnary(string s, ref int pos, int depth)
        {
            char c = NextChar(s, ref pos);
            if (c == '!')
            {
                pos++;
                return !ParseUnary(s, ref pos, depth);
            }
            if (c == '(')
            {
                pos++;
                bool value = ParseOr(s, ref pos, depth);
                if (NextChar(s, ref pos) == ')')
                    pos++;
                return value;
            }
            int start = pos;
            while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_'))
                pos++;
            return Value(s.Substring(start, pos - start), depth) != 0;
        }

        /// <summary>
        /// Skips blanks and returns the next character, or '\0' at the end.
        /// </summary>
        private char NextChar(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
                pos++;
            return pos < s.Length ? s[pos] : '\0';
        }

        private static int ToInt(string s)
        {
            return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
