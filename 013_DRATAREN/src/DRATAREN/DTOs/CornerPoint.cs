/*
 * Mutable record for one x,y corner of a diagram region.
 */
namespace DRATAREN.DTOs;

public record CornerPoint
{
    public CornerPoint(double x, double y)
    {
        X = x;
        Y = y;
    }

    public double X { get; set; }

    public double Y { get; set; }
}
