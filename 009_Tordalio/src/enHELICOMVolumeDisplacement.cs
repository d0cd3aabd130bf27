/*
 * Only Size0 (0) and Size5 (5) exist, and each value matches the digit in its name.
 */
namespace Tordalio
{
	public enum enHELICOMVolumeDisplacement
	{
		Size0     = 0,
		Size5     = 5   
    };
}
