/*
 * LiquidTemp 0, LiquidSubcooling 1 and VELVORA_GasCoolOutl 2, all implicit.
 */
namespace Tordalio
{
    public enum enLiqTempMode
    {
        LiquidTemp,
        LiquidSubcooling,
        VELVORA_GasCoolOutl
    };
}
