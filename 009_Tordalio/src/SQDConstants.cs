/*
 * Margin bounds and an undefined marker for SQD, plus error-level codes held as strings and chars.
 */
using System;

namespace Tordalio
{
    public static class SQDConstants
    {
        public const int MarginMax = 50;
        public const int MarginMin = -30;

        /// <summary>
        /// -1.0e35 lies inside the float range, so the cast gives a finite value, and a float set
        /// from flUNDEF compares equal to it.
        /// </summary>
        public const float flUNDEF = (float)(-1.0e35);
    }

    public static class SQDErrorLevels
    {
        /// <summary>
        /// None is a single space rather than an empty string, so string.IsNullOrEmpty returns
        /// false for it.
        /// </summary>
        public const string None = " ";

        /// <summary>
        /// The levels are strings, so comparing them numerically means parsing first; ordinally
        /// "-1" sorts before "0" only by character codes.
        /// </summary>
        public const string OK = "-1";
        public const string Level0 = "0";
        public const string Level1 = "1";
        public const string Level2 = "2";

        public const string MultipleWarnings = "!!";
        public const string CharToReplace = "%V";

        /// <summary>
        /// Warning and Error are chars, unlike the string members above them.
        /// </summary>
        public const Char Warning = 'W';
        public const Char Error = 'E';        
    }
}
