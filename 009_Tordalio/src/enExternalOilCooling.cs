namespace Tordalio
{
    /// <summary>
    /// Oil cooling control; value 1 is not used.
    /// </summary>
    public enum enExternalOilCooling
    {
        Auto = 0,
        MaxGasTemp = 2,
        OilInjectionTemp = 3
    }
}
