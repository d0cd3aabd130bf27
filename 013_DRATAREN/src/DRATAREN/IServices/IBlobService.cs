using Azure.Storage.Blobs;
using DRATAREN.Utils;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace DRATAREN.IServices
{
    /// <summary>
    /// Wraps the blob container that holds the current Access database file and its timestamped
    /// backups.
    /// </summary>
    public interface IBlobService
    {
        /// <summary>
        /// Uploads the accessdb file to azure blob stoage
        ///
        /// In order for the function to save a backup in azure, it first downloads the current accessdb file,
        /// then uploads the file(passed as an argument)
        ///
        /// </summary>
        /// <param name="file">accessdb file</param>
        /// <returns> upload operation result</returns>
        Task<bool> UploadMsAccessDbFileToBlobAsync(IFormFile file);

        /// <summary>
        /// Get Blob Container Client
        /// </summary>
        /// <returns>blob storage container</returns>
        BlobContainerClient GetBlobContainerClient();

        /// <summary>
        /// Create a new blob client
        /// </summary>
        ///<paramref name="storageAccount" />
        ///<paramref name="containerName" />
        /// <param name="blobName">name for the mdb file</param>
        /// /// <returns>Blob client</returns>
        BlobClient CreateBlobClient(string storageAccount, string containerName, string blobName);

        /// <summary>
        /// Create a SAS Url that can be downloaded from the frontend
        /// </summary>
        /// <param name="blobClient">Storage account where the file is stored</param>
        /// <returns>SAS Url, an url that has a timestamp and can be shared publicly</returns>
        string CreateSASForBlob(BlobClient blobClient);
    }
}
