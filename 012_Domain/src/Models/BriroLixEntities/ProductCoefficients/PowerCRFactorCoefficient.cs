/*
 * Stores the twenty power consumption factor coefficients of one capacity regulation set,
 * referenced from Coefficients through its optional PowerCRFactorCoefficientId.
 */
namespace Domain.Models.BriroLixEntities.ProductCoefficients;

/// <summary>
/// Capacity regulation factor on the power consumption, C1 to C20.
/// </summary>
public class PowerCRFactorCoefficient
{
    public int Id { get; set; }
    /// <summary>
    /// Unlike the CS frequency inverter sets, this class has no GetEnumerator. C1 to C20 cannot be
    /// spread with a collection expression and must be read by name.
    /// </summary>
    public double C1 { get; set; }
    public double C2 { get; set; }
    public double C3 { get; set; }
    public double C4 { get; set; }
    public double C5 { get; set; }
    public double C6 { get; set; }
    public double C7 { get; set; }
    public double C8 { get; set; }
    public double C9 { get; set; }
    public double C10 { get; set; }
    public double C11 { get; set; }
    public double C12 { get; set; }
    public double C13 { get; set; }
    public double C14 { get; set; }
    public double C15 { get; set; }
    public double C16 { get; set; }
    public double C17 { get; set; }
    public double C18 { get; set; }
    public double C19 { get; set; }
    public double C20 { get; set; }
}
