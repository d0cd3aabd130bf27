namespace Domain.Models.BriroLixEntities.ProductCoefficients;

/// <summary>
/// Frequency inverter correction of the power consumption of a CS variable-speed product, C1 to C20.
/// </summary>
public class CSPowerFICoefficient
{
    public int Id { get; set; }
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

    /// <summary>
    /// The coefficients C1 to C20 in order, so a collection expression can spread them.
    /// </summary>
    public IEnumerator<double> GetEnumerator() => ((IEnumerable<double>)[C1, C2, C3, C4, C5, C6, C7, C8, C9, C10, C11, C12, C13, C14, C15, C16, C17, C18, C19, C20]).GetEnumerator();
}
