/*
 * FixedPowerFrequence is 0 and the default value; the three VSD members take 1 to 3.
 */
namespace Tordalio
{
    public enum enAcpMotorSetting
    {
        FixedPowerFrequence = 0,
        VSD_25_60 = 1,
        VSD_20_70 = 2,
        VSD_25_50 = 3
    };
}
