namespace Domain.Models.BriroLixEntities;

/// <summary>
/// The limit map of one product refrigerant for one operating mode, user mode and CR step.
/// </summary>
public class LimitsData
{
    public int Id { get; set; }
    public int ProductId { get; set; }
    public string RefrigerantCode { get; set; } = string.Empty;
    public OperatingMode OperatingMode { get; set; }
    public UserMode UserMode { get; set; }
    public int CrStep { get; set; }
    public string LimitsFilenameId { get; set; } = string.Empty;

    public virtual ProductRefrigerant ProductRefrigerant { get; set; } = null!;
    public virtual List<LimitsRegions> LimitsRegions { get; set; } = new();
}
