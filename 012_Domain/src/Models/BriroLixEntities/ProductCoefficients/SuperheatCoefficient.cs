/*
 * Stores sixteen superheat correction coefficients, referenced from Coefficients through its
 * optional SuperheatCoefficientId.
 */
namespace Domain.Models.BriroLixEntities.ProductCoefficients;

/// <summary>
/// Coefficients of the superheat correction of a product, C1 to C16.
/// </summary>
public class SuperheatCoefficient
{
    public int Id { get; set; }
    /// <summary>
    /// The class only stores C1 to C16. It offers no array or enumerator accessor, so readers take
    /// each value by name.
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
}
