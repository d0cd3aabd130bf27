/*
 * Conditions for a transcritical cycle, where the high side has no condensing state. Condensing
 * temperatures and subcooling are fixed at 0, and the condenser outlet point stands for the gas
 * cooler outlet. Superheat is worked out by the same formula as in the subcritical record, and
 * OptimizeHighPressure is a flag carried with the conditions.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;

namespace Tordalio.Selection.Platform.SystemConditions;

public record TranscriticalSystemConditions : ISystemConditions
{
    private IRefrigerantPoint condenserOutlet = null!;
    private IRefrigerantPoint compressorInlet = null!;
    private readonly double lowPressure;
    private readonly double highPressure;
    private readonly double evaporatingTemperature;
    private readonly double usefulSuperheat;
    private readonly bool optimizeHighPressure;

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

    /// <summary>
    /// This is 0 because nothing condenses, and ValidateSubcooling returns success for this type
    /// before comparing against it.
    /// </summary>
    public double CondensingTemperature => 0;

    public double CondensingBubbleTemperature => 0;

    public double EvaporatingBubbleTemperature => this.CompressorInlet.TBubble;

    public double UsefulSuperheat
    {
        get => this.usefulSuperheat;
        init => this.usefulSuperheat = value;
    }

    public double Subcooling => 0;

    /// <summary>
    /// An inlet at -25 with an evaporating temperature of -35 gives a superheat of 10.
    /// </summary>
    public double Superheat => this.CompressorInlet.Temperature - this.EvaporatingTemperature;

    /// <summary>
    /// Read live from the condenser outlet point, so it follows any reassignment of
    /// CondenserOutlet.
    /// </summary>
    public double GasCoolerOutletTemperature => this.CondenserOutlet.Temperature;

    public bool OptimizeHighPressure
    {
        get => this.optimizeHighPressure;
        init => this.optimizeHighPressure = value;
    }
}
