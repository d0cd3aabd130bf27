/*
 * Holds one motor's id, winding design, operating voltage and code as plain fields.
 */
using BelraNex;

namespace Tordalio
{
  public struct BNPMotorsData
  {
    public int motorid;
    public enMotorWindingType design;
    public int opVolt;
    public string motorCode;
  }
}
