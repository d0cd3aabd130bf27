/*
 * Water is 0, PropylenGlykol 1 and EthylenGlyKol 2, an order unlike enCoolMedium, where
 * Ethylenglykol is 1.
 */
namespace Tordalio
{
	public enum enCoolant
	{
		Water           = 0,
        PropylenGlykol  = 1,
        EthylenGlyKol   = 2
    };
}
