/*
 * Immutable record of one integer status, one integer and four single-precision values, each
 * settable only at initialization.
 */
namespace Tordalio.Selection.Platform.Abstractions.Inputs;

public record TechDataOutputDto
{
  public int result { get; init; }
  public int o_Mult { get; init; }
  public float o_PC { get; init; }
  public float o_SHT { get; init; }
  public float o_SMT { get; init; }
  public float o_SLT { get; init; }

}
