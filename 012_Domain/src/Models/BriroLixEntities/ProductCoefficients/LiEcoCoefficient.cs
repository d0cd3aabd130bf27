namespace Domain.Models.BriroLixEntities.ProductCoefficients;

/// <summary>
/// Coefficients of the liquid injection / economizer port of a product, C1 to C7.
/// </summary>
public class LiEcoCoefficient
{
    public int Id { get; set; }
    public double C1 { get; set; }
    public double C2 { get; set; }
    public double C3 { get; set; }
    public double C4 { get; set; }
    public double C5 { get; set; }
    public double C6 { get; set; }
    public double C7 { get; set; }
}
