/*
 * Three implicit values, auto 0, horiz 1 and vert 2, so the default value is auto.
 */
namespace Tordalio
{
    public enum enAccOSDesign
    {
        auto,
        horiz,
        vert
    };
}
