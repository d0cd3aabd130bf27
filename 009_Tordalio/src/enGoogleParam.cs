/*
 * undefined is 0 and the default, and the utm_ members take 1 to 3.
 */
namespace Tordalio
{
	public enum enGoogleParam
	{
		undefined       = 0,
		utm_source      = 1,
		utm_campaign    = 2,
		utm_medium      = 3
    };
}
