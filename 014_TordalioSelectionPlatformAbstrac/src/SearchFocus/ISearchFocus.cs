using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.SearchFocus;

/// <summary>
/// Decides which report value the search compares against the search target.
/// </summary>
public interface ISearchFocus
{
    /// <summary>
    /// Must be called before GetSearchVariable, since the chosen variable depends on the system
    /// mode and inverter type.
    /// </summary>
    void Initialize(SystemMode systemMode, FrequencyInverterType frequencyInverterType);

    /// <summary>
    /// Return the variable for the search algorithm based on the selected search focus.
    /// </summary>
    double GetSearchVariable(ISystemReport report);
}
