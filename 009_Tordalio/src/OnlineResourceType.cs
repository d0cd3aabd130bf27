/*
 * The kinds of online resource the program handles: PDF, HTML or CAD.
 */
namespace Tordalio
{
  public enum OnlineResourceType
  {
    PDF,
    HTML,
    CAD
  }
}
