/*
 * Shared keys for x and y coordinates, and the modules whose diagrams get special handling.
 */
namespace API.Utils;

using System.Collections.Generic;
using Tordalio;

public static class LimitConstants
{
    public const string PointX = "x";
    public const string PointY = "y";
    public static List<enModulID> SpecialDiagramModules = new List<enModulID>()
    {
        enModulID.eModulM,
        enModulID.eModulK,
        enModulID.eModulL
    };
}
