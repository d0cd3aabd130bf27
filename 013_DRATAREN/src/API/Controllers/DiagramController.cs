/*
 * Serves diagram and schema images for the calculation held in the current session, plus a limit
 * tooltip text and a limit legend image. Each calculation-based action loads a UILogicBase from
 * the calculation service and passes its Calculation to the diagram service. The `using`
 * declaration disposes that UILogicBase when the action ends. The schema action also reads the
 * session theme that OptionsController.SetTheme stores, and the limit diagram reads limit data
 * stored in the session under LimitDto.
 */
using API.CustomAttributes;
using API.DTOs;
using API.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class DiagramController : ControllerBase
{
    private readonly ICalculationService _calculationService;
    private readonly IDiagramService _diagramService;
    private readonly ISessionService _sessionService;

    public DiagramController(ICalculationService calculationService, IDiagramService diagramService, ISessionService sessionService)
    {
        _calculationService = calculationService;
        _diagramService = diagramService;
        _sessionService = sessionService;
    }

    [HttpGet]
    [Route("Schema")]
    public async Task<FileStreamResult> GetCalculationSchema(string? type, string? fileName)
    {
        // Falls back to "light" when the session holds no Theme value.
        var theme = await _sessionService.GetSessionDataAsync<string>("Theme") ?? "light";
        
        using UILogicBase uiLogic = await _calculationService.GetUILogic();
        
        // When the module id, cast to int, is 8000, the CO2 schema generator is used, and theme,
        // type and fileName are ignored.
        if ((int)uiLogic.Calculation.Input.ModulID == 8000)
        {
            return _diagramService.GenerateCO2Schema(uiLogic.Calculation!);
        }

        // A null type or fileName reaches the service as an empty string.
        return _diagramService.GenerateSchema(uiLogic.Calculation!, theme, type ?? string.Empty, fileName ?? string.Empty);
    }

    /// <summary>
    /// The limit parameters are bound from the query string into a dictionary and passed on
    /// together with the session's stored limits.
    /// </summary>
    [HttpGet]
    [Route("Limit/{*limitParams}")]
    [AuthenticatedSession]
    public async Task<FileStreamResult> LimitDiagram([FromQuery] Dictionary<string, string> limitParams)
    {
        using UILogicBase uiLogic = await _calculationService.GetUILogic();

        List<LimitDto> limits = await _sessionService.GetSessionDataAsync<List<LimitDto>>("LimitDto");

        return await _diagramService.GenerateLimitDiagram(uiLogic, limitParams, limits);
    }

    [HttpGet]
    [Route("Limit/{diagramName}/{pointX}/{pointY}")]
    [AuthenticatedSession]
    public async Task<string> GetLimitToolTip(string diagramName, float pointX, float pointY)
    {
        using UILogicBase uiLogic = await _calculationService.GetUILogic();

        return _diagramService.GetLimitToolTip(uiLogic.Calculation, diagramName, pointX, pointY);
    }

    /// <summary>
    /// Catch-all route. ASP.NET Core routing ranks literal segments such as Schema, Limit and
    /// LimitsLegend ahead of it, so it only receives paths those routes do not match, and the whole
    /// remaining path arrives as one string.
    /// </summary>
    [HttpGet]
    [Route("{*diagramParams}")]
    [AuthenticatedSession]
    public async Task<FileStreamResult> SeasonalCalculationDiagram(string diagramParams)
    {
        using UILogicBase uiLogic = await _calculationService.GetUILogic();

        return _diagramService.GenerateDiagram(uiLogic.Calculation, diagramParams);
    }

    /// <summary>
    /// Builds the legend from the query values alone and loads no calculation.
    /// </summary>
    [HttpGet]
    [Route("LimitsLegend/{*legendParams}")]
    public FileStreamResult LimitsLegendImg([FromQuery] Dictionary<string, string> legendParams)
    {
        return _diagramService.GetLimitDiagramLegendImg(legendParams);
    }
}
