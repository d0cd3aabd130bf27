namespace DRATAREN.Utils
{
    /// <summary>
    /// All error messages in one file
    /// </summary>
    public static class ErrorMessages
    {
        /// <summary>
        /// Internal server error message
        /// </summary>
        public const string Internal = "Error: internal error (50)";

        /// <summary>
        ///  Error message for non success request from the frontend
        /// </summary>
        public const string WrongParameters = "Error: wrong parameters (40)";

        #region AzureBlobService

        /// <summary>
        /// Error message when the container does not exists
        /// </summary>
        public const string NoContainer = "The specified container does not exist.";

        /// <summary>
        /// Error message when the connection string does not exists
        /// </summary>
        public const string NoConnectionString = "Connection string for the specified Storage Account does not exists!";

        /// <summary>
        /// Error message when the sas url could not be created
        /// </summary>
        public const string SASurl = "Unable to create SAS url";

        #endregion AzureBlobService
    }
}
