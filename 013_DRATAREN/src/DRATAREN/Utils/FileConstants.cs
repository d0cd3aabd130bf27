namespace DRATAREN.Utils
{
    /// <summary>
    /// File names used in responses.
    /// </summary>
    public static class FileConstants
    {
        /// <summary>
        /// Encoding format used to write the CSV file. It's the default for Windows, important for special characters
        /// </summary>
        public const string CsvEncodingWindows = "Windows-1252";

        /// <summary>
        /// The quotes are part of the string, which is the form a Content-Disposition filename
        /// takes.
        /// </summary>
        public const string TordalioErrorFileName = "\"bitzererror.txt\"";

        public const string TordalioPdfFileName = "\"bitzerdoc.pdf\"";
    }

    /// <summary>
    /// The input types a control can be shown as.
    /// </summary>
    public enum InputTypes
    {
        CheckBox,

        Text,

        Select,

        Label
    }
}
