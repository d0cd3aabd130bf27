/*
 * Declares calculations for a compressor with an eco port, where the eco-position chamber pressure
 * and expansion-loss coefficient returned as a tuple are the matching inputs of
 * CalcEcoInletExpansion.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents;
public interface IEcoCompressorCalculations
{
    (double compressorChamberPressureAtEcoPosition, double expansionLossCoefficient) GetEcoChamberPressureAndExpansionLossCoefficient(IRefrigerantPoint inlet, IRefrigerantPoint ecoInlet, double volumetricRatioEco);
    IRefrigerantPoint CalcEcoInletExpansion(IFluidData fluidData, IRefrigerantPoint ecoInlet, double compressorChamberPressureAtEcoPosition, double crossSectionAreaMuffler, double crossSectionAreaEco, double expansionLossCoefficient);
    double GetIsentropicEfficiencyKappa(double ecoKappa, double inletKappa);
    /// <summary>
    /// Uses economizer data, pressure ratio and inlet kappa; its double result has the role of
    /// volumetricRatioEco above.
    /// </summary>
    double CalcVolumetricRatio(EconomizerData economizerData, double pressureRatio, double kappaAtCompressorInlet);
}
