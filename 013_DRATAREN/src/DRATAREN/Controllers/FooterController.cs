/*
 * Returns footer content for the signed-in user: version history lines and the disclaimer. Each
 * action reads the user from the session and passes it to the footer service, which builds the
 * result, so both depend on a user already being stored there.
 */
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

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
        return _footerService.GenerateVersionHistory(user);
    }

    [HttpGet]
    [Route("Disclaimer")]
    [AuthenticatedSession]
    public async Task<DisclaimerDto> Disclaimer()
    {
        var user = await _sessionService.GetUserFromSessionAsync();
        return _footerService.GenerateDisclaimer(user);
    }
}
