namespace DRATAREN.Utils
{
    /// <summary>
    /// Constants for user details
    /// </summary>
    public static class ClientConstants
    {
        /// <summary>
        /// Client date key
        /// </summary>
        public const string ClientDate = "clientDate";
    }
}
