/*
 * Exposes the calculation endpoints under api/v1/calc. Each action gets a UI logic object from the
 * calculation service for the given cid, mod and modeAcc, and disposes it when the action ends. It
 * runs that object through CalculationHandler and turns the result into a DTO with
 * CreateControlsResponse or the private CreateResultsResponse. Patch edits visible input fields
 * inside the handler callback and drops the cached "CalcOutput" and "AccessoryUpdates" session
 * entries. A results build stores fresh "CalcOutput" and "CalcInput" entries unless the request
 * was cancelled. GetResults races its work against a fixed timeout and answers 504 when the
 * timeout wins.
 */
using Tordalio;
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Json.Patch;
using Microsoft.AspNetCore.Mvc;
using System.Linq;
using System.Text.Json;
using static DRATAREN.Utils.Helpers;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace DRATAREN.Controllers
{
    [ApiController]
    [Route("api/v1/calc")]
    public class CalculationController : ControllerBase
    {
        private readonly ICalculationService _calculationService;
        private readonly ISessionService _sessionService;
        private readonly TelemetryClient _telemetryClient;
        /// <summary>
        /// Milliseconds given to Task.Delay in GetResults, so results get 90 seconds before the 504
        /// answer.
        /// </summary>
        private const int RequestTimeout = 90000;

        public CalculationController(ICalculationService calculationService, ISessionService sessionService, TelemetryClient telemetryClient)
        {
            _calculationService = calculationService;
            _sessionService = sessionService;
            _telemetryClient = telemetryClient;
        }

        [HttpGet]
        [AuthenticatedSession]
        [HelicomAccess]
        public async Task<CalculationDto> Get(string? cid = null, string mod = "VELVORA", bool modeAcc = false, bool resetSession = true)
        {
            // Only Get passes resetSession, which defaults to true, to GetUILogic; the other
            // actions call it without that argument.
            using var uiLogic = await _calculationService.GetUILogic(cid, mod, modeAcc, resetSession);

            var handlerDto = await _calculationService.CalculationHandler(uiLogic);

            var calcDto = await _calculationService.CreateControlsResponse(handlerDto);

            return calcDto;
        }

        [HttpPatch]
        [AuthenticatedSession]
        public async Task<CalculationDto> Patch([FromBody] JsonPatch updates, string? cid = null, string mod = "VELVORA", bool modeAcc = false)
        {
            using var uiLogic = await _calculationService.GetUILogic(cid, mod, modeAcc);

            // The callback given to CalculationHandler applies the patch to the UI logic it is
            // handed, and the controls response is then built from the handler's result.
            var handlerDto = await _calculationService.CalculationHandler(uiLogic, async (uilogic) =>
            {
                if (uilogic?.Calculation != null)
                {
                    // Only each operation's path and value are read; its kind (add, replace,
                    // remove) is not inspected.
                    foreach (var operation in updates.Operations)
                    {
                        if (operation == null)
                            continue;

                        //validate path
                        var segments = operation.Path.ToString().Remove(0, 1).Split("/");
                        // A missing or non-numeric segment makes TryParse return false with index
                        // 0; the lookups still run, but the check below then skips the operation.
                        var isMainIndexValid = int.TryParse(segments.ElementAtOrDefault(0), out var mainIdx);
                        var isSecIndexValid = int.TryParse(segments.ElementAtOrDefault(1), out var secIdx);
                        var visibleElements = uilogic.GetVisibleInputElements();

                        var inputItem = visibleElements.ElementAtOrDefault(mainIdx);
                        var inputElements = inputItem?.Fields.ElementAtOrDefault(secIdx);
                        // The target type is the runtime type of the field's current value, so a
                        // field whose value is null is skipped.
                        var type = inputElements?.Value?.GetType();
                        var items = operation.Value?.ToJsonString();

                        if (inputItem == null || type == null || items == null || !isMainIndexValid || !isSecIndexValid)
                            continue;

                        // The JSON value is deserialized to that same type with the shared options
                        // before SetField stores it.
                        inputItem.SetField(secIdx, JsonSerializer.Deserialize(items, type, CustomJsonSerializerOptionsProvider.Options)!);

                        // The cached output and accessory updates no longer match the changed
                        // input, so both are dropped after each applied operation.
                        await _sessionService.RemoveSessionDataAsync("CalcOutput");
                        await _sessionService.RemoveSessionDataAsync("AccessoryUpdates");
                    }
                }
            });

            var calcDto = await _calculationService.CreateControlsResponse(handlerDto);

            return calcDto;
        }

        [HttpGet]
        [Route("Results")]
        [AuthenticatedSession]
        public async Task<IActionResult> GetResults(CancellationToken cancellationToken, string? cid = null, string mod = "VELVORA", bool modeAcc = false, string? resultView = null)
        {
            _telemetryClient.TrackEvent("GetResults-Start");
            using var operation = _telemetryClient.StartOperation<DependencyTelemetry>("GetResults");
            // Language for the timeout message; it stays English if the task has not read the
            // calculation's options before the timeout.
            enLanguage lang = enLanguage.EN;
            // The work runs on its own task so it can be raced against the delay; the request
            // token only decides, inside CreateResultsResponse, whether session data is written.
            var resultTask = Task.Run(async () =>
            {
                using var uiLogic = await _calculationService.GetUILogic(cid, mod, modeAcc);
                lang = uiLogic.Calculation.Options.Lang;
                operation.Telemetry.Properties.TryAdd("CalcInput", JsonSerializer.Serialize(uiLogic.Calculation.Input, CustomJsonSerializerOptionsProvider.Options));
                var results = await CreateResultsResponse(uiLogic, resultView, cancellationToken);
                return results;
            });

            // Whichever task finishes first decides the answer: the results as JSON, or a
            // plain-text 504 carrying the localized timeOutError text.
            var completedTask = await Task.WhenAny(resultTask, Task.Delay(RequestTimeout));
            if (completedTask == resultTask)
            {
                _telemetryClient.TrackEvent("GetResults-End");
                var resultsDto = await resultTask;
                return new JsonResult(resultsDto);
            }
            _telemetryClient.TrackEvent("GetResults-Timeout");
            return new ContentResult { StatusCode = StatusCodes.Status504GatewayTimeout, Content = DataBase.Token("timeOutError", lang), ContentType = "text/plain" };
            }

        [HttpGet]
        [Route("PredefinedModuleInputs")]
        [AuthenticatedSession]
        public async Task<CalculationDto> GetPredefinedModuleInputs(string mod, string? type, CancellationToken cancellationToken)
        {
            using var uiLogic = await _calculationService.GetUILogic(null, mod);

            var handlerDto = await _calculationService.CalculationHandler(uiLogic);
            
            // When type is given, a specific compressor or unit is selected in the handler result
            // before the controls are built from it.
            if (type != null)
            {
                _calculationService.SelectSpecificCompressorOrUnit(type, handlerDto);
            }

            var calcDto = await _calculationService.CreateControlsResponse(handlerDto);

            // Results use the current tab view as the result view, which runs CalculationHandler a
            // second time on the same UI logic.
            calcDto.Results = await CreateResultsResponse(handlerDto.UILogic, calcDto.Input?.CurrTabView.ToString(), cancellationToken);

            return calcDto;
        }

        [HttpGet]
        [Route("UpdateCalcResultList")]
        [AuthenticatedSession]
        public async Task UpdateCalcResultList(string resultIdx)
        {
            using var uiLogic = await _calculationService.GetUILogic(null, null);

            await _calculationService.UpdateCalcResultList(uiLogic, resultIdx);
        }

        private async Task<ResultsDto> CreateResultsResponse(UILogicBase uiLogic, string? resultView, CancellationToken cancellationToken)
        {
            // The handler runs again on the given UI logic; its calculation feeds the output DTO,
            // session data, tabs, action buttons and schema URL.
            var dto = await _calculationService.CalculationHandler(uiLogic);
            var calc = dto.UILogic.Calculation;

            var resultsOutputDto = _calculationService.GenerateResultsOutputDto(dto.UILogic, resultView);
            
            // A cancelled request still has its DTO built and returned, but its output and input
            // are not stored in session.
            if (!cancellationToken.IsCancellationRequested)
            {
                await _sessionService.SetSessionDataAsync("CalcOutput", calc.Output);
                await _sessionService.SetSessionDataAsync("CalcInput", calc.Input);
            }

            List<TabDto> moduleTabs = _calculationService.GetModuleTabs(calc);

            List<ActionButton> actionButton = _calculationService.GetActionButtons(calc);

            var resultDto = new ResultsDto
            {
                Output = resultsOutputDto,
                SchemaImgUrl = _calculationService.GetSchemaUrl(calc),
                Tabs = moduleTabs,
                ActionButtons = actionButton
            };

            return resultDto;
        }
    }
}
