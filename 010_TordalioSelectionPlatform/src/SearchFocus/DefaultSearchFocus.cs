/*
 * Picks the capacity figure a compressor search works against, based on the system mode and
 * whether the product has a frequency inverter. Initialize must run before GetSearchVariable,
 * which reads only the report's first output: plain evaporator or condenser capacity without an
 * inverter, otherwise the maximum capacity, with a missing maximum read as zero.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Domain.Models;

namespace Tordalio.Selection.Platform.SearchFocus;

/// <summary>
/// Default search focus behaviour
/// </summary>
public class DefaultSearchFocus : ISearchFocus
{
    /// <summary>
    /// Both fields stay null until Initialize runs, which is how GetSearchVariable detects that the
    /// call is missing.
    /// </summary>
    private SystemMode? _systemMode;
    private FrequencyInverterType? _frequencyInverterType;

    public void Initialize(SystemMode systemMode, FrequencyInverterType frequencyInverterType)
    {
        _systemMode = systemMode;
        _frequencyInverterType = frequencyInverterType;
    }

    public double GetSearchVariable(ISystemReport report)
    {
        if (_systemMode == null || _frequencyInverterType == null)
            throw new InvalidOperationException($"Call {nameof(Initialize)}() first");

        // Any mode other than the two handled arms throws NotSupportedException.
        return _systemMode switch
        {
            SystemMode.RefrigerationSystem when _frequencyInverterType == FrequencyInverterType.WITHOUT => report.Outputs.First().EvaporatorCapacity,
            SystemMode.RefrigerationSystem when _frequencyInverterType != FrequencyInverterType.WITHOUT => report.Outputs.First().MaxEvaporatorCapacity.GetValueOrDefault(),
            SystemMode.HeatPumpSystem when _frequencyInverterType == FrequencyInverterType.WITHOUT => report.Outputs.First().CondenserCapacity,
            SystemMode.HeatPumpSystem when _frequencyInverterType != FrequencyInverterType.WITHOUT => report.Outputs.First().MaxCondenserCapacity.GetValueOrDefault(),
            _ => throw new NotSupportedException()
        };
    }
}
