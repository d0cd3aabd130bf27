/*
 * Flag set of stages where LT 1, MT 2 and PA 4 combine by bitwise OR, so LT | PA is 5 and 0 means
 * none.
 */
using System;

namespace Tordalio
{
    [Flags]
    public enum enCo2StageEnable
    {
        LT = 1,
        MT = 2,
        PA = 4
    };
}
