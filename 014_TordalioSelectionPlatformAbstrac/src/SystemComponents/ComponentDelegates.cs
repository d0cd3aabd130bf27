/*
 * Delegate types that build each system component from the refrigerant points passed in, so the
 * caller chooses which implementation to create at run time.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.AdditionalHeatExchangers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.GasCoolers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.PipeSplitter;
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents;

public delegate ICondenser CondenserResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet);

public delegate IEvaporator EvaporatorResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet);

/// <summary>
/// Unlike the other resolvers, this one also takes an EcoMode and a temperature difference, ahead
/// of three points that line up with ISubCooler's three point properties.
/// </summary>
public delegate ISubCooler SubCoolerResolver(
    EcoMode ecoMode,
    double temperatureDifference,
    IRefrigerantPoint inletFromCondenser,
    IRefrigerantPoint outletToExpansionValve,
    IRefrigerantPoint outletToCompressor);

public delegate IGasCooler GasCoolerResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet);

public delegate IExpansionValve ExpansionValveResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet);

/// <summary>
/// The third parameter lines up with IPipeSplitter.OutletCompressor, and the first two with the
/// inherited inlet and outlet.
/// </summary>
public delegate IPipeSplitter PipeSplitterResolver(
    IRefrigerantPoint inlet,
    IRefrigerantPoint outlet,
    IRefrigerantPoint outletToCompressor);
