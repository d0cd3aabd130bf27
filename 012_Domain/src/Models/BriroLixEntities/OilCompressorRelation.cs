namespace Domain.Models.BriroLixEntities;

/// <summary>
/// Which oil a module / series uses with a refrigerant for an oil application.
/// </summary>
public class OilCompressorRelation
{
    public int Id { get; set; }
    public string Module { get; set; } = string.Empty;
    public string Series { get; set; } = string.Empty;
    public string Refrigerant { get; set; } = string.Empty;
    public string OilApplication { get; set; } = string.Empty;

    public string OilId { get; set; } = string.Empty;
    public virtual Oil Oil { get; set; } = null!;
}
