/*
 * V0 to V6 hold 0 to 6, each value equal to the digit in its name.
 */
namespace Tordalio
{
	public enum enHELICOMMotorVersion
	{
        V0 = 0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V5 = 5,
        V6 = 6
    };
}
