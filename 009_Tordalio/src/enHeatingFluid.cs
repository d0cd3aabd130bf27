/*
 * The codes are not sequential and Other is 9999; no member is 0, so default(enHeatingFluid) names
 * no fluid, and a new member needs a code not already taken.
 */
namespace Tordalio
{
	public enum enHeatingFluid
	{
		Other			=  9999,
		Wasser			=     1,
		Ethanol			=    13,
		Ethylenglykol	=    14,
		Methanol		=  5139,
        Propylenglykol	=    15,
        HyCool          =  2004,
        Syltherm800     =   143,
        DowthermJ       =   141,
        CaCl2	        =     4,
        Freezium        =  2000
	};
}
