namespace Domain.Models.BriroLixEntities.ProductCoefficients;

/// <summary>
/// Power consumption polynomial of a transcritical product, C1 to C10.
/// </summary>
public class TranscriticalPowerCoefficient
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

    /// <summary>
    /// The coefficients C1 to C10 in order.
    /// </summary>
    public double[] AsArray() => [C1, C2, C3, C4, C5, C6, C7, C8, C9, C10];
}
