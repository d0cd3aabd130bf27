/*
 * Values run from 0 to 6 in order and then jump to 11 and 21; casting any other integer still
 * compiles but names no member.
 */
namespace Tordalio
{
	public enum enCoolMedium
	{
		Wasser			= 0,
        Ethylenglykol	= 1,
		Propylenglykol	= 2,
		CaCl2	        = 3,
        Tyxofit         = 4,
		Temper20		= 5,
        Temper40        = 6,
		AntifrogenN     = 11,
        AntifrogenL     = 21
	};
}
