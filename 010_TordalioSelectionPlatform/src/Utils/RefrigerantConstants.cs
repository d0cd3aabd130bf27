namespace Tordalio.Selection.Platform.Utils;

public static class RefrigerantConstants
{
    public const string CO2Code = "R744";

    /// <summary>
    /// These lists are compared by exact string, so codes must match in case and form, for example
    /// "R1234ze(E)".
    /// </summary>
    public static readonly string[] IndividualAgreementRefrigerants =
    [
        "R290",
        "R1270"
    ];

    public static readonly string[] FlammableRefrigerants =
    [
        "R1234yf", "R1234ze(E)", "R290", "R1270", "R454C",
        "R455A"
    ];

    /// <summary>
    /// R290 and R1270 appear in several lists; membership is checked per list, not exclusively.
    /// </summary>
    public static readonly string[] MinDgtFirstGroupRefrigerants =
    [
        "R134a", "R290", "R404A",
        "R407A", "R407F", "R410A", "R507A",
        "R1270", "R448A", "R449A", "R450A",
        "R513A", "R1234yf", "R1234ze(E)", "R515B"
    ];

    /// <summary>
    /// The CSW2 / CSH group of the minimum discharge gas temperature hint (DGT below TC + 15 K).
    /// It takes precedence over the first group, whose medium-pressure refrigerants it repeats.
    /// </summary>
    public static readonly string[] MinDgtCswGroupRefrigerants =
    [
        "R134a", "R450A", "R513A",
        "R1234yf", "R1234ze(E)", "R515B"
    ];

    public static readonly string[] MinDgtSecondGroupRefrigerants =
    [
        "R22", "R407C"
    ];

    public static readonly string[] AlternativeMotorRefrigerants =
    [
        "R404A", "R507A"
    ];
}
