/*
 * Kupplung is 0 and Riemen is 1, so the default is Kupplung.
 */
namespace Tordalio
{
	public enum enDriveType
	{
		Kupplung	= 0,
        Riemen		= 1
    };
}
