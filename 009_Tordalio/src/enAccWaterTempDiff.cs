/*
 * Auto is 0 and Manual is 1, so default(enAccWaterTempDiff) is Auto.
 */
namespace Tordalio
{
	public enum enAccWaterTempDiff
	{
		Auto		= 0,
		Manual		= 1,
	};
}
