using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Domain.Results;

namespace Tordalio.Selection.Platform.Abstractions.Operator;

/// <summary>
/// One candidate system under evaluation, holding its request, fluid data and system info.
/// </summary>
public interface IOperator
{
    /// <summary>
    /// Gets or sets input with the requirements that needs to be satisfied.
    /// </summary>
    APIinput APIinput { get; set; }

    /// <summary>
    /// Gets the refrigerant data stored in a FluidData object.
    /// </summary>
    IFluidData FluidData { get; init; }

    /// <summary>
    /// Set once at construction, like FluidData.
    /// </summary>
    RefrigerantSystemInfo SystemInfo { get; init; }

    /// <summary>
    /// Calculates the report for the current APIinput, so it must be called again after APIinput
    /// changes.
    /// </summary>
    Task<Result<ISystemReport>> CalculateReport();
}
