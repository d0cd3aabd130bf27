/*
 * Shared names for the point coordinates "x"/"y" and the module IDs treated as special diagram
 * modules.
 */
using Tordalio;

namespace DRATAREN.Utils;

public static class LimitConstants
{
	public const string PointX = "x";
	public const string PointY = "y";

	public static List<enModulID> SpecialDiagramModules = new()
	{
		enModulID.SQD,
		enModulID.CO2,
		enModulID.ACP
	};
}
