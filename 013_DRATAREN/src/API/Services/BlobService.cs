using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Sas;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Net.Http.Headers;
using API.IServices;
using Azure.Storage.Blobs.Specialized;

namespace API.Services
{
    public class BlobService : IBlobService
    {
        private readonly IConfiguration _configuration;  

        public BlobService(IConfiguration configuration)
        {
            _configuration = configuration;
        }
        
        public BlobContainerClient GetBlobContainerClient()
        {
            // The container name is read from StorageContainers:DbMigration, and the connection
            // string is named BlobStorage.
            var containerName = _configuration.GetSection("StorageContainers").GetSection("DbMigration").Value;
            var storageAccount = _configuration.GetConnectionString("BlobStorage");

            var blobServiceClient = new BlobServiceClient(storageAccount);
            return blobServiceClient.GetBlobContainerClient(containerName);
        }

        private async Task<MemoryStream> ConvertFileToMemoryStream(IFormFile file)
        {
            MemoryStream memoryStream = new MemoryStream();
            await file.CopyToAsync(memoryStream);
            memoryStream.Position = 0; // Ensure the position is at the beginning
            return memoryStream;
        }
        /// <summary>
        /// Throws when the container is missing instead of creating it. Returns true only if both
        /// the main upload and the backup upload report success.
        /// </summary>
        public async Task<bool> UploadMsAccessDbFileToBlobAsync(IFormFile file)
        {   
            var containerClient = GetBlobContainerClient();

            // Check if the container exists
            var exists = await containerClient.ExistsAsync();

            if (!exists) 
            {
                throw new InvalidOperationException("The specified container does not exist.");
            }

            // Copy the upload into a memory stream, so it is possible to make multiple uploads
            var MsAccessDbMemoryStream = await ConvertFileToMemoryStream(file);

            // The memory stream is disposed even if either upload throws.
            try
            {
                // Upload latest version of file to blob storage
                var latestSuccess = await UploadMsAccessDb(containerClient, MsAccessDbMemoryStream);

                // Upload daily backup and cleanup
                var backupSuccess = await AddBackupDbFiles(containerClient, MsAccessDbMemoryStream);

                return latestSuccess && backupSuccess;
            }
            finally
            {
                MsAccessDbMemoryStream.Dispose();
            }
        }

        private static async Task<bool> UploadMsAccessDb(BlobContainerClient containerClient, MemoryStream stream)
        {
            // Replace latest version of file with new upload
            var blobClient = containerClient.GetBlobClient("WTordalio.mdb");
            // Both uploads read the same stream, so it must be rewound before each one.
            stream.Position = 0; // (ConvertFileToMemoryStream ensures its beginning, just to be sure)
            var response = await blobClient.UploadAsync(stream, overwrite: true);
            return !response.GetRawResponse().IsError;
        }

        /// <summary>
        /// Upload a timestamped backup + delete older backups if more than three backups already exist
        /// </summary>
        /// <param name="containerClient"></param>
        private static async Task<bool> AddBackupDbFiles(BlobContainerClient containerClient, MemoryStream stream)
        {
            // Create backup with timestamp
            var timestamp = DateTime.UtcNow.ToString("yyyyMMdd_HHmmss"); // Example: 20240428_141530
            // The timestamp resolves to whole seconds. Because overwrite is false, a second upload
            // within the same second fails on an existing blob instead of replacing it.
            var blobName = $"dbBackups/WTordalio_{timestamp}.mdb";
            var blobClient = containerClient.GetBlobClient(blobName);
            stream.Position = 0;
            var backupResponse = await blobClient.UploadAsync(stream, overwrite: false);

            List<BlobItem> backupList = new List<BlobItem>();
            await foreach (BlobItem blobItem in containerClient.GetBlobsAsync(prefix: "dbBackups/"))
            {
                backupList.Add(blobItem);
            }
            // The listing runs after the new backup is written, so the new file counts toward the
            // three kept. Blobs without a CreatedOn value sort last and are deleted first.
            var oldBackups = backupList
                .OrderByDescending(b => b.Properties.CreatedOn ?? DateTimeOffset.MinValue)
                .Skip(3); 

            // Cleanup failures throw out of the method. The return value reflects only the backup
            // upload.
            foreach (var oldBackup in oldBackups)
            {
                await containerClient.DeleteBlobIfExistsAsync(oldBackup.Name);
            }

            return !backupResponse.GetRawResponse().IsError;
        }

        // This method can be used to upload files to KIT2 and retrieve the file Uri to get download link
        public BlobClient CreateBlobClient(string storageAccount, string containerName, string blobName)
        {
            // storageAccount is the name of a connection string entry in configuration, not an
            // account name.
            var storageConnectionString = _configuration.GetConnectionString(storageAccount);
            if (String.IsNullOrEmpty(storageConnectionString))
                throw new Exception("Connection string for the specified Storage Account does not exists!");
            
            return new BlobClient(storageConnectionString, containerName, blobName);
        }

        // This should be used when wanting to hande the user downloads of Kit2 blobs on the frontend side
        public string CreateSASForBlob(BlobClient blobClient)
        {
            // CanGenerateSasUri is true only when the client holds a shared key credential, such
            // as one built from a connection string that includes the account key.
            if (blobClient.CanGenerateSasUri)
            {          
                // Resource "b" scopes the token to this single blob.
                BlobSasBuilder sasBuilder = new BlobSasBuilder()
                {
                    BlobContainerName = blobClient.GetParentBlobContainerClient().Name,
                    BlobName = blobClient.Name,
                    Resource = "b"
                };

                // Token will expire in five minutes
                sasBuilder.ExpiresOn = DateTimeOffset.UtcNow.AddMinutes(5);

                // Azure.Storage.Sas.BlobContainerSasPermissions
                sasBuilder.SetPermissions(BlobContainerSasPermissions.Read);

                var sasUri = blobClient.GenerateSasUri(sasBuilder).ToString();
                return sasUri;
            }
            else
            {
                throw new Exception("Unable to create SAS url");
            }
        }
    }
}
