/*
 * Constant nominal voltages by grid frequency: 400 at 50 Hz, 460 at 60 Hz.
 */
namespace Tordalio.Selection.Platform.Utils
{
    public static class NominalVoltageConstants
    {
        public const double For50Hz = 400;
        public const double For60Hz = 460;
    }
}
