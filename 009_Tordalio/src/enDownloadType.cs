/*
 * undefined is 0 and the default, followed by doc 1, cad 2 and cadid 3.
 */
namespace Tordalio
{
	public enum enDownloadType
	{
		undefined   = 0,
		doc         = 1,
        cad         = 2,
        cadid       = 3
    };
}
