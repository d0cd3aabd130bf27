/*
 * Builds the refrigerant system for one product and fans one API input out into per-mode system
 * inputs. GetSystem wraps a HELICOM compressor, evaporator, condenser and expansion valve in a
 * BasicSystem, each created through a resolver delegate. The compressor resolver looks up the
 * product's tuning by name in the catalog and passes the shared API client to the compressor.
 * MapSystemInputs copies the common settings, the HELICOM setup and the first user operating point
 * into one input per condition/mode pair.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.Abstractions.SystemFactories;
using Tordalio.Selection.Platform.HELICOM.Client;
using Tordalio.Selection.Platform.HELICOM.Compressor;
using Tordalio.Selection.Platform.HELICOM.Inputs;
using Tordalio.Selection.Platform.HELICOM.MockData;
using Tordalio.Selection.Platform.Systems;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.HELICOM.SystemFactories;

/// <summary>
/// Builds a <see cref="BasicSystem{TCompressor,TInput}"/> around a
/// <see cref="HelicomCompressor"/> seeded with the slider tuning, the conventional
/// evaporator / condenser / expansion-valve components, and the simulation HTTP client.
/// </summary>
public class HelicomSystemFactory : ISystemFactory<HelicomApiInput, HelicomCompressorSystemInput>
{
    /// <summary>
    /// The catalog and client are injected once and shared by every system this factory builds,
    /// since the compressor resolver closes over them.
    /// </summary>
    private readonly IHelicomProductRepository _productCatalog;
    private readonly IHelicomApiClient _apiClient;

    public HelicomSystemFactory(IHelicomProductRepository productCatalog, IHelicomApiClient apiClient)
    {
        _productCatalog = productCatalog;
        _apiClient = apiClient;
    }

    public ICompressorRefrigerantSystem<HelicomCompressorSystemInput, CompressorSystemOutput> GetSystem(HelicomApiInput input, ProductRefrigerant productRefrigerant, IFluidData fluidData)
    {
        return new BasicSystem<HelicomCompressor<HelicomCompressorSystemInput, CompressorSystemOutput>, HelicomCompressorSystemInput>(
            productRefrigerant,
            new CompressorResolver<HelicomCompressor<HelicomCompressorSystemInput, CompressorSystemOutput>, HelicomCompressorSystemInput>(
                (pr, fd, inlet, outlet, additionalInletPort) =>
                {
                    // The lookup runs when the resolver is invoked, not when GetSystem is called.
                    // An unknown product name therefore throws only once the system asks for its
                    // compressor.
                    var product = _productCatalog.FindByName(pr.Product.ProductName)
                                  ?? throw new InvalidOperationException(
                                      $"HELICOM tuning for product '{pr.Product.ProductName}' not found in mock catalog.");
                    return new HelicomCompressor<HelicomCompressorSystemInput, CompressorSystemOutput>(
                        pr, product.Tuning, _apiClient, inlet, outlet);
                }),
            new CondenserResolver(CondenserResolver),
            new EvaporatorResolver((inlet, outlet) => new SystemComponents.Evaporators.Evaporator(inlet, outlet, fluidData)),
            new ExpansionValveResolver(ExpansionValveResolver),
            fluidData);

        // The condenser and expansion valve need only their two points, whereas the evaporator
        // lambda above also captures fluidData.
        ICondenser CondenserResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet) =>
            new SystemComponents.Condensers.Condenser(inlet, outlet);

        IExpansionValve ExpansionValveResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet) =>
            new SystemComponents.ExpansionValves.ExpansionValve(inlet, outlet);
    }

    public IEnumerable<HelicomCompressorSystemInput> MapSystemInputs(HelicomApiInput apiInput, SystemConditionsOperatingMode[] conditionsAndModes)
    {
        // This is the default value when OperatingPoints is empty, and every mapped input shares
        // the same point.
        var userOperatingPoint = apiInput.OperatingPoints.FirstOrDefault();

        // Select is lazy: each enumeration builds fresh objects. For example, three condition/mode
        // pairs give three inputs that differ only in SystemConditions and OperatingMode.
        return conditionsAndModes.Select(cm => new HelicomCompressorSystemInput
        {
            Refrigerant = apiInput.RefrigerantData,
            ElectricGrid = apiInput.ElectricGrid,
            CompressorData = apiInput.CompressorData,
            FrequencyInverter = apiInput.FrequencyInverterConfig,
            Settings = apiInput.Settings,
            SystemConditions = cm.Conditions,
            SystemConfig = apiInput.SystemConfig with { OperatingMode = cm.Mode },
            UserOperatingPoint = userOperatingPoint,
            HelicomSetup = apiInput.HelicomSetup
        });
    }
}
