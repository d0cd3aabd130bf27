/*
 * Looks up one product by id through the web service. A null result becomes 404 with a message
 * naming the id, and anything else becomes 200 with the product.
 */
using DRATAREN.IServices;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class ProductsController : Controller
{
    private readonly ITordalioWebService _wDrataRenService;
        
    public ProductsController(ITordalioWebService wDrataRenService)
    {
        _wDrataRenService = wDrataRenService;
    }

    
    [HttpGet]
    [Route("{productId}")]
    public IActionResult Get(string productId)
    {
        var result = _wDrataRenService.GetProduct(productId);

        if (result == null)
        {
            return NotFound($"Product '{productId}' not found.");
        }

        return Ok(result);
    }
}
