namespace Domain.Models.BriroLixEntities.ProductCoefficients;

/// <summary>
/// Bicubic specific power polynomial of a product: C1–C4, C5–C8, C9–C12 and C13–C16 are cubics in the
/// condensing temperature (°C) that give the coefficients of a cubic in the evaporating temperature.
/// </summary>
public class SpecificPowerCoefficient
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
}
