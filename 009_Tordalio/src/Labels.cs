/*
 * Fixed default texts for the SQD model and the general options product type.
 */
namespace Tordalio
{
  public static class Labels
  {
    public const string SQDdefaultModel = "SQD3509211-09-6037";
    public const string GeneralOptionsProductType = "CM-RC-02";
  }
}
