/*
 * Drives a calculation for the web API: it obtains the session's UI logic, creates a calculation
 * for a module and id, runs the calculation handler, and builds the controls response.
 * UserProjectsController calls CreateCalc, then CalculationHandler, then CreateControlsResponse in
 * that order. Other members supply action buttons, result views, limits, module tabs, the schema
 * URL and legend data. Every GetUILogic parameter is optional.
 */
using API.DTOs;
using Tordalio;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace API.IServices
{
    public interface ICalculationService
    {
        Task<CalculationDto> CreateControlsResponse(CalculationHandlerDto calculationHandlerDto);

        List<ActionButton> GetActionButtons(CalculationBase calc);

        Task<CalculationHandlerDto> CalculationHandler(UILogicBase uiLogic,
            Func<UILogicBase, Task> updates = null);

        ResultsOutputDto GenerateResultsOutputDto(UILogicBase uiLogic, string resultView);

        Task<UILogicBase> GetUILogic(string cid = null, string mod = null, bool? modeAcc = null, bool resetSession = false);

        string GetActionButtonName(string buttonAction, UILogicBase uiLogic);

        List<PhLegendDto> ShowPHDiagrLegendTable(CalculationBase calc);

        void SelectSpecificCompressorOrUnit(string type, CalculationHandlerDto calculationHandlerDto);

        List<LimitDto> GenerateLimitDtos(CalculationBase calc, enCO2Step co2step, string comprName, int? drawingVal);

        Task UpdateCalcResultList(UILogicBase uILogic, string resultIdx);

        string GetSchemaUrl(CalculationBase calucalationBase);

        CalculationBase CreateCalc(UserData user, enModulID module, long cid);

        List<TabDto> GetModuleTabs(CalculationBase calc);
    }
}
