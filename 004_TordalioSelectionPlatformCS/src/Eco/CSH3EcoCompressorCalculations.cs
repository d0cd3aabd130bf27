/*
 * Supplies the economiser formulas for this compressor family. It gives the chamber pressure at
 * the eco port with a loss coefficient, and the expansion of the eco vapour through its bore. It
 * also picks the kappa used for isentropic efficiency and returns the volumetric ratio, taken
 * directly from the economiser data.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Utils;
using Tordalio.FluidData.RefrigerantPoint;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.CS.Eco;

public class CSH3EcoCompressorCalculations : IEcoCompressorCalculations
{
    public (double, double) GetEcoChamberPressureAndExpansionLossCoefficient(IRefrigerantPoint inlet,
        IRefrigerantPoint ecoInlet, double volumetricRatioEco)
    {
        // Isentropic compression from suction pressure over the eco volumetric ratio, using the
        // eco inlet's kappa rather than the suction kappa.
        var pressureInEcoChamber = inlet.Pressure *
                                   Math.Pow(volumetricRatioEco, ecoInlet.Kappa);
        // Raises the pressure by half the eco-to-suction mass flow ratio: an eco flow of 0.2 times
        // suction flow gives a factor of (2 + 0.2) / 2 = 1.1.
        var chamberPressureAtEcoPosition = pressureInEcoChamber * (2 + ecoInlet.MassFlow / inlet.MassFlow) / 2;
        // The loss coefficient uses the unraised chamber pressure, not the value returned first.
        var expansionLossCoefficient =
            EcoCalculationsUtil.CalcExpansionLossCoef(pressureInEcoChamber, ecoInlet.Pressure, Compressor.EcoCompressorCSH3_CSW.LossCoefficients);

        return (chamberPressureAtEcoPosition, expansionLossCoefficient);
    }

    public IRefrigerantPoint CalcEcoInletExpansion(IFluidData fluidData, IRefrigerantPoint ecoInlet,
        double compressorChamberPressureAtEcoPosition,
        double averageChamberPressure, double crossSectionAreaEco, double expansionLossCoefficient)
    {
        var vaporPointEco  = new RefrigerantPoint(new VaporFluidFunctions(fluidData))
        {
            MassFlow = ecoInlet.MassFlow,
        };

        // Takes nine tenths of the mean of eco and chamber pressure, plus 0.75. Eco 10 and chamber
        // 8 give (9 × 9 + 7.5) / 10 = 8.85.
        var vaporPointEcoPressureCoefficient = (9 * (ecoInlet.Pressure + compressorChamberPressureAtEcoPosition) / 2 + 7.5) / 10;
        vaporPointEco.UpdateByPressureAndEnthalpy(vaporPointEcoPressureCoefficient, ecoInlet.Enthalpy);

        return EcoCalculationsUtil.CalcEcoBoreExpansion(fluidData, vaporPointEco, crossSectionAreaEco, expansionLossCoefficient);
    }

    /// <summary>
    /// Uses the eco kappa and ignores the inlet kappa.
    /// </summary>
    public double GetIsentropicEfficiencyKappa(double ecoKappa, double inletKappa) => ecoKappa;

    public double CalcVolumetricRatio(
        EconomizerData economizerData, 
        double pressureRatio, 
        double kappaAtCompressorInlet)
    {
        return economizerData.InternalVolumetricRatio;
    }
}
