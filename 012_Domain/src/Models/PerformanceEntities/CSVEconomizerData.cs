namespace Domain.Models.PerformanceEntities;

/// <summary>
/// Derived Data from project files is created w/ columns and values exactly as parsed.
/// </summary>
public class CSVEconomizerData
{
    /// <summary>
    /// Id is init-only. Every other value can be overwritten after parsing.
    /// </summary>
    public int Id { get; init; }

    public double Pisw { get; set; }

    public double Vile { get; set; }

    public double Vigr { get; set; }

    public double Celle { get; set; }

    public double Celgr { get; set; }

    public double Vieco { get; set; }

    public double Dmuff { get; set; }

    public double Deco { get; set; }

    public int Neco { get; set; }
}
