using Tordalio;

namespace DRATAREN.Utils;

public static class LimitConstants
{
	public const string PointX = "x";
	public const string PointY = "y";

	public static List<enModulID> SpecialDiagramModules = new()
	{
		enModulID.ModulID_9000,
		enModulID.ModulID_8000,
		enModulID.ModulID_7000
	};
}
