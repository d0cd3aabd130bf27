/*
 * Each value equals the number in its name, and IP55_66 joins both numbers as 5566.
 */
namespace Tordalio
{
	public enum enAccIP
	{
		IP20     =   20,
        IP23     =   23,
		IP44     =   44,
        IP55     =   55,
		IP66     =   66,
        IP55_66  = 5566,
    };
}
