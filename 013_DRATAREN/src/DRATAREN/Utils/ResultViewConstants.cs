namespace DRATAREN.Utils
{
    /// <summary>
    /// The values that GenerateResultsOutputDto accepts as resultView.
    /// </summary>
    public static class ResultViewConstants
    {
        /// <summary>
        /// Results details view
        /// </summary>
        public const string RESDET = "RESDET";

        /// <summary>
        /// Results overview view
        /// </summary>
        public const string RESOVW = "RESOVW";
    }
}
