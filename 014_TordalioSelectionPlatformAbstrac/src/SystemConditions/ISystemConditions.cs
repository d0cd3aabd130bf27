/*
 * Read-only view of a system's operating state: two refrigerant points, low and high pressure, and
 * temperature, superheat and subcooling values; there are no setters, so implementations decide
 * how these are filled.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;

namespace Tordalio.Selection.Platform.Abstractions.SystemConditions;

public interface ISystemConditions
{
    IRefrigerantPoint CondenserOutlet { get; }

    IRefrigerantPoint CompressorInlet { get; }

    double LowPressure { get; }

    double HighPressure { get; }

    double EvaporatingTemperature { get; }

    double CondensingTemperature { get; }

    double CondensingBubbleTemperature { get; }
    double EvaporatingBubbleTemperature { get; }

    double UsefulSuperheat { get; }

    double Subcooling { get; }

    double Superheat { get; }
}
