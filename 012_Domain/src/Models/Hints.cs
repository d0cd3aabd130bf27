/*
 * Value type with three settable integer hints; assignment copies all three.
 */
namespace Domain.Models;

public struct Hints
{
    /// <value>HINT1</value>
    public int Hint1 { get; set; }
    /// <value>HINT2</value>
    public int Hint2 { get; set; }
    /// <value>HINT3</value>
    public int Hint3 { get; set; }
}
