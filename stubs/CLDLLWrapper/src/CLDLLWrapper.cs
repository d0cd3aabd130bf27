// Stand-in for the condenser/cooler library wrapper CLDLLWrapper: only the members the
// calculation code calls (the success code of its calls and its module numbers).
namespace CLDLLWrapper
{
    public static class CL
    {
        /// <summary>
        /// Result code of a call that succeeded.
        /// </summary>
        public const int ERR_NOERROR = 0;

        /// <summary>
        /// Module numbers of the library; a module number of the calculation is compared with
        /// them after a cast.
        /// </summary>
        public enum enModul
        {
            CP2000 = 2000,
            CP5000Compact = 5000,
            CP9000 = 9000
        }
    }
}
