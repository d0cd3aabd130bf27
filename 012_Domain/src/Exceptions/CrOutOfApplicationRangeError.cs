namespace Domain.Exceptions;

/// <summary>
/// Capacity regulation out of application range.
/// </summary>
public sealed class CrOutOfApplicationRangeError : CapacityRegulationError
{
    /// <summary>
    /// Fixed code -37 identifies this capacity regulation failure to callers.
    /// </summary>
    public CrOutOfApplicationRangeError() : base(-37)
    {
    }
}
