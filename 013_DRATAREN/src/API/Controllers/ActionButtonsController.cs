/*
 * Handles the calculation view's action buttons: a PDF options modal, a PDF download, and toggles
 * for parallel compound and seasonal calculation. Each action loads the session's UI logic and
 * disposes it on return. The toggle actions run CalculationHandler before flipping their flag,
 * then call UpdateAll and store only the calculation input under the "CalcInput" session key. The
 * returned controls response is therefore built from the handler result taken before the toggle.
 */
using System.Text.Json;
using API.CustomAttributes;
using API.DTOs;
using API.IServices;
using API.Services;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class ActionButtonsController : ControllerBase
    {
        private readonly ICalculationService _calculationService;
        private readonly IDownloadService _downloadService;
        private readonly IActionButtonsService _actionButtonsService;
        private readonly ISessionService _sessionService;

        public ActionButtonsController(ICalculationService calculationService, IDownloadService downloadService, IActionButtonsService actionButtonsService, ISessionService sessionService)
        {
            _calculationService = calculationService;
            _downloadService = downloadService;
            _actionButtonsService = actionButtonsService;
            _sessionService = sessionService;
        }

        [HttpGet("PdfModal")]
        [AuthenticatedSession]
        public async Task<PdfModalDto?> PdfModal()
        {
            using var uiLogic = await _calculationService.GetUILogic();
            
            return _actionButtonsService.GeneratePdfModal(uiLogic.Calculation);
        }

        [HttpPost("DownloadPdf")]
        [AuthenticatedSession]
        public async Task<FileStreamResult> DownloadPdf([FromBody] PdfDownloadDto pdfDownloadDto)
        {
            // The client's modeAcc is passed to GetUILogic as an override for this load.
            using var uiLogic = await _calculationService.GetUILogic(modeAccOverride: pdfDownloadDto.modeAcc);
            var url = _actionButtonsService.GeneratePdfDownloadUrl(uiLogic.Calculation, pdfDownloadDto);

            // The URL is built from the calculation and the requested PDF options, and the
            // download service returns the file as a stream result.
            return _downloadService.DownloadFile(uiLogic.Calculation, url);
        }

        [HttpGet("ParallelCompound")]
        [AuthenticatedSession]
        public async Task<CalculationDto?> ParallelCompound()
        {   
            using var uiLogic = await _calculationService.GetUILogic();
            var handlerResponse = await _calculationService.CalculationHandler(uiLogic);
            // DriveIndiv follows ModePAR, so switching parallel mode on sets it true and switching
            // it off sets it false.
            uiLogic.Calculation.Input.ModePAR = !uiLogic.Calculation.Input.ModePAR;
            uiLogic.Calculation.Input.DriveIndiv = uiLogic.Calculation.Input.ModePAR;
            uiLogic.UpdateAll();
            // Only the input is stored here, not the output, unlike the accessory actions that use
            // SaveCalcIOAsync.
            await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);
            
            return await _calculationService.CreateControlsResponse(handlerResponse);
        }

        [HttpGet("SeasonalCalculation")]
        [AuthenticatedSession]
        public async Task<CalculationDto?> GetSeasonalCalculation()
        {
            using var uiLogic = await _calculationService.GetUILogic();
            var handlerResponse = await _calculationService.CalculationHandler(uiLogic);
            uiLogic.Calculation.Input.ModeEER = !uiLogic.Calculation.Input.ModeEER;
            uiLogic.UpdateAll();
            await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);
            
            return await _calculationService.CreateControlsResponse(handlerResponse);
        }
    }
}
