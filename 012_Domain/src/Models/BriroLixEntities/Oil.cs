namespace Domain.Models.BriroLixEntities;

public class Oil
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Abbreviation { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    /// <summary>
    /// Letter appended to a product name for this oil; null for oils without one.
    /// </summary>
    public char? CompressorSuffix { get; set; }
}
