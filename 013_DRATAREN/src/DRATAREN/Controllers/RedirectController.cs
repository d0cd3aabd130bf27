/*
 * Keeps two root-level .aspx URLs working. One resolves a download link and redirects to it, and
 * the other applies query parameters to the calculation input. No controller route prefix is
 * declared, so each action's route is its full path. Each action runs inside a telemetry operation
 * that ends when its using block is left.
 */
using DRATAREN.IServices;
using Microsoft.ApplicationInsights;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

[ApiController]
public class RedirectController : ControllerBase
{
    private readonly IDownloadService _downloadService;
    private readonly TelemetryClient _telemetryClient;
    private readonly ICalculationService _calculationService;
    private readonly ISessionService _sessionService;
    
    public RedirectController(IDownloadService downloadService, TelemetryClient telemetryClient, ICalculationService calculationService, ISessionService sessionService)
    {
        _downloadService = downloadService;
        _telemetryClient = telemetryClient;
        _calculationService = calculationService;
        _sessionService = sessionService;
    }

    // Route: Download.aspx
    [HttpGet]
    [Route("Download.aspx")]
    public IActionResult DownloadFile([FromQuery] Dictionary<string, string> queryParams)
    {
        _telemetryClient.TrackEvent("DownloadFile-Start");
        using (var operation = _telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("DownloadFile"))
        {
            // Rebuilds the query string from the bound pairs without re-encoding them. For
            // example, a=1 and b=2 give "a=1&b=2", which GetFileUrl then resolves.
            var queryString = string.Join("&", queryParams.Select(param => $"{param.Key}={param.Value}"));
        
            var downloadFileUrl = _downloadService.GetFileUrl(queryString);
            // The end event is tracked before the null check, so it fires whether or not a URL was
            // found.
            _telemetryClient.TrackEvent("DownloadFile-End");

            if (string.IsNullOrEmpty(downloadFileUrl))
            {
                return NotFound();
            }
        
            return Redirect(downloadFileUrl);
        }
    }
        
    // Route: calculate.aspx
    [HttpGet]
    [Route("calculate.aspx")]
    public async Task<IActionResult> CalculateWithQueryParams([FromQuery] Dictionary<string, string> queryParams)
    {
        _telemetryClient.TrackEvent("UpdateUiLogic-Start");
        using (var operation = _telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("UpdateUiLogic"))
        {
            var modulId = string.Empty;
            if (queryParams.ContainsKey("mod"))
            {
                modulId = queryParams["mod"];
            }
            else
            {
                // A missing "mod" key ends the request with 404 before any calculation is loaded.
                return NotFound("Module was not specified as query parameter.");
            }
        
            var uiLogic = await _calculationService.GetUILogic(mod: modulId);
            var updatedUiLogic = _downloadService.UpdateUiLogic(queryParams, uiLogic);
            _telemetryClient.TrackEvent("UpdateUiLogic-End");
        
            //update sessionData with updated calcInput
            await _sessionService.SetSessionDataAsync("CalcInput", updatedUiLogic.Calculation.Input);
            // Returns an empty 200. The lasting effect is the CalcInput entry stored in the
            // session.
            return Ok();
        }
    }
}
