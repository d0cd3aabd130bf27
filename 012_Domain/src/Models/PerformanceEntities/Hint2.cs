namespace Domain.Models.PerformanceEntities;

/// <summary>
/// Hint2 involved in printed PDF Reports
/// </summary>
public class Hint2 {
    // All non-nullable
    public required int Id { get; set; }
    /// <summary>
    /// Both the Id and the HintID have to be set when the object is created.
    /// </summary>
    public required int HintID { get; set; }
}
