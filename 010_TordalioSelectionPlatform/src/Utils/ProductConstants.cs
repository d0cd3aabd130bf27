/*
 * String fragments used as a propane infix and a series prefix.
 */
namespace Tordalio.Selection.Platform.Utils;

public static class ProductConstants
{
    public const string PropaneInfix = "P-";
    public const string EcolineSeriesPrefix = "Ecoline"; // transcritical series
}
