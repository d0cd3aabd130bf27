namespace Domain.Models.BriroLixEntities;

/// <summary>
/// Hint numbers shown in the first position for a product and refrigerant.
/// </summary>
public class FirstPositionHintsForProduct
{
    public int ProductId { get; set; }
    public string RefrigerantCode { get; set; } = string.Empty;
    public int? AsercomHint { get; set; }
    public int? TentativeDataHint { get; set; }
}

/// <summary>
/// Hint numbers shown in the second position for a product.
/// </summary>
public class SecondPositionHintsForProduct
{
    public int ProductId { get; set; }
    public int? DesignCurrentHint { get; set; }
}
