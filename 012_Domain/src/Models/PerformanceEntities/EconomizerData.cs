namespace Domain.Models.PerformanceEntities;

/// <summary>
/// Economizer data can be relevant for Intermediate Temperature calc with vapor injection.
/// </summary>
public class EconomizerData
{
    /// <summary>
    /// Id is init-only. Unlike the CSV form, Neco is a double here.
    /// </summary>
    public int Id { get; init; }
    public double CR { get; set; }
    public double VI { get; set; }
    public double Cel { get; set; }
    public double Vieco { get; set; }
    public double Dmuff { get; set; }
    public double Deco { get; set; }
    public double Neco { get; set; }
}
