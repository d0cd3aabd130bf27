/*
 * A named polygon made of a region type label and its corner points; the empty constructor starts
 * both as non-null.
 */
namespace DRATAREN.DTOs;

public record CustomDiagramRegion
{
    public CustomDiagramRegion()
    {
        RegionType = String.Empty;
        Points = new List<CornerPoint>();
    }

    public CustomDiagramRegion(String regionType, List<CornerPoint> cornerPoints)
    {
        RegionType = regionType;
        Points = cornerPoints;
    }

    public String RegionType { get; set; }

    public List<CornerPoint> Points { get; set; }
}
