using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace Tordalio
{
    /// <summary>
    /// MigraDocCore takes images as an image source rather than a file name: these overloads let
    /// the document code add image files by name, read through ImageSharp.
    /// </summary>
    internal static class MigraDocImages
    {
        private static readonly object sync = new object();

        internal static ImageSource.IImageSource FromFile(string path)
        {
            lock (sync)
            {
                if (ImageSource.ImageSourceImpl == null)
                {
                    ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
                }
            }
            return ImageSource.FromFile(path);
        }

        public static Image AddImage(this Section section, string path)
        {
            return section.AddImage(FromFile(path));
        }

        public static Image AddImage(this Cell cell, string path)
        {
            return cell.AddImage(FromFile(path));
        }

        public static Image AddImage(this Paragraph paragraph, string path)
        {
            return paragraph.AddImage(FromFile(path));
        }
    }
}
