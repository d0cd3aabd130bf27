namespace Domain.Models.BriroLixEntities;

/// <summary>
/// Economizer port geometry of a product; the subtypes share one table (column EconomizerType).
/// </summary>
public class EconomizerData
{
    public int Id { get; set; }
    public int ProductId { get; set; }
    public string EconomizerType { get; set; } = string.Empty;
    public double EcoVolumetricRatio { get; set; }
    /// <summary>
    /// Diameters in m.
    /// </summary>
    public double MufflerDiameter { get; set; }
    public double EcoBoreDiameter { get; set; }
    public int EcoBoreCount { get; set; }
    /// <summary>
    /// Built-in volume ratio and its bounds; the eco compressor calculations read them through
    /// this base type, the standard economizer rows carry them.
    /// </summary>
    public double InternalVolumetricRatio { get; set; }
    public double? MinVolumetricRatio { get; set; }
    public double? MaxVolumetricRatio { get; set; }
}

public class StandardEconomizerData : EconomizerData
{
    public int CR { get; set; }
    public double PowerConsumptionCoefficient { get; set; }
}

public class CSVEconomizerData : EconomizerData
{
    public double PressureRatio { get; set; }
    public double InternalVolumetricRatioForLowPressureRatio { get; set; }
    public double InternalVolumetricRatioForHighPressureRatio { get; set; }
    public double PowerConsumptionCoefficientForLowPressureRatio { get; set; }
    public double PowerConsumptionCoefficientForHighPressureRatio { get; set; }
}
