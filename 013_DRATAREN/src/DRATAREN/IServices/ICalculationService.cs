using DRATAREN.DTOs;
using Tordalio;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRATAREN.IServices
{
    /// <summary>
    /// Turns the UI logic object into DTOs for the calculations page, and builds calculations,
    /// tabs, limits and result lists.
    /// </summary>
    public interface ICalculationService
    {
        /// <summary>
        /// Creates a CalculationDto from the ui logic object. The
        /// CalculationDto gets rendered in the calculations page of
        /// the frontend(e.g. multiple controls).
        /// </summary>
        /// <param name="calculationHandlerDto">OPTIONALLY calculationHandlerDto is passed in. If CalculationHandlerDto is present, then this method will not call CalculationHandler(UILogicBase uiLogic).</param>
        Task<CalculationDto> CreateControlsResponse(CalculationHandlerDto? calculationHandlerDto);

        /// <summary>
        /// Builds the action buttons that belong to the given calculation.
        /// </summary>
        List<ActionButton> GetActionButtons(CalculationBase calc);

        /// <summary>
        /// Takes the ui logic object and transforms it in a
        /// CalculationsHandlerDto object that we deliver to the
        /// frontend.
        ///
        /// </summary>
        /// <param name="updates">To deliver updates to the outputs</param>
        Task<CalculationHandlerDto> CalculationHandler(UILogicBase uiLogic, Func<UILogicBase, Task>? updates = null);

        /// <summary>
        /// resultView is expected to be one of the ResultViewConstants values.
        /// </summary>
        ResultsOutputDto GenerateResultsOutputDto(UILogicBase uiLogic, string resultView);

        /// <summary>
        /// All arguments are optional; resetSession asks for a fresh UI logic object instead of the
        /// one kept in the session.
        /// </summary>
        Task<UILogicBase> GetUILogic(string? cid = null, string? mod = null, bool? modeAcc = null, bool resetSession = false);

        /// <summary>
        /// buttonAction is expected to match one of the ButtonActionNames values.
        /// </summary>
        string GetActionButtonName(string buttonAction, UILogicBase uiLogic);

        List<PhLegendDto> ShowPHDiagrLegendTable(CalculationBase calc);

        void SelectSpecificCompressorOrUnit(string type, CalculationHandlerDto calculationHandlerDto);

        /// <summary>
        /// drawingVal may be null, in which case no drawing value is given.
        /// </summary>
        List<LimitDto> GenerateLimitDtos(CalculationBase calc, enCO2Step co2step, string comprName, int? drawingVal);

        /// <summary>
        /// resultIdx is passed as a string.
        /// </summary>
        Task UpdateCalcResultList(UILogicBase uILogic, string resultIdx);

        string GetSchemaUrl(CalculationBase calucalationBase);

        /// <summary>
        /// The cid here is a long, while GetUILogic takes it as a string.
        /// </summary>
        CalculationBase CreateCalc(UserData user, enModulID module, long cid);

        List<TabDto> GetModuleTabs(CalculationBase calc);
    }
}
