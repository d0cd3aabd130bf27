/*
 * Default discharge gas temperatures, with one value for _SI units and one for _IP.
 */
namespace Tordalio
{
  public static class DischargeGasTempConstants
  {
    public const double Default_SI = 90;
    public const double Default_IP = 194;
  }
}
