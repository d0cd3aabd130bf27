/*
 * Builds a calculation's tab contents: tech data and dimensions, both for a given compressor name,
 * and documentation returned as a nested list.
 */
using API.DTOs;
using Tordalio;
using System.Collections.Generic;

namespace API.IServices
{
    public interface ICalculationTabsService
    {
        /// <summary>
        /// Generate techData tab contents.
        /// </summary>        
        TechDataDto GenerateTechDataDto(CalculationBase calc, string comprName);

        DimensionDto GenerateDimensionsDto(CalculationBase calc, string drawingVal, string comprName, bool? withIQModule);

        List<List<DocumentationDataDto>> GenerateDocumentationDto(CalculationBase calc);
    }
}
