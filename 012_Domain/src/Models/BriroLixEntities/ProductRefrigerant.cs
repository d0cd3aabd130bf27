namespace Domain.Models.BriroLixEntities;

/// <summary>
/// A product released for one refrigerant in one operating mode, with its coefficients and limits.
/// </summary>
public class ProductRefrigerant
{
    public int ProductId { get; set; }
    public string RefrigerantCode { get; set; } = string.Empty;
    public OperatingMode OperatingMode { get; set; }
    public int CoefficientsId { get; set; }
    public bool IsVisible { get; set; }

    public virtual Product Product { get; set; } = null!;
    public virtual Refrigerant Refrigerant { get; set; } = null!;
    public virtual Coefficients Coefficients { get; set; } = null!;
    public virtual ICollection<LimitsData> LimitsData { get; set; } = new List<LimitsData>();
}
