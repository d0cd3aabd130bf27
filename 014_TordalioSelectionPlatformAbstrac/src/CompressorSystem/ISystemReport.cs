/*
 * Bundles a run's outputs with the API input behind them; only Hints can change after creation.
 */
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

public interface ISystemReport
{
    CompressorSystemOutput[] Outputs { get; init; }
    APIinput APIinput { get; init; }

    Hints Hints { get; set; }
}
