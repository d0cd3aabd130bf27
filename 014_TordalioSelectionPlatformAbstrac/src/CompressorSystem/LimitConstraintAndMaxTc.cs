/*
 * Pairs a limit constraint code with a MaxTc value as an immutable, sortable value.
 */
namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

public readonly record struct LimitConstraintAndMaxTc(int LimitConstraint, double MaxTc) : IComparable<LimitConstraintAndMaxTc>
{
    public int LimitConstraint { get; init; } = LimitConstraint;

    public double MaxTc { get; init; } = MaxTc;

    /// <summary>
    /// Orders by LimitConstraint only, so pairs whose MaxTc differs still compare as 0.
    /// </summary>
    public int CompareTo(LimitConstraintAndMaxTc other)
    {
        return LimitConstraint.CompareTo(other.LimitConstraint);
    }
}
