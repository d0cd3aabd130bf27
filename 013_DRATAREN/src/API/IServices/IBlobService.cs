/*
 * Uploads an IFormFile and reports success as a bool, and creates container and blob clients, plus
 * a SAS string for a given blob.
 */
using System.Threading.Tasks;
using Azure.Storage.Blobs;
using Microsoft.AspNetCore.Http;

namespace API.IServices
{
    public interface IBlobService
    {
        Task<bool> UploadMsAccessDbFileToBlobAsync(IFormFile file);
        BlobContainerClient GetBlobContainerClient();
        BlobClient CreateBlobClient(string storageAccount, string containerName, string blobName);
        string CreateSASForBlob(BlobClient blobClient);
    }
}
