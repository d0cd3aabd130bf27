/*
 * Returns version history lines and disclaimer data for the user stored in the session. Both
 * actions read that user first and let the footer service build the result from it, so the content
 * can differ from one user to another.
 */
using API.CustomAttributes;
using API.DTOs;
using API.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class FooterController : ControllerBase
{
    private readonly IFooterService _footerService;
    private readonly ISessionService _sessionService;

    public FooterController(IFooterService footerService, ISessionService sessionService)
    {
        _footerService = footerService;
        _sessionService = sessionService;
    }

    [HttpGet]
    [Route("VersionHistory")]
    [AuthenticatedSession]
    public async Task<List<string>> VersionHistory()
    {
        var user = await _sessionService.GetUserFromSessionAsync();

        List<string> versionHistory = _footerService.GenerateVersionHistory(user);

        return versionHistory;
    }

    [HttpGet]
    [Route("Disclaimer")]
    [AuthenticatedSession]
    public async Task<DisclaimerDto> Disclaimer()
    {
        var user = await _sessionService.GetUserFromSessionAsync();

        // The service's DTO is returned as built, with no further filtering in the controller.
        DisclaimerDto disclaimer = _footerService.GenerateDisclaimer(user);

        return disclaimer;
    }
}
