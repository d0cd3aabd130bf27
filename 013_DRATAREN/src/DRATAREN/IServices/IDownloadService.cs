/*
 * Declares download helpers: FileStreamResult files for a calculation, UI logic updated from a
 * parameter dictionary, and CAD files fetched asynchronously as bytes, content type and file name.
 */
using System.Collections.Generic;
using Tordalio;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace DRATAREN.IServices
{
    public interface IDownloadService
    {
        string GetFileUrl(string rawUrl);

        FileStreamResult DownloadFile(CalculationBase calc, string downloadParams);

        UILogicBase UpdateUiLogic(Dictionary<string, string> downloadParams, UILogicBase uiLogic);

        Task<(byte[] fileContent, string contentType, string fileName)> DownloadCadFileAsync(string fileUrl);
    }
}
