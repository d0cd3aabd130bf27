/*
 * Uploads a Microsoft Access database file to Azure Blob Storage and hands out short-lived read
 * links to blobs. An upload checks that the configured container exists, buffers the form file in
 * memory, and writes it twice: once over a fixed-name latest copy and once as a timestamped backup
 * under "dbBackups/". It then prunes the backups to the three newest. The container name comes
 * from StorageContainers:DbMigration and the connection string from "BlobStorage".
 */
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using Azure.Storage.Sas;
using DRATAREN.IServices;

namespace DRATAREN.Services
{
    public class BlobService: IBlobService
    {
        private readonly IConfiguration _configuration;

        public BlobService(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// A new service client is built on every call rather than cached.
        /// </summary>
        public BlobContainerClient GetBlobContainerClient()
        {
            var containerName = _configuration.GetSection("StorageContainers").GetSection("DbMigration").Value;
            var connectionString = _configuration.GetConnectionString("BlobStorage");
            var blobServiceClient = new BlobServiceClient(connectionString);
            var containerClient = blobServiceClient.GetBlobContainerClient(containerName);

            return containerClient;
        }

        /// <summary>
        /// The whole upload is held in memory, and the position is reset so the first reader starts
        /// at byte 0.
        /// </summary>
        private async Task<MemoryStream> ConvertFileToMemoryStream(IFormFile file)
        {
            var stream = new MemoryStream();
            await file.CopyToAsync(stream);
            stream.Position = 0;
            return stream;
        }

        public async Task<bool> UploadMsAccessDbFileToBlobAsync(IFormFile file)
        {

            var containerClient = GetBlobContainerClient();
            if (!await containerClient.ExistsAsync())
            {
                throw new InvalidOperationException("The specified container does not exist.");
            }
            // Both uploads share this one buffer, which is disposed when the method returns.
            await using var stream = await ConvertFileToMemoryStream(file);

            // Returns true only if both uploads report a non-error status; the backup step runs
            // only after the latest upload has returned without throwing.
            var latestSuccess = await UploadMsAccessDb(containerClient, stream);
            var historicalSuccess = await AddBackupDbFiles(containerClient, stream);
            return latestSuccess && historicalSuccess;
        }



        private static async Task<bool> UploadMsAccessDb(BlobContainerClient containerClient, MemoryStream stream)
        {
            var blobClient = containerClient.GetBlobClient("WTordalio.mdb");
            // Each upload leaves the position at the end, so the shared stream is rewound before
            // reading it again.
            stream.Position = 0;
            var latestResponse = await blobClient.UploadAsync(stream, overwrite: true);
            return !latestResponse.GetRawResponse().IsError;
        }

        private static async Task<bool> AddBackupDbFiles(BlobContainerClient containerClient, MemoryStream stream)
        {
            // The name has second resolution, e.g. "WTordalio_20240101_093000.mdb"; two uploads
            // within the same second map to one backup name.
            var timestamp = DateTime.UtcNow.ToString("yyyyMMdd_HHmmss");
            var backupBlobName = "dbBackups/WTordalio_" + timestamp + ".mdb";
            var backupBlobClient = containerClient.GetBlobClient(backupBlobName);
            stream.Position = 0;
            var backupResponse = await backupBlobClient.UploadAsync(stream, overwrite: false);

            var backupList = new List<Azure.Storage.Blobs.Models.BlobItem>();

            await foreach (var blobItem in containerClient.GetBlobsAsync(prefix: "dbBackups/"))
            {
                backupList.Add(blobItem);
            }

            // Keeps the three newest backups by creation time, including the one just written. For
            // example, with five backups the two oldest are deleted. Blobs without a CreatedOn
            // value sort as oldest, so they are removed first.
            var blobsToDelete = backupList
                .OrderByDescending(b => b.Properties.CreatedOn ?? DateTimeOffset.MinValue) // Ensure proper ordering
                .Skip(3);
            // Delete older backups
            foreach (var oldBlob in blobsToDelete)
            {
                await containerClient.DeleteBlobIfExistsAsync(oldBlob.Name);
            }
            return !backupResponse.GetRawResponse().IsError;
        }

        /// <summary>
        /// storageAccount is the name of a connection string in configuration; a missing or empty
        /// one throws.
        /// </summary>
        public BlobClient CreateBlobClient(string storageAccount, string containerName, string blobName)
        {
            var connectionString = _configuration.GetConnectionString(storageAccount);
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new Exception("Connection string for the specified Storage Account does not exists!");
            }

            return new BlobClient(connectionString, containerName, blobName);
        }
        
        /// <summary>
        /// A SAS URI can only be generated when the client holds a shared key credential, such as
        /// one built from an account-key connection string; otherwise this throws.
        /// </summary>
        public string CreateSASForBlob(BlobClient blobClient)
        {
            if (blobClient.CanGenerateSasUri)
            {
                // Resource "b" limits the token to this single blob, and it expires five minutes
                // after creation.
                var sasBuilder = new BlobSasBuilder()
                {
                    BlobContainerName = blobClient.GetParentBlobContainerClient().Name,
                    BlobName = blobClient.Name,
                    ExpiresOn = DateTimeOffset.UtcNow.AddMinutes(5),
                    Resource = "b"
                };

                sasBuilder.SetPermissions(BlobContainerSasPermissions.Read);

                var sasUri = blobClient.GenerateSasUri(sasBuilder).ToString();
                
                return sasUri;
            }
            
            throw new Exception("Unable to create SAS url");
        }
    }
}
