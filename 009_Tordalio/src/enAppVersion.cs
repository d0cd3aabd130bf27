/*
 * NominalData is 0 and Detailed is 1, so NominalData is the default value.
 */
namespace Tordalio
{
	public enum enAppVersion
	{
		NominalData = 0,
		Detailed    = 1
	};
}
