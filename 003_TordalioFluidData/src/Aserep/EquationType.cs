namespace Tordalio.FluidData.Aserep
{
    /// <summary>
    /// Equation type returned by the native fluid_equation_type call; IdealGas means the fluid has
    /// no liquid or two-phase equations of its own.
    /// </summary>
    public enum EquationType
    {
        IdealGas = 1
    }
}
