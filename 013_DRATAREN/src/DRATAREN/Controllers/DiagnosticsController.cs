/*
 * Returns an empty 200 OK for GET on api/v1/Diagnostics, doing nothing else.
 */
using Microsoft.AspNetCore.Mvc;


namespace DRATAREN.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class DiagnosticsController : ControllerBase
    {
        [HttpGet]
        public IActionResult Index()
        {
            return Ok();
        }

    }
}
