/*
 * Gives the other family's version of the economiser formulas. The eco-port chamber pressure and
 * loss coefficient come from suction conditions. The eco inlet expands in two stages, first
 * through a muffler and then through the eco bore. The suction kappa drives isentropic efficiency,
 * and the volumetric ratio is fitted to the pressure ratio when bounds are known.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Utils;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.CS.Eco;

public class CSWEcoCompressorCalculations : IEcoCompressorCalculations
{
    public (double, double) GetEcoChamberPressureAndExpansionLossCoefficient(IRefrigerantPoint inlet, IRefrigerantPoint ecoInlet,
        double volumetricRatioEco)
    {
        // Uses the suction kappa and applies the mass-flow factor before the loss coefficient, so
        // the coefficient sees the raised pressure. Suction 2, ratio 2 and kappa 1 give 4; an eco
        // flow of half the suction flow then gives 4 × 1.25 = 5.
        var chamberPressureAtEcoPosition = inlet.Pressure *
                                           Math.Pow(volumetricRatioEco, inlet.Kappa) *
                                           (2 + ecoInlet.MassFlow / inlet.MassFlow) / 2;
        var expansionLossCoefficient =
        EcoCalculationsUtil.CalcExpansionLossCoef(chamberPressureAtEcoPosition, ecoInlet.Pressure, Compressor.EcoCompressorCSH3_CSW.LossCoefficients);

        return (chamberPressureAtEcoPosition, expansionLossCoefficient);
    }

    public IRefrigerantPoint CalcEcoInletExpansion(IFluidData fluidData, IRefrigerantPoint ecoInlet,
        double averageChamberPressure, double crossSectionAreaMuffler, double crossSectionAreaEco, double expansionLossCoefficient)
    {
        // The muffler stage's result becomes the eco bore stage's input, and both stages use the
        // same loss coefficient.
        var pointAfterMuffler = EcoCalculationsUtil.CalcEcoBoreExpansion(fluidData, ecoInlet,
            crossSectionAreaMuffler, expansionLossCoefficient);
        
        return EcoCalculationsUtil.CalcEcoBoreExpansion(fluidData, pointAfterMuffler, crossSectionAreaEco, expansionLossCoefficient);
    }
    
    public double GetIsentropicEfficiencyKappa(double ecoKappa, double inletKappa) => inletKappa;
    
    public double CalcVolumetricRatio(
        EconomizerData economizerData, 
        double pressureRatio, 
        double kappaAtCompressorInlet)
    {
        // If either bound is missing, the fixed internal ratio is used unchanged.
        if (!economizerData.MinVolumetricRatio.HasValue || !economizerData.MaxVolumetricRatio.HasValue)
        {
            return economizerData.InternalVolumetricRatio;
        }
        
        // 1 / (1/π)^(1/κ) equals π^(1/κ), the volume ratio whose isentropic compression reproduces
        // the pressure ratio. A pressure ratio of 4 with κ = 2 gives 2, which is then clamped into
        // [min, max].
        return Math.Clamp(1 / (Math.Pow(1.0 / pressureRatio, 1.0 / kappaAtCompressorInlet)),
            economizerData.MinVolumetricRatio.Value, economizerData.MaxVolumetricRatio.Value);
    }
}
