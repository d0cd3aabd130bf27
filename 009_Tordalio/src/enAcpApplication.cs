/*
 * All is 0 and therefore the default, followed by MediumTemperature 1 and LowTemperature 2.
 */
namespace Tordalio
{
	public enum enAcpApplication
	{
		All               = 0,
		MediumTemperature = 1,
		LowTemperature    = 2
    };
}
