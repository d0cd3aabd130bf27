/*
 * Factory contract: MapSystemInputs turns one API input plus an array of
 * SystemConditionsOperatingMode values into a sequence of system inputs, and GetSystem builds the
 * compressor system.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Abstractions.SystemFactories;

public interface ISystemFactory<TApiInput, TSystemInput>
    where TApiInput : APIinput
    where TSystemInput :CompressorSystemInput
{
    IEnumerable<TSystemInput> MapSystemInputs(TApiInput apiInput, SystemConditionsOperatingMode[] conditionsAndModes);

    /// <summary>
    /// The returned system's output type is fixed to CompressorSystemOutput, while its input type
    /// follows TSystemInput.
    /// </summary>
    ICompressorRefrigerantSystem<TSystemInput, CompressorSystemOutput> GetSystem(TApiInput input, ProductRefrigerant productRefrigerant,
        IFluidData fluidData);
}
