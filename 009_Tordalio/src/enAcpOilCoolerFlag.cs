/*
 * Two choices, OutletTemp 0 and Volume 1, with OutletTemp as the default value.
 */
namespace Tordalio
{
    public enum enAcpOilCoolerFlag
    {
        OutletTemp = 0,
        Volume = 1,
    };
}
