/*
 * Returns the module list for the session user, built entirely by the module service.
 */
using API.CustomAttributes;
using API.DTOs;
using API.IServices;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class ModuleController : ControllerBase
{
    private readonly IModuleService _moduleService;
    private readonly ISessionService _sessionService;
    
    public ModuleController(IModuleService moduleService, ISessionService sessionService)
    {
        _moduleService = moduleService;
        _sessionService = sessionService;
    }

    [HttpGet]
    [AuthenticatedSession]
    public async Task<ModulesDto> GetModules()
    {
        // The user is read from the session on every call, so the list follows that session's
        // current user data.
        var user = await _sessionService.GetUserFromSessionAsync();
        
        return _moduleService.GetModules(user);
    }
}
