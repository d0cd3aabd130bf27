using Domain.Limits;

namespace Domain.Models.BriroLixEntities;

/// <summary>
/// A compressor of the selection platform (table Products).
/// </summary>
public class Product
{
    public int Id { get; set; }
    public string ProductName { get; set; } = string.Empty;
    public Series Series { get; set; }
    public string? SeriesCode { get; set; }
    public string Module { get; set; } = string.Empty;
    public int MotorVersion { get; set; }
    public int NumberOfCylinders { get; set; }
    /// <summary>
    /// Geometric displacement in m³/h at the nominal speed.
    /// </summary>
    public double NominalDisplacement { get; set; }
    public int? NominalRPM { get; set; }
    public double? MinFrequency { get; set; }
    public double? MaxFrequency { get; set; }
    public double MaxPowerConsumptionAt50Hz { get; set; }
    public FrequencyInverterType FIType { get; set; }
    public bool SupportCapacityCalc { get; set; }
    public bool IsDeleted { get; set; }
    public bool UpdatedByDbGUI { get; set; }

    public int? CapacityRegulationId { get; set; }
    public virtual CapacityRegulation? CapacityRegulation { get; set; }

    public virtual ICollection<ProductRefrigerant> ProductRefrigerants { get; set; } = new List<ProductRefrigerant>();
    public virtual ICollection<EconomizerData> EconomizerData { get; set; } = new List<EconomizerData>();

    /// <summary>
    /// The limit region type of this product's motor version (not stored).
    /// </summary>
    public RegionType PartialMotorVersionRegionType => new RegionType.MotorVersion(MotorVersion);
}
