/*
 * Points A to F take 1 to 6, and each _cr variant adds 10, so C_cr is 3 + 10 = 13.
 */
namespace Tordalio
{
	public enum enAccOpPoints
	{
		Auto		= 0,
		A			= 1,
		A_cr		= 11,
		B			= 2,
		B_cr		= 12,
		C			= 3,
		C_cr		= 13,
		D			= 4,
		D_cr		= 14,
		E			= 5,
		E_cr		= 15,
		F			= 6,
		F_cr		= 16
    };
}
