using API.IServices;
using Microsoft.AspNetCore.Authorization;
using API.CustomAttributes;
using Microsoft.AspNetCore.Mvc;
using API.Utils.Helpers;
using Json.Patch;

using API.DTOs;
using Tordalio;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using System.Text.Json;

namespace API.Controllers;

[ApiController]
[Route("api/v1/calc")]
public class CalculationController : ControllerBase
{
    private readonly ICalculationService _calculationService;
    private readonly ISessionService _sessionService;
    private readonly TelemetryClient _telemetryClient;

    /// <summary>
    /// when refreshing breamanager.dll it sometimes get unresponsiv 90sec timeout
    /// </summary>
    private const int RequestTimeout = 90_000; // 90 seconds in milliseconds

    public CalculationController(ICalculationService calculationService, ISessionService sessionService, TelemetryClient telemetryClient)
    {
        _calculationService = calculationService;
        _sessionService = sessionService;
        _telemetryClient = telemetryClient;
    }


    /// <summary>
    /// Extracts the controls of the calculation
    /// </summary>
    /// <returns>A CalculationDto with tabs, inputs and outputs</returns>
    /// <response code="200">Returns the Controls and the Results</response>
    /// <response code="500">If there is an unknown Error</response>
    [HttpGet]
    [AuthenticatedSession]
    public async Task<CalculationDto> Get(string? cid = null, string mod = "VELVORA", bool modeAcc = false, bool resetSession = true)
    {
        var uiLogic = await _calculationService.GetUILogic(cid, mod, modeAcc, resetSession);
        // Disposing uiLogic after the response is built keeps it alive for CreateControlsResponse.
        using (uiLogic)
        {
            CalculationHandlerDto calcHandlerResult = await _calculationService.CalculationHandler(uiLogic);
            CalculationDto result = await _calculationService.CreateControlsResponse(calcHandlerResult);
            return result;
        }
    }

    /// <summary>
    /// Used to update the Controls
    /// </summary>
    /// <returns>A CalculationDto with tabs, inputs and outputs</returns>
    /// <response code="200">Returns the Controls and the Results</response>
    /// <response code="500">If there is an unknown Error</response>
    [HttpPatch]
    [AuthenticatedSession]
    public async Task<CalculationDto> Patch([FromBody] JsonPatch updates, string? cid = null, string mod = "VELVORA", bool modeAcc = false)
    {
        // resetSession is false so the patch applies to the calculation already in the session.
        var uiLogic = await _calculationService.GetUILogic(cid, mod, modeAcc, false);
        using (uiLogic)
        {
            CalculationHandlerDto calcHandlerResult = await _calculationService.CalculationHandler(uiLogic, async uilogic =>
            {
                // handle the input changes prior to the calculationhandling
                if (uilogic?.Calculation != null)
                {
                    // iterate the updated paths
                    foreach (var updateOp in updates.Operations)
                    {
                        if (updateOp != null)
                        {
                            // split the path first element is hte chapterIndex second is the fieldIndex
                            var updatePath = updateOp.Path.Source.Remove(0, 1).Split("/");
                            var parseChapterIdx = int.TryParse(updatePath.ElementAtOrDefault(0), out var chapterIdx);
                            var parseFieldIdx = int.TryParse(updatePath.ElementAtOrDefault(1), out var fieldIdx);
                            // The visible elements are read again for each operation, so an
                            // earlier update that changes visibility shifts the indexes of later
                            // ones.
                            var inputElements = uilogic.GetVisibleInputElements();
                            var updateInputElement = inputElements.ElementAtOrDefault(chapterIdx);
                            var updateInputField = updateInputElement?.Fields.ElementAtOrDefault(fieldIdx);
                            // The field's current runtime type drives deserialization, so a field
                            // holding null cannot be patched.
                            var fieldValueType = updateInputField?.Value?.GetType();
                            var patchValue = updateOp.Value?.ToJsonString();
                            // A missing chapter or field, a field whose current value is null, a
                            // JSON null patch value or a non-numeric index segment all skip the
                            // operation silently. A failed parse leaves the index at 0, so the
                            // parse flags must be checked as well.
                            if (updateInputElement != null && fieldValueType != null && patchValue != null &&
                                parseChapterIdx && parseFieldIdx)
                            {
                                // Each operation's value replaces the field regardless of the op
                                // kind (add, replace, remove).
                                updateInputElement.SetField(fieldIdx, JsonSerializer.Deserialize(patchValue, fieldValueType, CustomJsonSerializerOptionsProvider.Options));
                                // in the CalculationHandler refreshControls = true  with the following Nulling the service will fetch them from the session and will reset the refreshControls flag
                                await _sessionService.RemoveSessionDataAsync("CalcOutput");
                                await _sessionService.RemoveSessionDataAsync("AccessoryUpdates");
                            }
                        }
                    }
                }
            });

            CalculationDto result = await _calculationService.CreateControlsResponse(calcHandlerResult);
            return result;
        }
    }

    [HttpGet("Results")]
    [AuthenticatedSession]
    public async Task<IActionResult> GetResults(CancellationToken cancellationToken, string? cid = null, string mod = "VELVORA", bool modeAcc = false, string? resultView = null)
    {
        enLanguage lang = enLanguage.English;
        _telemetryClient.TrackEvent("GetResults-Start");
        using (var operation = _telemetryClient.StartOperation<DependencyTelemetry>("GetResults"))
        {
            // The work runs on its own task so the delay below can win the race. On timeout this
            // task is not cancelled and keeps running in the background.
            var resultTask = Task.Run(async () =>
            {
                var uiLogic = await _calculationService.GetUILogic(cid, mod, modeAcc, false);
                using (uiLogic)
                {
                    // The language captured here is only used by the timeout message; if the
                    // timeout fires first, the message falls back to English.
                    lang = uiLogic.Calculation.Options.Lang;
                    operation.Telemetry.Properties.TryAdd("CalcInput", JsonSerializer.Serialize(uiLogic.Calculation.Input, CustomJsonSerializerOptionsProvider.Options));
                    ResultsDto results = await CreateResultsResponse(uiLogic, resultView, cancellationToken);
                    return results;
                }
            });

            // make an Responses time out guard. We didnt encountered any runninglonger than 5sec
            var completedTask = await Task.WhenAny(resultTask, Task.Delay(RequestTimeout));

            if (completedTask == resultTask)
            {
                _telemetryClient.TrackEvent("GetResults-End");
                // Awaiting the already completed task rethrows any exception from the calculation.
                var result = await resultTask;
                return new JsonResult(result);
            }
            else
            {
                _telemetryClient.TrackEvent("GetResults-Timeout"); // more a request cancellend but this is result of to long running
                return new ContentResult()
                {
                    StatusCode = StatusCodes.Status504GatewayTimeout,
                    Content = DataBase.Token("timeOutError", lang),
                    ContentType = "text/plain"
                };
            }
        }
    }


    [HttpGet("PredefinedModuleInputs")]
    [AuthenticatedSession]
    public async Task<CalculationDto> GetPredefinedModuleInputs(string mod, string? type, CancellationToken cancellationToken)
    {
        // in this case we dont store the calculation, since we ever needs the predefined one
        var uiLogic = await _calculationService.GetUILogic(null, mod);
        using (uiLogic)
        {
            CalculationHandlerDto calcHandlerResult = await _calculationService.CalculationHandler(uiLogic);
            // select the spec element since the client navigates from overview to a more specific inputs (drawings) and expects to get the same value again
            if (type != null)
            {
                // Runs before the controls response is built so the response reflects the chosen
                // compressor or unit.
                _calculationService.SelectSpecificCompressorOrUnit(type, calcHandlerResult);
            }

            CalculationDto result = await _calculationService.CreateControlsResponse(calcHandlerResult);
            // Uses the current tab view as the result view; when Input is null the view is null.
            result.Results = await CreateResultsResponse(calcHandlerResult.UILogic!, result.Input?.CurrTabView.ToString(), cancellationToken);
            return result;
        }
    }


    [HttpGet("UpdateCalcResultList")]
    [AuthenticatedSession]
    public async Task UpdateCalcResultList(string resultIdx)
    {
        var uiLogic = await _calculationService.GetUILogic();
        using (uiLogic)
        {
            await _calculationService.UpdateCalcResultList(uiLogic, resultIdx);
        }
    }


    private async Task<ResultsDto> CreateResultsResponse(UILogicBase uiLogic, string? resultView, CancellationToken cancellationToken)
    {
        CalculationHandlerDto calcHandlerResult = await _calculationService.CalculationHandler(uiLogic, null);
        var calc = calcHandlerResult.UILogic!.Calculation;
        ResultsOutputDto resultsOutputDto = _calculationService.GenerateResultsOutputDto(calcHandlerResult.UILogic, resultView);

        // just in case the client is canceling the request, just like good old windows dont save results and cancle the request 
        if (!cancellationToken.IsCancellationRequested)
        {
            // cache the data for subsequents request
            await _sessionService.SetSessionDataAsync("CalcOutput", calc.Output);
            await _sessionService.SetSessionDataAsync("CalcInput", calc.Input);
        }


        // Tabs and buttons are read after the calculation handler has run, so they match the
        // stored output.
        List<TabDto>? tabs = _calculationService.GetModuleTabs(calc);
        List<ActionButton>? buttons = _calculationService.GetActionButtons(calc);

        return new ResultsDto
        {
            Output = resultsOutputDto,
            SchemaImgUrl = _calculationService.GetSchemaUrl(calc),
            Tabs = tabs,
            ActionButtons = buttons
        };
    }
}
