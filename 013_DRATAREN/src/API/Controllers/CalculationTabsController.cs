/*
 * Serves the per-tab data of the calculation held in the caller's session: limits, technical data,
 * dimensions with CAD download links, module information text and documentation, plus an endpoint
 * that clears the session. Each data action loads the session's UI logic through the calculation
 * service, builds its DTO through the calculation or tabs service, and disposes the UI logic when
 * its using block ends. All data actions except Information write the calculation input back under
 * "CalcInput", so later requests start from the same state.
 */
using API.IServices;
using Microsoft.AspNetCore.Authorization;
using API.CustomAttributes;
using API.DTOs;
using Tordalio;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.AspNetCore.Mvc;
using System.Net;


namespace API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class CalculationTabsController : ControllerBase
{
    private readonly ICalculationService _calculationService;
    private readonly ICalculationTabsService _calculationTabsService;
    private readonly IDownloadService _downloadService;
    private readonly ISessionService _sessionService;
    private readonly TelemetryClient _telemetryClient;

    public CalculationTabsController(ICalculationService calculationService , ICalculationTabsService calculationTabsService,
        IDownloadService downloadService,ISessionService sessionService ,TelemetryClient telemetryClient)
    {
        _calculationService = calculationService;
        _calculationTabsService = calculationTabsService;
        _downloadService = downloadService;
        _sessionService = sessionService;
        _telemetryClient = telemetryClient;
    }


    [HttpPost("RemoveSession")]
    [AuthenticatedSession]
    public async Task<IActionResult> RemoveSession()
    {
        // Clears every session entry, including the cached input and limits written by the other
        // actions.
        await _sessionService.RemoveAllSessionDataAsync();
        // Answers 204 with no body.
        return StatusCode((int)HttpStatusCode.NoContent);
    }

    [HttpGet("Limits")]
    [AuthenticatedSession]
    public async Task<List<LimitDto>> GetCalculationLimit(enCO2Step co2step, string comprName, int? drawingVal, bool modeAcc)
    {
        var uiLogic = await _calculationService.GetUILogic();
        using (uiLogic)
        {
            // The mode is set on the loaded input before the limits are generated, so both the
            // limits and the stored "CalcInput" reflect the requested mode.
            uiLogic.Calculation.Input.ModeACC = modeAcc;
            var limitDtos = _calculationService.GenerateLimitDtos(uiLogic.Calculation, co2step, comprName, drawingVal);
            // The limits are cached in the session under "LimitDto", next to the input.
            await _sessionService.SetSessionDataAsync("LimitDto", limitDtos);
            await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);
            return limitDtos;
        }
    }

    [HttpGet("TechData")]
    [AuthenticatedSession]
    public async Task<TechDataDto> GetTechData(string comprName, bool modeAcc)
    {
        // Unlike Limits, the mode is passed to GetUILogic instead of being set on the input
        // afterwards.
        var uiLogic = await _calculationService.GetUILogic(modeAcc: modeAcc);
        using (uiLogic)
        {
            var techDataDto = _calculationTabsService.GenerateTechDataDto(uiLogic.Calculation, comprName);
            await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);
            return techDataDto;
        }
    }

    [HttpGet("Dimensions")]
    [AuthenticatedSession]
    public async Task<DimensionDto> GetDimensions(bool modeAcc, string? drawingVal = null, string? comprName = null, bool? withIQModule = null)
    {
        // A missing drawing value becomes an empty string, so the tabs service always gets a
        // non-null value.
        drawingVal ??= "";
        _telemetryClient.TrackEvent("GetDimensions-Start");
        using (_telemetryClient.StartOperation<DependencyTelemetry>("GetDimensions"))
        {
            var uiLogic = await _calculationService.GetUILogic(modeAcc: modeAcc);
            using (uiLogic)
            {
                var dimensionsDto = _calculationTabsService.GenerateDimensionsDto(uiLogic.Calculation, drawingVal, comprName, withIQModule);
                // Each CAD link is rewritten in place to a URL from the download service; empty
                // links are left as they are.
                dimensionsDto!.CADDownloadLinks.ForEach(dl =>
                {
                    if (!string.IsNullOrEmpty(dl.Link))
                    {
                        // The link's query string, minus its leading '?', is used as the file
                        // name. For example, a link ending in "?part.stp" yields "part.stp".
                        var fileName = new Uri(dl.Link).Query.Remove(0, 1);
                        var fileUrl = _downloadService.GetFileUrl(fileName);
                        dl.Link = fileUrl;
                    }
                });
                // The end event is only tracked when the DTO was built without an exception.
                _telemetryClient.TrackEvent("GetDimensions-End");
                await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);
                return dimensionsDto;
            }
        }
    }

    /// <summary>
    /// Gets the information/description of a module. Currently only set and used in the Easylink module
    /// </summary>
    /// <returns>A string with html formatting</returns>
    /// <response code="200">Returns the complete information/description as a string</response>
    /// <response code="500">If there is an unknown Error</response>
    [HttpGet("Information")]
    [AuthenticatedSession]
    public async Task<string> GetInformation(bool modeAcc)
    {
        var uiLogic = await _calculationService.GetUILogic(modeAcc: modeAcc);
        using (uiLogic)
        {
            // Module data is loaded onto the calculation before its info text is read. A null text
            // comes back as an empty string.
            uiLogic.Calculation.GetModulData();
            return uiLogic.Calculation.ModulData.ModulInfoText ?? "";
        }
    }
    
    /// <summary>
    /// Gets the documentation data of the current calculation
    /// </summary>
    /// <returns>A list of documentation data groups</returns>
    /// <response code="200">Returns the documentation data</response>
    /// <response code="500">If there is an unknown Error</response>
    [HttpGet("Documentation")]
    [AuthenticatedSession]
    public async Task<List<List<DocumentationDataDto>>> GetDocumentation(bool modeAcc)
    {
        var uiLogic = await _calculationService.GetUILogic(modeAcc: modeAcc);
        using (uiLogic)
        {
            // The result is a list of groups, each one a list of documentation entries.
            var documentationDto = _calculationTabsService.GenerateDocumentationDto(uiLogic.Calculation);
            await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);
            return documentationDto;
        }
    }
}
