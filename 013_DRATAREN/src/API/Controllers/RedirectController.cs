/*
 * Serves two root-level .aspx routes, outside the api/v1 prefix, that take their input from the
 * query string. One turns the query into a file URL and redirects to it. The other loads the UI
 * logic for a named module, applies the query values to it and stores the resulting calculation
 * input in the session. Both wrap their work in an Application Insights dependency operation that
 * tracks a start and an end event.
 */
using API.IServices;
using Tordalio;
using Microsoft.ApplicationInsights;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

[ApiController]
public class RedirectController : ControllerBase
{
    private readonly IDownloadService _downloadService;
    private readonly TelemetryClient _telemetryClient;
    private readonly ICalculationService _calculationService;
    private readonly ISessionService _sessionService;

    public RedirectController(IDownloadService downloadService, TelemetryClient telemetryClient,
        ICalculationService calculationService, ISessionService sessionService)
    {
        _downloadService = downloadService;
        _telemetryClient = telemetryClient;
        _calculationService = calculationService;
        _sessionService = sessionService;
    }

    [HttpGet]
    [Route("Download.aspx")]
    public IActionResult DownloadFile([FromQuery] Dictionary<string, string> queryParams)
    {
        _telemetryClient.TrackEvent("DownloadFile-Start");
        using (_telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("DownloadFile"))
        {
            // Convert queryParams to formatted URL params
            string formattedUrlParams = String.Join("&", queryParams.Select(param => $"{param.Key}={param.Value}"));
            
            // The pairs are joined without URL encoding, so a query of ?a=1&b=2 reaches the
            // service as a=1&b=2.
            string fileUrl = _downloadService.GetFileUrl(formattedUrlParams);

            // The end event is tracked before the empty check, so it is recorded whether the
            // response is a redirect or a 404.
            _telemetryClient.TrackEvent("DownloadFile-End");

            if (string.IsNullOrEmpty(fileUrl))
            {
                return NotFound();
            }

            // Redirect issues a temporary (302) redirect to the returned URL.
            return Redirect(fileUrl);
        }
    }
    
    [HttpGet]
    [Route("calculate.aspx")]
    public async Task<IActionResult> CalculateWithQueryParams([FromQuery] Dictionary<string, string> queryParams)
    {
        _telemetryClient.TrackEvent("UpdateUiLogic-Start");
        using (_telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>(
                   "UpdateUiLogic"))
        {
            string modId = string.Empty;
            // Without a mod key the request ends with a 404 and a message before any UI logic is
            // loaded.
            if (queryParams.ContainsKey("mod"))
            {
                modId = queryParams["mod"];
            }
            else
            {
                return NotFound("Module was not specified as query parameter.");
            }

            using UILogicBase oldUILogicData = await _calculationService.GetUILogic(modId: modId);

            // The loaded UI logic and the query values both go to the download service, which
            // returns the UI logic whose input is stored below.
            UILogicBase uiLogicData = _downloadService.UpdateUiLogic(queryParams, oldUILogicData);

            _telemetryClient.TrackEvent("UpdateUiLogic-End");

            // Only the updated Calculation.Input is stored, under CalcInput, and the response is
            // an empty 200.
            await _sessionService.SetSessionDataAsync("CalcInput", uiLogicData.Calculation.Input);

            return Ok();
        }
    }
}
