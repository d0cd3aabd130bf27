/*
 * Exposes file downloads for the current calculation, file URL lookup and CAD file fetching.
 * DownloadFile gives the download service the calculation plus the query string. GetFileUrl passes
 * its catch-all path straight through. DownloadCad turns the service's bytes, content type and
 * name into a file response.
 */
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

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
        using var uiLogic = await _calculationService.GetUILogic();
        // The query string is forwarded unparsed, so the download service decides which parameters
        // it reads.
        var queryParams = HttpContext.Request.QueryString.ToString();
        
        return _downloadService.DownloadFile(uiLogic.Calculation,  queryParams);
    }

    [HttpGet]
    [Route("GetFileUrl/{*urlParams}")]
    public string? GetFileUrl(string urlParams)
    {
        return _downloadService.GetFileUrl(urlParams);
    }

    [HttpPost]
    [Route("DownloadCad")]
    public async Task<IActionResult> DownloadCad([FromBody] DownloadCadRequest request)
    {
        // Argument, HTTP request and task cancellation failures, including ArgumentException
        // subclasses, become 400 with the exception message. Anything else becomes 500 with a
        // prefixed message.
        try
        {
            var (fileBytes, contentType, fileName) = await _downloadService.DownloadCadFileAsync(request.FileUrl);
            return File(fileBytes, contentType, fileName);
        }
        catch (ArgumentException argEx)
        {
            return BadRequest(new { message = argEx.Message });
        }
        catch (HttpRequestException httpEx)
        {
            return BadRequest(new { message = httpEx.Message });
        }
        catch (TaskCanceledException tcEx)
        {
            return BadRequest(new { message = tcEx.Message });
        }
        catch (Exception ex)
        {
            return StatusCode(StatusCodes.Status500InternalServerError, new { message = "Internal server error: " + ex.Message });
        }
    }
}
