namespace Tordalio.FluidData.RefrigerantPoint
{
    /// <summary>
    /// Represents a fluid property. Used for making calculations optional, i.e only recalculate properties when needed
    /// </summary>
    internal interface IFluidProperty
    {
        double? Value { get; set; }
        /// <summary>
        /// True once Value holds a result that has not been reset.
        /// </summary>
        bool IsUpdated { get; }
        /// <summary>
        /// Clears the value so the next read recomputes it.
        /// </summary>
        void Reset();
    }
}
