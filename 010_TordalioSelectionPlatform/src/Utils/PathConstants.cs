/*
 * Relative folder paths for data files; the first uses Windows backslash separators.
 */
namespace Tordalio.Selection.Platform.Utils;

public static class PathConstants
{
    public const string BnpDatFilesPath = "LegacyCode\\DatFiles";
    public const string AserepLibPath = "FluidData";
}
