/*
 * Permission names as uppercase strings, each value equal to its member name, so OEM holds "OEM"
 * and TESTER holds "TESTER".
 */
namespace Tordalio
{
    public static class UserPermission
    {
        public const string OEM = "OEM";
        public const string BIM = "BIM";
        public const string ADMIN = "ADMIN";
        public const string WARR = "WARR";
        public const string ACP = "ACP";
        public const string SQD = "SQD";
        public const string TESTER = "TESTER";
    };
}
