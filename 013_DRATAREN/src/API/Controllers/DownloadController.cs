/*
 * Exposes a file download for the session calculation and a lookup that turns path parameters into
 * a file URL, and delegates both to the download service.
 */
using API.CustomAttributes;
using API.DTOs;
using API.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class DownloadController : ControllerBase
{
    private readonly ICalculationService _calculationService;
    private readonly IDownloadService _downloadService;
    
    public DownloadController(ICalculationService calculationService, IDownloadService downloadService)
    {
        _calculationService = calculationService;
        _downloadService = downloadService;
    }

    [HttpGet]
    [AuthenticatedSession]
    public async Task<FileStreamResult> DownloadFile()
    {
        using UILogicBase uiLogic = await _calculationService.GetUILogic();

        // QueryString.ToString() keeps the leading question mark and yields an empty string when
        // there is no query. The service receives the string unparsed.
        string queryParams = HttpContext.Request.QueryString.ToString();

        return _downloadService.DownloadFile(uiLogic.Calculation, queryParams);
    }

    [HttpGet]
    [Route("GetFileUrl/{*urlParams}")]
    public string GetFileUrl(string urlParams)
    {
        // The whole path tail after GetFileUrl arrives here as one string.
        return _downloadService.GetFileUrl(urlParams);
    }
}
