namespace Domain.Models.BriroLixEntities;

/// <summary>
/// How a product regulates its capacity.
/// </summary>
public class CapacityRegulation
{
    public int Id { get; set; }
    public CRType? Type { get; set; }
    /// <summary>
    /// Lowest capacity regulation step in %, where the type has one.
    /// </summary>
    public int? Min { get; set; }
    public bool IsDeleted { get; set; }

    public string CRProductInformationId { get; set; } = string.Empty;
    public virtual CRProductInformation? CRProductInformation { get; set; }
}
