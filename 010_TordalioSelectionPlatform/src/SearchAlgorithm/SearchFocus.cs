/*
 * Maps a system report to the single number the capacity search compares, chosen by the system
 * mode and frequency inverter type set through Initialize, which must run before any
 * GetSearchVariable call. Only the report's first output is read.
 */
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Models;

namespace Tordalio.Selection.Platform.SearchAlgorithm;

public class SearchFocus : ISearchFocus
{
    private SystemMode? _systemMode;
    private FrequencyInverterType? _frequencyInverterType;
    
    public void Initialize(SystemMode systemMode, FrequencyInverterType frequencyInverterType)
    {
        _systemMode = systemMode;
        _frequencyInverterType = frequencyInverterType;
    }

    public double GetSearchVariable(ISystemReport report)
    {
        if (!_systemMode.HasValue || !_frequencyInverterType.HasValue)
        {
            throw new InvalidOperationException("Call Initialize() first");
        }
        
        // Without an inverter, the nominal evaporator or condenser capacity is used; any other
        // inverter type uses the max capacity, with a missing value read as 0. Other modes throw
        // NotImplementedException.
        return _systemMode switch
        {
            SystemMode.RefrigerationSystem => _frequencyInverterType switch
            {
                FrequencyInverterType.WITHOUT => report.Outputs.First().EvaporatorCapacity,
                _ => report.Outputs.First().MaxEvaporatorCapacity ?? 0,
            },
            SystemMode.HeatPumpSystem => _frequencyInverterType switch
            {
                FrequencyInverterType.WITHOUT => report.Outputs.First().CondenserCapacity,
                _ => report.Outputs.First().MaxCondenserCapacity ?? 0,
            },
            _ => throw new NotImplementedException()
        };
    }
}
