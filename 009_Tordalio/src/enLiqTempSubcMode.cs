/*
 * Four implicit values from 0 to 3, with LiquidTempSC as 0 and the default.
 */
namespace Tordalio
{
    public enum enLiqTempSubcMode
    {
        LiquidTempSC,
        LiquidSubcSC,
        HSCS_Auto,
        HSCS_DeltaTEco
    }
}
