/*
 * Operating conditions for a subcritical cycle: a condenser outlet point and a compressor inlet
 * point, plus pressures, temperatures and useful superheat. Bubble temperatures, subcooling and
 * superheat are computed on each read from the two points. Because those points are settable, the
 * derived values follow any reassignment of them.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;

namespace Tordalio.Selection.Platform.SystemConditions;

public record BasicSystemConditions : ISystemConditions
{
    /// <summary>
    /// The null! initialisers only silence nullability warnings, and the required properties make
    /// callers set both points.
    /// </summary>
    private IRefrigerantPoint condenserOutlet = null!;
    private IRefrigerantPoint compressorInlet = null!;
    private readonly double lowPressure;
    private readonly double highPressure;
    private readonly double evaporatingTemperature;
    private readonly double condensingTemperature;
    private readonly double usefulSuperheat;

    public required IRefrigerantPoint CondenserOutlet
    {
        get => this.condenserOutlet;
        set => this.condenserOutlet = value;
    }

    public required IRefrigerantPoint CompressorInlet
    {
        get => this.compressorInlet;
        set => this.compressorInlet = value;
    }

    public double LowPressure
    {
        get => this.lowPressure;
        init => this.lowPressure = value;
    }

    public double HighPressure
    {
        get => this.highPressure;
        init => this.highPressure = value;
    }

    public double EvaporatingTemperature
    {
        get => this.evaporatingTemperature;
        init => this.evaporatingTemperature = value;
    }

    public double CondensingTemperature
    {
        get => this.condensingTemperature;
        init => this.condensingTemperature = value;
    }

    public double CondensingBubbleTemperature => this.CondenserOutlet.TBubble;

    public double EvaporatingBubbleTemperature => this.CompressorInlet.TBubble;

    public double UsefulSuperheat
    {
        get => this.usefulSuperheat;
        init => this.usefulSuperheat = value;
    }

    /// <summary>
    /// Bubble temperature minus outlet temperature, so a bubble point of 40 and an outlet of 35
    /// give 5, and an outlet warmer than the bubble point gives a negative value.
    /// </summary>
    public double Subcooling => this.CondensingBubbleTemperature - this.CondenserOutlet.Temperature;

    /// <summary>
    /// Inlet temperature minus the stored evaporating temperature, so an inlet of 10 at an
    /// evaporating temperature of 0 gives 10.
    /// </summary>
    public double Superheat => this.CompressorInlet.Temperature - this.EvaporatingTemperature;
}
