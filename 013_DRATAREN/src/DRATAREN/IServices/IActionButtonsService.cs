/*
 * Declares building a PDF modal DTO and a PDF download URL for a calculation.
 */
using DRATAREN.DTOs;
using Tordalio;

namespace DRATAREN.IServices
{
    public interface IActionButtonsService
    {
        PdfModalDto GeneratePdfModal(CalculationBase calc);
        string GeneratePdfDownloadUrl(CalculationBase calc, PdfDownloadDto pdfDownloadDto);
    }
}
