namespace Tordalio
{
    /// <summary>
    /// Oil cooling control; value 1 is not used.
    /// </summary>
    public enum enExternalOilCooling
    {
        Auto = 0,
        MaxGasTemp = 2,
        OilInjectionTemp = 3,
        // water cooling: no temperature to store (read in 002's UILogicBase_Inputs)
        Water = 4
    }
}
