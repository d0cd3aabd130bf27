/*
 * Issues a SAS token for one blob. The blob service builds a client for the given account,
 * container and blob name, then creates the token for that client.
 */
using DRATAREN.CustomAttributes;
using DRATAREN.IServices;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class StorageAccountController : ControllerBase
{
    private readonly IBlobService _blobService;

    public StorageAccountController(IBlobService blobService)
    {
        _blobService = blobService;
    }
    
    // GET api/v1/StorageAccount
    [HttpGet]
    [AuthenticatedSession]
    public ActionResult<string> GetBlobStorageSasToken([FromQuery] string storageAccount, string containerName, string blobName)
    {
        try
        {
            var blobClient = _blobService.CreateBlobClient(storageAccount, containerName, blobName);

            var result = _blobService.CreateSASForBlob(blobClient);

            return Ok(result);
        }
        catch (Exception ex)
        {
            // An exception from either step becomes 400 carrying only its message.
            return BadRequest(ex.Message);
        }
    }
}
