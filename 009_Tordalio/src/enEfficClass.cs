/*
 * Undefined is 0, then IE2 is 2 and IE3 is 3, matching their names; no member has the value 1.
 */
namespace Tordalio
{
	public enum enEfficClass
	{
        Undefined   = 0,
		IE2	        = 2,
        IE3         = 3
    };
}
