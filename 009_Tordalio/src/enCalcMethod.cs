/*
 * Calculation methods numbered 0 to 9 in declaration order; Points1 is 0, so the default value
 * selects it, and CalcMethod_PressureAndDeltaP is 9.
 */
namespace Tordalio
{
    public enum enCalcMethod
    {
        Points1     = 0,
        Points2     = 1,
        Points4     = 2,
        Points6     = 3,
        ESEER       = 4,
        IPLV        = 5,
        prEN14825   = 6,
        EERman      = 7,
        SEPR        = 8,
        CalcMethod_PressureAndDeltaP = 9
    };
}
