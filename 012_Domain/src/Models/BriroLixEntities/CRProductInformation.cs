namespace Domain.Models.BriroLixEntities;

/// <summary>
/// The mechanical capacity steps a product (group) offers, e.g. "25;50;75;100".
/// </summary>
public class CRProductInformation
{
    public string Id { get; set; } = string.Empty;
    public string AvailableCapacitySteps { get; set; } = string.Empty;
    public bool IsDeleted { get; set; }

    /// <summary>
    /// True when the given capacity step (in %) is none of the available mechanical steps, so it
    /// can only be reached by variable stepping.
    /// </summary>
    public bool IsVaristep(string capacityStep) =>
        !AvailableCapacitySteps
            .Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Contains(capacityStep.Trim());
}
