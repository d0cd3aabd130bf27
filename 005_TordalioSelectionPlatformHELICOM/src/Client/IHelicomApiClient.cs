using Tordalio.Selection.Platform.HELICOM.Inputs;

namespace Tordalio.Selection.Platform.HELICOM.Client;

/// <summary>
/// Transport for calls to BI-1247979 (performance / lookup table).
/// </summary>
public interface IHelicomApiClient
{
    /// <summary>
    /// Returns the BI performance result for one request; cancellation is optional and defaults to
    /// none.
    /// </summary>
    Task<HelicomPerformanceResponse> GetPerformanceAsync(
        HelicomPerformanceRequest request,
        CancellationToken cancellationToken = default);
}
