/*
 * Serves diagram images, limit tooltips and legends, and the calculation schema. Most actions load
 * the current UI logic through the calculation service and hand it, or its Calculation, to the
 * diagram service, which builds the returned stream or text. The using declaration disposes the UI
 * logic when each action returns. The schema reads the "Theme" session value that
 * OptionsController.SetTheme writes.
 */
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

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

    /// <summary>
    /// The catch-all parameter receives the rest of the path, slashes included, as one string,
    /// which the diagram service parses.
    /// </summary>
    [HttpGet]
    [Route("{*diagramParams}")]
    [AuthenticatedSession]
    public async Task<FileStreamResult> SeasonalCalculationDiagram(string diagramParams)
    {
        using var uiLogic = await _calculationService.GetUILogic();
        return _diagramService.GenerateDiagram(uiLogic.Calculation, diagramParams);
    }
    
    [HttpGet]
    [Route("Limit/{diagramName}/{pointX}/{pointY}")]
    [AuthenticatedSession]
    public async Task<string> GetLimitToolTip(string diagramName, float pointX, float pointY)
    {
        using var uiLogic = await _calculationService.GetUILogic();
        return _diagramService.GetLimitToolTip(uiLogic.Calculation, diagramName, pointX, pointY);
    }

    [HttpGet]
    [Route("LimitsLegend/{*legendParams}")]
    public FileStreamResult LimitsLegendImg([FromQuery] Dictionary<string, string> legendParams)
    {
        return _diagramService.GetLimitDiagramLegendImg(legendParams);
    }

    [HttpGet]
    [Route("Limit/{*limitParams}")]
    [AuthenticatedSession]
    public async Task<FileStreamResult> LimitDiagram([FromQuery] Dictionary<string, string> limitParams)
    {
        using var uiLogic = await _calculationService.GetUILogic();
        // The limit list comes from the session under "LimitDto" and is passed along with the
        // whole UI logic.
        var limitDtos = await _sessionService.GetSessionDataAsync<List<LimitDto>>("LimitDto");
        return await _diagramService.GenerateLimitDiagram(uiLogic, limitParams, limitDtos);
    }
    
    [HttpGet]
    [Route("Schema")]
    public async Task<FileStreamResult> GetCalculationSchema(string? type, string? fileName)
    {
        // Falls back to "light" when no theme is stored in the session.
        var theme = await _sessionService.GetSessionDataAsync<string>("Theme") ?? "light";
        using var uiLogic = await _calculationService.GetUILogic();

        // CO2 calculations use their own schema generator, which ignores theme, type and fileName.
        // Other modules get null type or fileName as empty strings.
        if (uiLogic.Calculation.Input.ModulID == enModulID.CO2)
        {
            return _diagramService.GenerateCO2Schema(uiLogic.Calculation);
        }
        
        return _diagramService.GenerateSchema(uiLogic.Calculation, theme, type ?? string.Empty, fileName ?? string.Empty);
    }
}
