/*
 * Returns translation data for a language code by passing the code from the path to the web
 * service and wrapping the result in Ok, with no null check.
 */
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class I18nController : Controller
{
    private readonly ITordalioWebService _wDrataRenService;
        
    public I18nController(ITordalioWebService wDrataRenService)
    {
        _wDrataRenService = wDrataRenService;
    }
        
    // GET api/v1/I18n/en
    [HttpGet]
    [Route("{lang}")]
    public IActionResult Get(string lang)
    {
        var result = _wDrataRenService.GetI18n(lang);
        return Ok(result);
    }
}
