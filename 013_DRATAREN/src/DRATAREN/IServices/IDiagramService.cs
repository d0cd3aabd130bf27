/*
 * Declares how calculation diagrams and schemas are returned as FileStreamResult responses; only
 * GenerateLimitDiagram is asynchronous, and it takes UI logic plus the same LimitDto list type
 * that ICalculationService.GenerateLimitDtos returns.
 */
using Tordalio;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRATAREN.IServices
{
    public interface IDiagramService
    {
        FileStreamResult GenerateSchema(CalculationBase calc, string theme, string type, string fileName);

        FileStreamResult GenerateCO2Schema(CalculationBase calc);

        Task<FileStreamResult> GenerateLimitDiagram(UILogicBase uiLogic, Dictionary<string, string> limitParams, List<DRATAREN.DTOs.LimitDto> limitDtos);

        FileStreamResult GenerateDiagram(CalculationBase calc, string diagramParams);

        FileStreamResult GetLimitDiagramLegendImg(Dictionary<string, string> allParams);

        /// <summary>
        /// Returns tooltip text for a float point on the named diagram instead of a stream.
        /// </summary>
        string GetLimitToolTip(CalculationBase calc, string diagramName, float pointX, float pointY);
    }
}
