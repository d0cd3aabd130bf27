/*
 * Drives the diagram library through its public types: settings built from fill, line and font
 * themes, two overlapping closed squares as limit data, and a virtual diagram that renders them to
 * a bitmap. Pixel colours are read back at data points mapped through the diagram rectangle, so
 * the checks follow whatever scaling the diagram chose. Style files are saved and loaded, once
 * also through a DataContract copy, and a file holding a foreign theme type must be refused.
 * QueryDiagram runs against a .diagram and .style pair on disk.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GalreVel;

namespace GalreVel.Tests;

public class LimitDiagramTests
{
    // Style: background fill 0 (light yellow), region fills 1 (red) and 2 (blue), line 1, axis font 0.
    private static LimitDiagramSettings MakeSettings()
    {
        var settings = new LimitDiagramSettings();
        settings.Style.FillThemes.Add(new FillColorTheme { Id = 0, Description = "$Diagrammhintergrund", Color = Color.LightYellow });
        settings.Style.FillThemes.Add(new FillColorTheme { Id = 1, Description = "A", Color = Color.Red });
        settings.Style.FillThemes.Add(new FillColorTheme { Id = 2, Description = "B", Color = Color.Blue });
        settings.Style.LineThemes.Add(new LineTheme { Id = 1, Description = "L", Color = Color.Black });
        settings.Style.FontThemes.Add(new FontTheme { Id = 0, Description = "$Achsenbeschriftung" });
        return settings;
    }

    /// <summary>
    /// The corners go around the rectangle in order, so the polygon does not cross itself; closed
    /// is set because the query only considers closed regions.
    /// </summary>
    private static RegionData Square(int fill, float x0, float y0, float x1, float y1) => new RegionData
    {
        closed = true, fillStyle = fill, lineStyle = 1,
        points = { new PointF(x0, y0), new PointF(x1, y0), new PointF(x1, y1), new PointF(x0, y1) },
    };

    // A new LimitData spans x -50..20 and y 0..70; the regions avoid the grid lines at multiples of 10.
    private static LimitData MakeData()
    {
        var data = new LimitData();
        data.regions.Add(Square(1, -45, 15, -25, 35));
        // The squares overlap on x -30..-25, so for a point there the list order decides which
        // region answers.
        data.regions.Add(Square(2, -30, 15, -5, 35));
        return data;
    }

    /// <summary>
    /// Maps data coordinates linearly into RectDiag. With the default span x -50..20, x = -38 lands
    /// 12/70 of the width right of Left. y is counted up from Bottom because bitmap rows grow
    /// downward, and the int cast truncates.
    /// </summary>
    private static Point Pixel(VirtualLimitDiagram vld, LimitData d, float x, float y) => new Point(
        (int)(vld.RectDiag.Left + (x - d.XMin) / (d.XMax - d.XMin) * vld.RectDiag.Width),
        (int)(vld.RectDiag.Bottom - (y - d.YMin) / (d.YMax - d.YMin) * vld.RectDiag.Height));

    [Fact]
    public void Draw_PaintsRegionsBackgroundAndMarkerOnBitmapOfAskedSize()
    {
        var settings = MakeSettings();
        settings.Marker[0].Show = true;
        settings.Marker[0].Position = new PointF(5, 45);
        var data = MakeData();
        data.SetDefaultStyles(settings);
        var vld = new VirtualLimitDiagram(settings);

        using Bitmap bmp = vld.Draw(data, 450, 250);

        Assert.Equal(new Size(450, 250), bmp.Size);
        // The samples sit inside only the red square, inside only the blue one, and clear of both
        // squares; none lies on a grid line at a multiple of 10.
        Point red = Pixel(vld, data, -38, 25), blue = Pixel(vld, data, -12, 25);
        Point bg = Pixel(vld, data, 13, 55), marker = Pixel(vld, data, 5, 45);
        Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(red.X, red.Y).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(blue.X, blue.Y).ToArgb());
        Assert.Equal(Color.LightYellow.ToArgb(), bmp.GetPixel(bg.X, bg.Y).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(marker.X, marker.Y).ToArgb());
        Assert.True(vld.RectDiag.Left > 0 && vld.RectDiag.Bottom < 250, "axes and scale leave room around the diagram");
    }

    // The callers read the style from a .style file and copy the settings through a DataContract
    // round trip before drawing; fonts and markers must survive both.
    [Fact]
    public void Draw_WorksWithStyleFileSettingsCopiedThroughDataContract()
    {
        string style = Path.Combine(Directory.CreateTempSubdirectory().FullName, "LimitEditor.style");
        Assert.True(MakeSettings().SaveStyleFile(style));
        var loaded = new LimitDiagramSettings();
        Assert.True(loaded.LoadStyleFile(style));
        var serializer = new DataContractSerializer(typeof(LimitDiagramSettings));
        using var ms = new MemoryStream();
        serializer.WriteObject(ms, loaded);
        ms.Position = 0;
        // The copy, not the loaded settings, feeds the diagram, so the themes must survive the
        // DataContract pass for red to appear.
        var copy = (LimitDiagramSettings)serializer.ReadObject(ms)!;
        var data = MakeData();
        data.SetDefaultStyles(copy);
        var vld = new VirtualLimitDiagram(copy);

        using Bitmap bmp = vld.Draw(data, 450, 250);

        Point red = Pixel(vld, data, -38, 25);
        Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(red.X, red.Y).ToArgb());
    }

    /// <summary>
    /// SerializableAttribute is not inherited, so the subclass needs its own to be written at all.
    /// Because the save succeeds, the refusal can only come from the load.
    /// </summary>
    [Serializable]
    private class OtherFillTheme : FillColorTheme { }

    // A style file may hold only the style types; a theme of any other type refuses the whole file.
    [Fact]
    public void LoadStyleFile_RefusesAFileHoldingATypeOutsideTheStyles()
    {
        string style = Path.Combine(Directory.CreateTempSubdirectory().FullName, "LimitEditor.style");
        var settings = MakeSettings();
        settings.Style.FillThemes.Add(new OtherFillTheme { Id = 3, Description = "C" });
        Assert.True(settings.SaveStyleFile(style));

        Assert.False(new LimitDiagramSettings().LoadStyleFile(style));
    }

    // The first closed region in list order that holds the point names the answer.
    [Theory]
    [InlineData(-40f, 20f, DiagramQueryResult.Ok, "1")]
    [InlineData(-10f, 20f, DiagramQueryResult.Ok, "2")]
    [InlineData(-27f, 20f, DiagramQueryResult.Ok, "1")]
    [InlineData(10f, 50f, DiagramQueryResult.OutOfRange, "error")]
    public void QueryDiagram_FindsFirstClosedRegionHoldingThePoint(float x, float y, DiagramQueryResult expected, string expectedRegion)
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        Assert.True(MakeSettings().SaveStyleFile(Path.Combine(dir, "LimitEditor.style")));
        // QueryDiagram gets the path without an extension, so both the .diagram file and the
        // .style file are written into the same folder first.
        using (var fs = File.Create(Path.Combine(dir, "plant.diagram")))
            new BinaryFormatter().Serialize(fs, MakeData());

        // (-27, 20) lies in both squares and gets "1" from the earlier one; (10, 50) lies outside
        // both and gives OutOfRange with "error" as the region.
        DiagramQueryResult result = LimitData.QueryDiagram(x, y, Path.Combine(dir, "plant"), out string region);

        Assert.Equal(expected, result);
        Assert.Equal(expectedRegion, region);
    }
}
