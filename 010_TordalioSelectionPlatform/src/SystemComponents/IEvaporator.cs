/*
 * Declares an evaporator component and its resolver delegate from inlet and outlet points. Unlike
 * the condenser and the expansion valve, its Run takes the system conditions.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;

namespace Tordalio.Selection.Platform.SystemComponents
{
    public delegate Evaporators.IEvaporator EvaporatorResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet);
}

namespace Tordalio.Selection.Platform.SystemComponents.Evaporators
{
    public interface IEvaporator : IComponent
    {
        double Capacity { get; set; }
        
        void Run(SystemConditions systemConditions);
         
        void WriteOutput(CompressorSystemOutput output);
    }
}
