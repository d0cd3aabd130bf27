/*
 * Returns series data from the web service: either the summary list of all series or one series'
 * detail by id.
 */
using DRATAREN.IServices;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class SeriesController : Controller
    {
        private readonly ITordalioWebService _wDrataRenService;
        
        public SeriesController(ITordalioWebService wDrataRenService)
        {
            _wDrataRenService = wDrataRenService;
        }
        
        // GET api/v1/Series
        [HttpGet]
        public async Task<IActionResult> Get()
        {
            // The summary list is returned as is, with no null check.
            var result = _wDrataRenService.GetSeriesSummaryList();
            return Ok(result);
        }

        // GET api/v1/Series/Xx1250
        [HttpGet]
        [Route("{seriesId}")]
        public IActionResult Get(string seriesId)
        {
            var result = _wDrataRenService.GetSeriesDetail(seriesId);

            // A null detail becomes a bare 404 without a body, unlike ProductsController, which
            // adds a message.
            if (result == null)
            {
                return NotFound();
            }

            return Ok(result);
        }
    }
}
