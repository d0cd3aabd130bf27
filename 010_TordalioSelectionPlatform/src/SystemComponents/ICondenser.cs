/*
 * Declares a condenser component with a capacity, a parameterless Run and a WriteOutput into the
 * system output, plus a resolver delegate that builds it from inlet and outlet points.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;

namespace Tordalio.Selection.Platform.SystemComponents
{
    public delegate Condensers.ICondenser CondenserResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet);
}

namespace Tordalio.Selection.Platform.SystemComponents.Condensers
{
    public interface ICondenser : IComponent
    {
        double Capacity { get; set; }

        void Run();

        void WriteOutput(CompressorSystemOutput output);
    }
}
