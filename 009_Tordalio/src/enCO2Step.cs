/*
 * Stages LT to EJ take 0 to 3 and undefined is -1, so default(enCO2Step) is LT, not undefined.
 */
namespace Tordalio
{
    public enum enCO2Step
    {
        undefined = -1,
        LT = 0,
        MT = 1,
        PA = 2,
        EJ = 3
    };
}
