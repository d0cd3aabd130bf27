/*
 * CoCur is 0 and the default; Counter is 1.
 */
namespace Tordalio
{
    public enum enFlowType
    {
        CoCur = 0,
        Counter = 1
    };
}
