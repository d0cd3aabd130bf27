/*
 * Builds the PDF modal data and the PDF download URL string for a calculation.
 */
using API.DTOs;
using Tordalio;

namespace API.IServices
{
    public interface IActionButtonsService
    {
        PdfModalDto GeneratePdfModal(CalculationBase calc);

        string GeneratePdfDownloadUrl(CalculationBase calc, PdfDownloadDto pdfDownloadDto);
    }
}
