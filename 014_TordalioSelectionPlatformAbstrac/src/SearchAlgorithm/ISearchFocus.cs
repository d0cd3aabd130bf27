/*
 * Declares a search focus that is set up with a system mode and frequency inverter type and reads
 * a numeric search variable from a system report.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.SearchAlgorithm
{
    public interface ISearchFocus
    {
        void Initialize(SystemMode systemMode, FrequencyInverterType frequencyInverterType);
        double GetSearchVariable(ISystemReport report);
    }
}
