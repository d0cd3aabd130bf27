/*
 * Evaporator contract where, unlike the condenser and gas cooler, Run takes a useful superheat
 * value.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents.Evaporators;

public interface IEvaporator : IComponent
{
    double Capacity { get; set; }

    void Run(double usefulSuperheat);

    void WriteOutput(CompressorSystemOutput output);
}
