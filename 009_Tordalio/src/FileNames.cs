/*
 * Base name, without extension, for exported result workbooks.
 */
namespace Tordalio
{
    public static class FileNames
    {
        public const string DefaultExcelName = "results";
    }
}
