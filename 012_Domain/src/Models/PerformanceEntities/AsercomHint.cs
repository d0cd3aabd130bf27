namespace Domain.Models.PerformanceEntities;

/// <summary>
/// Hint-Table from WB-DB-Asercom Server (Also Performance)
/// </summary>
public class AsercomHint
{
    // All non-nullable
    public required int Id { get; set; }
    /// <summary>
    /// Every member is required, so none of them can be left unset at creation.
    /// </summary>
    public required string Refrigerant { get; set; }
    public required int Hint1ID { get; set; }
}
