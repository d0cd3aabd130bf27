namespace Tordalio.FluidData.Aserep
{
    /// <summary>
    /// Fluid area codes passed to the native fluid_equation_type call: the liquid region below the
    /// saturation line and the two-phase region reached by pressure (or temperature) and quality.
    /// </summary>
    public enum EquationID
    {
        L_Less_Index = 1,
        P_x_Index = 2
    }
}
