namespace Domain.Constants;

/// <summary>
/// Refrigerant codes with a standard designation (R number) that the calculation knows. A code
/// outside this list is not a refrigerant at all; a listed code a compressor lacks is a
/// compressor/refrigerant combination that does not exist.
/// </summary>
public static class Refrigerants
{
    public static readonly string[] CompleteListStandardized =
    [
        "R12", "R22", "R23", "R32", "R134a", "R170", "R245fa", "R290", "R404A", "R407A", "R407C",
        "R407F", "R410A", "R437A", "R438A", "R446A", "R448A", "R449A", "R449B", "R450A", "R452A",
        "R452B", "R454A", "R454B", "R454C", "R455A", "R502", "R507", "R507A", "R513A", "R513B",
        "R514A", "R515B", "R537A", "R537B", "R600", "R600a", "R717", "R723", "R744", "R1150",
        "R1233zd(E)", "R1234yf", "R1234ze(E)", "R1270"
    ];
}
