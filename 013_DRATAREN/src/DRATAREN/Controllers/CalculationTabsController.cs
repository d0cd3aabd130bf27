/*
 * Serves the data shown on the calculation's tabs under api/v1/CalculationTabs. Each data action
 * loads UI logic from the calculation service for the requested modeAcc, disposes it when the
 * action ends, and asks the calculation or tabs service for a DTO built from its Calculation.
 * Limits, TechData, Dimensions and Documentation then store the current calculation input in
 * session as "CalcInput". Limits also stores its result as "LimitDto", and Information reads
 * module data without writing session. RemoveSession clears all session data and answers 204 No
 * Content.
 */
using Tordalio;
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using static DRATAREN.Utils.Helpers;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class CalculationTabsController : ControllerBase
    {
        private readonly ICalculationService _calculationService;
        private readonly ICalculationTabsService _calculationTabsService;
        private readonly IDownloadService _downloadService;
        private readonly ISessionService _sessionService;
        private readonly TelemetryClient _telemetryClient;

        public CalculationTabsController(ICalculationService calculationService, ICalculationTabsService calculationTabsService, IDownloadService downloadService, ISessionService sessionService, TelemetryClient telemetryClient)
        {
            _calculationService = calculationService;
            _calculationTabsService = calculationTabsService;
            _downloadService = downloadService;
            _sessionService = sessionService;
            _telemetryClient = telemetryClient;
        }

        [HttpPost]
        [Route("RemoveSession")]
        [AuthenticatedSession]
        public async Task<IActionResult> RemoveSession()
        {
            await _sessionService.RemoveAllSessionDataAsync();
            return StatusCode(StatusCodes.Status204NoContent);
        }


        [HttpGet]
        [Route("Limits")]
        [AuthenticatedSession]
        [HelicomAccess]
        public async Task<List<LimitDto>> GetCalculationLimit(enCO2Step co2step, string? comprName, int? drawingVal, bool modeAcc)
        {
            using var uiLogic = await _calculationService.GetUILogic();

            // GetUILogic gets no arguments here, so modeAcc is written onto the loaded input
            // instead; both the generated limits and the stored CalcInput then carry it.
            uiLogic.Calculation.Input.ModeACC = modeAcc;
            var limitDtos = _calculationService.GenerateLimitDtos(uiLogic.Calculation, co2step, comprName, drawingVal);
            
            await _sessionService.SetSessionDataAsync("LimitDto", limitDtos);
            await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);

            return limitDtos;
        }



        [HttpGet]
        [Route("TechData")]
        [AuthenticatedSession]
        [HelicomAccess]
        public async Task<TechDataDto> GetTechData(string? comprName, bool modeAcc)
        {
            using var uiLogic = await _calculationService.GetUILogic(null, null, modeAcc);

            var techDataDto = _calculationTabsService.GenerateTechDataDto(uiLogic.Calculation, comprName);
            
            await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);
            return techDataDto;
        }


        [HttpGet]
        [Route("Dimensions")]
        [AuthenticatedSession]
        [HelicomAccess]
        public async Task<DimensionDto?> GetDimensions(bool modeAcc, string? drawingVal = null, string? comprName = null, bool? withIQModule = null)
        {
            _telemetryClient.TrackEvent("GetDimensions-Start");
            // A missing drawingVal becomes an empty string before it reaches the tabs service.
            drawingVal ??= "";
            using var operation = _telemetryClient.StartOperation<DependencyTelemetry>("GetDimensions");
            using var uiLogic = await _calculationService.GetUILogic(null, null, modeAcc);

            var dimensionsDto = _calculationTabsService.GenerateDimensionsDto(uiLogic.Calculation, drawingVal, comprName, withIQModule);

            // Each non-empty CAD link is replaced by a URL from the download service, built from
            // the link's query string; empty or null links stay as they are.
            dimensionsDto.CADDownloadLinks.ForEach(dl =>
            {
                if (!String.IsNullOrEmpty(dl.Link))
                {
                    // Uri.Query keeps the leading '?', so a query of "?id=5" becomes "id=5"; the
                    // link must be an absolute URI for the Uri constructor to accept it.
                    var query = new Uri(dl.Link).Query.Remove(0,1);
                    var url = _downloadService.GetFileUrl(query);
                    dl.Link = url;
                }
            });
            _telemetryClient.TrackEvent("GetDimensions-End");
            await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);

            return dimensionsDto;
        }

        [HttpGet]
        [Route("Information")]
        [AuthenticatedSession]
        [HelicomAccess]
        public async Task<string> GetInformation(bool modeAcc)
        {
            using var uiLogic = await _calculationService.GetUILogic(null, null, modeAcc);
            // GetModulData runs before ModulData is read, and a null info text is returned as an
            // empty string.
            uiLogic.Calculation.GetModulData();
            
            return uiLogic.Calculation.ModulData.ModulInfoText ?? String.Empty;
        }

        [HttpGet]
        [Route("Documentation")]
        [AuthenticatedSession]
        [HelicomAccess]

        public async Task<List<List<DocumentationDataDto>>?> GetDocumentation(bool modeAcc, string? compressorName = "")
        {
            using var uiLogic = await _calculationService.GetUILogic(null, null, modeAcc);
            var documentationDto = _calculationTabsService.GenerateDocumentationDto(uiLogic.Calculation, compressorName);
            
            await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.Calculation.Input);

            return documentationDto;
        }
    }
}
