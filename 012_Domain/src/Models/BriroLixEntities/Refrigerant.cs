namespace Domain.Models.BriroLixEntities;

public class Refrigerant
{
    public string Code { get; set; } = string.Empty;
    public bool HasSuperheatFactor { get; set; }
    /// <summary>
    /// Critical temperature in K (not stored).
    /// </summary>
    public double? CriticalTemperature { get; set; }
    /// <summary>
    /// Critical pressure in Pa (not stored).
    /// </summary>
    public double? CriticalPressure { get; set; }
}
