using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Domain.Models;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.CompressorSystem;

/// <summary>
/// Bundles the operator, one output per simulated run, and the job hints.
/// </summary>
public class CompressorSystemReport : ISystemReport
{
    /// <summary>
    /// The operator that calculated this report.
    /// </summary>
    public IOperator Operator { get; init; }

    /// <inheritdoc />
    public CompressorSystemOutput[] Outputs { get; init; }

    /// <inheritdoc />
    public APIinput APIinput { get; init; }

    /// <summary>
    /// The fluid data the operator calculated with.
    /// </summary>
    public IFluidData FluidData { get; init; }

    /// <summary>
    /// The product and refrigerant of the calculated compressor system.
    /// </summary>
    public ProductRefrigerant ProductRefrigerant { get; init; }

    /// <summary>
    /// Gets or sets job hints.
    /// </summary>
    public Hints Hints { get; set; }
}
