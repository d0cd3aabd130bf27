/*
 * Motor IDs run in steps of 100 from 100 to 400; none is 0, so default(enDefaultMotorID) names no
 * member.
 */
namespace Tordalio
{
    public enum enDefaultMotorID
    {
        Hertz50     = 100,
        Hertz60     = 200,
        Hertz50UL   = 300,
        Hertz60UL   = 400
    };
}
