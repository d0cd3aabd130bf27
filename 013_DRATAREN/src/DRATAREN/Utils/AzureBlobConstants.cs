namespace DRATAREN.Utils
{
    /// <summary>
    /// Constants related to Azure Blob Storage
    /// </summary>
    public static class AzureBlobConstants
    {
        /// <summary>
        /// Name of the section in the appsettings.json related to the blob
        /// </summary>
        public const string StorageContainers = "StorageContainers";

        /// <summary>
        /// Name of the container
        /// </summary>
        public const string ContainerName = "DbMigration";

        /// <summary>
        /// Name of the connection string
        /// </summary>
        public const string ConnectionString = "BlobStorage";

        /// <summary>
        /// Name of the latest mdb file
        /// </summary>
        public const string AccessDbLatest = "WTordalio.mdb";

        /// <summary>
        /// Name of the path in the container where the backup files will be stored
        /// </summary>
        public const string BackupFolderPrefix = "dbBackups/";

        /// <summary>
        /// Name of the mdb files, usually: WTordalio_YYYYMMDDHHmmss.mdb
        /// </summary>
        public const string BackupFilePrefix = "dbBackups/WTordalio_";

        /// <summary>
        /// MsAccess DB File Extension
        /// </summary>
        public const string MdbFileExtension = ".mdb";
    }
}
