using Domain.Models;

namespace Tordalio.Selection.Platform.CompressorSystem;

/// <summary>
/// Bundles the operator, one output per simulated run, and the job hints.
/// </summary>
public class CompressorSystemReport : ISystemReport
{
    /// <inheritdoc />
    public Operator.IOperator Operator { get; init; }

    /// <summary>
    /// The cast throws InvalidCastException if Operator holds any other IOperator type, and yields
    /// null if Operator is null.
    /// </summary>
    public Operator.CompressorSystemOperator CompressorSystemOperator => (Operator.CompressorSystemOperator)Operator;

    /// <inheritdoc />
    public CompressorSystemOutput[] Outputs { get; init; }

    /// <summary>
    /// Gets or sets job hints.
    /// </summary>
    public Hints? Hints { get; set; }
}
