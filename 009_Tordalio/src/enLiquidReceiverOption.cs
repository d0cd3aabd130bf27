/*
 * Auto is 0 and the default, followed by CoolingPower 1 and RefrigerantMass 2.
 */
namespace Tordalio
{
    public enum enLiquidReceiverOption
    {
        Auto            = 0,
        CoolingPower    = 1,
        RefrigerantMass = 2
    };
}
