/*
 * Session-guarded action endpoints under api/v1/ActionButtons: PDF modal data, PDF download, and
 * two toggles for parallel compound mode and seasonal calculation. Each endpoint loads the UI
 * logic through the calculation service and disposes it when the method ends. The toggle endpoints
 * run CalculationHandler first, then flip their flag and call UpdateAll. They store the input in
 * the session under "CalcInput", and they build the response from the handler result captured
 * before the flip.
 */
using Tordalio;
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class ActionButtonsController : ControllerBase
{
    private readonly ICalculationService _calculationService;
    private readonly IDownloadService _downloadService;
    private readonly IActionButtonsService _actionButtonsService;
    private readonly ISessionService _sessionService;

    public ActionButtonsController(ICalculationService calculationService,
        IDownloadService downloadService,
        IActionButtonsService actionButtonsService,
        ISessionService sessionService)
    {
        _calculationService = calculationService;
        _downloadService = downloadService;
        _actionButtonsService = actionButtonsService;
        _sessionService = sessionService;
    }

    [HttpGet]
    [Route("PdfModal")]
    [AuthenticatedSession]
    public async Task<PdfModalDto> PdfModal()
    {
        using var uiLogic = await _calculationService.GetUILogic();
        return _actionButtonsService.GeneratePdfModal(uiLogic.Calculation);
    }
    
    [HttpPost]
    [Route("DownloadPdf")]
    [AuthenticatedSession]
    public async Task<FileStreamResult> DownloadPdf([FromBody] PdfDownloadDto? pdfDownloadDto)
    {
	    // The accessory-mode flag from the request body is passed along when the UI logic is
	    // loaded.
	    using var uiLogic = await _calculationService.GetUILogic(modeAcc: pdfDownloadDto.modeAcc);
	    
        // The URL is built from the calculation and the request, and the download service turns it
        // into a streamed file result.
        var downloadUrl = _actionButtonsService.GeneratePdfDownloadUrl(uiLogic.Calculation, pdfDownloadDto);

        return _downloadService.DownloadFile(uiLogic.Calculation, downloadUrl);        
    }

    [HttpGet]
    [Route("ParallelCompound")]
    [AuthenticatedSession]
    public async Task<CalculationDto> ParallelCompound()
    {
        using var uiLogic = await _calculationService.GetUILogic();
        // This handler result is taken before the mode flag changes, and it is what
        // CreateControlsResponse receives.
        var calculationHandlerDto = await _calculationService.CalculationHandler(uiLogic);

        uiLogic.Calculation.Input.ModePAR = !uiLogic.Calculation.Input.ModePAR;
        // Individual drive follows parallel mode, so switching parallel on turns it on and
        // switching parallel off turns it off.
        uiLogic.Calculation.Input.DriveIndiv = uiLogic.Calculation.Input.ModePAR;
        uiLogic.UpdateAll();
        // The input is stored under "CalcInput", the key HelicomAccessAttribute reads when the
        // query has no HELICOM module.
        await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);

        var response = await _calculationService.CreateControlsResponse(calculationHandlerDto);

        return response;
    }

    [HttpGet]
    [Route("SeasonalCalculation")]
    [AuthenticatedSession]
    public async Task<CalculationDto> GetSeasonalCalculation()
    {
        using var uiLogic = await _calculationService.GetUILogic();
        var calculationHandlerDto = await _calculationService.CalculationHandler(uiLogic);

        uiLogic.Calculation.Input.ModeEER = !uiLogic.Calculation.Input.ModeEER;
        uiLogic.UpdateAll();
        await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);

        var response = await _calculationService.CreateControlsResponse(calculationHandlerDto);

        return response;
    }
}
