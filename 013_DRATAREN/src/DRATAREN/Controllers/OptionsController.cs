/*
 * Reads and updates the signed-in user's options, and stores the UI theme, all through the
 * session. Both option actions return the option set the service computes from a user object.
 * SetOptions first applies the posted options and permissions, then writes the results back to the
 * session.
 */
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class OptionsController : ControllerBase
{
    private readonly IOptionsService _optionsService;
    private readonly ISessionService _sessionService;
    
    public OptionsController(IOptionsService optionsService, ISessionService sessionService)
    {
        _optionsService = optionsService;
        _sessionService = sessionService;
    }

    // GET api/v1/Options/
    [HttpGet]
    [AuthenticatedSession]
    public async Task<OptionDataDto> GetOptions()
    {
        var user = await _sessionService.GetUserFromSessionAsync();
        return _optionsService.GetOptionsForUser(user);
    }
        
    // POST api/v1/Options/
    [HttpPost]
    [AuthenticatedSession]
    public async Task<OptionDataDto> SetOptions(OptionsWithPermissionsDto optionsWithPermissions)
    {
        // A body without an options list is treated as an empty list.
        var options = optionsWithPermissions.Options ?? new List<OptionDto>();
        var userPermissions = optionsWithPermissions.UserPermissions;
        
        var user = await _sessionService.GetUserFromSessionAsync();
        // The user returned here, not the one read from the session, is what gets stored and used
        // for the response.
        user = _optionsService.SetOptionsForUser(user, options, userPermissions);
        await _sessionService.SetSessionDataAsync("UserCulture", user.Options.Culture);
        await _sessionService.RemoveSessionDataAsync("CalcOutput");
        await _sessionService.SetSessionDataAsync("User", user);

        var result = _optionsService.GetOptionsForUser(user);
        return result;
    }
    
    // POST api/v1/Options/Theme
    [HttpPost]
    [Route("Theme")]
    [AuthenticatedSession]
    public Task SetTheme(string theme)
    {
        // The theme string is stored as sent. DiagramController.GetCalculationSchema reads it back
        // and defaults to "light" when it is missing.
        return _sessionService.SetSessionDataAsync("Theme", theme);
    }
}
