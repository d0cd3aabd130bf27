/*
 * Extends the basic conditions with a subcooler outlet point, an eco temperature difference and an
 * EcoMode, all required at initialisation. The derived subcooling and superheat still come only
 * from the base record's points.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Domain.Models;

namespace Tordalio.Selection.Platform.SystemConditions;

public record EcoSystemConditions: BasicSystemConditions
{
    private IRefrigerantPoint subcoolerOutlet = null!;
    private readonly double ecoTemperatureDifference;
    private readonly EcoMode ecoMode;

    public required IRefrigerantPoint SubcoolerOutlet
    {
        get => this.subcoolerOutlet;
        set => this.subcoolerOutlet = value;
    }

    public required double EcoTemperatureDifference
    {
        get => this.ecoTemperatureDifference;
        init => this.ecoTemperatureDifference = value;
    }

    public required EcoMode EcoMode
    {
        get => this.ecoMode;
        init => this.ecoMode = value;
    }
}
