/*
 * Lists the modules available to the signed-in user. GetModules reads the user from the session
 * and lets the module service build the ModulesDto from it, so the result depends on the user data
 * held in the session.
 */
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers
{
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
        
        // GET api/v1/Module/
        [HttpGet]
        [AuthenticatedSession]
        public async Task<ModulesDto> GetModules()
        {
            var userData = await _sessionService.GetUserFromSessionAsync();
            return _moduleService.GetModules(userData);
        }
    }
}
