using DRATAREN.DTOs;
using Tordalio;
using System.Collections.Generic;

namespace DRATAREN.IServices
{
    /// <summary>
    /// Builds the technical data, dimension and documentation tabs for one compressor or unit.
    /// </summary>
    public interface ICalculationTabsService
    {
        TechDataDto GenerateTechDataDto(CalculationBase calc, string comprName);

        /// <summary>
        /// withIQModule is nullable; null leaves the IQ module choice unset, which differs from
        /// false.
        /// </summary>
        DimensionDto GenerateDimensionsDto(CalculationBase calc, string drawingVal, string comprName, bool? withIQModule);

        /// <summary>
        /// Gets the documentations for a compressor/unit
        /// </summary>
        /// <param name="comprName">Name of the compressor/unit</param>
        List<List<DocumentationDataDto>> GenerateDocumentationDto(CalculationBase calc, string comprName);
    }
}
