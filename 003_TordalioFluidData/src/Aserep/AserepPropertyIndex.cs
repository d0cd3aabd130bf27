namespace Tordalio.FluidData.Aserep
{
    /// <summary>
    /// Property codes passed to the native fluid_equation_type call.
    /// </summary>
    public enum AserepPropertyIndex
    {
        Temperature = 0,
        Pressure = 1,
        Specific_Volume = 2,
        Enthalpy = 3,
        Entropy = 4,
        EntropyGeneration = 5,
        CP = 6,
        Viscosity = 7,
        Conductivity = 8,
        Surface = 9
    }
}
