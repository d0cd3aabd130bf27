/*
 * Reads and updates per-user options kept in the session, and stores the UI theme used by the
 * schema diagram. Updates go through the options service, and the stored user is then replaced so
 * that later requests see the new options.
 */
using API.CustomAttributes;
using API.DTOs;
using API.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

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

    [HttpGet]
    [AuthenticatedSession]
    public async Task<OptionDataDto> GetOptions()
    {
        var user = await _sessionService.GetUserFromSessionAsync();

        OptionDataDto options = _optionsService.GetOptionsForUser(user);
        
        return options;
    }
    
    [HttpPost]
    [AuthenticatedSession]
    public async Task<OptionDataDto> SetOptions(OptionsWithPermissionsDto optionsWithPermissions)
    {
        // A missing options list becomes an empty list, while missing permissions are passed on as
        // null.
        List<OptionDto> options = optionsWithPermissions.Options ?? new List<OptionDto>();
        UserPermissionsObjectDto? userPermissions = optionsWithPermissions.UserPermissions;

        var user = await _sessionService.GetUserFromSessionAsync();
        user = _optionsService.SetOptionsForUser(user, options, userPermissions);
        
        // Any stored calculation output for the session is removed before the updated user is
        // saved. The response is then read back from that updated user rather than taken from the
        // request.
        await _sessionService.RemoveSessionDataAsync("CalcOutput");
        await _sessionService.SetSessionDataAsync("User", user);

        OptionDataDto optionDataDto = _optionsService.GetOptionsForUser(user);
        return optionDataDto;
    }

    [HttpPost]
    [Route("Theme")]
    [AuthenticatedSession]
    public Task SetTheme(string theme)
    {
        // The value is stored as given, and DiagramController reads it back under the same Theme
        // key.
        return _sessionService.SetSessionDataAsync("Theme", theme);
    }
}
