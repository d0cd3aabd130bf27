namespace GalreVel
{
    /// <summary>
    /// Einheit der Diagrammachsen; Celsius ist der Wert neuer Diagramme
    /// </summary>
    public enum LimitDataUnit
    {
        Celsius,
        Fahrenheit,
        Bar,
        Psi
    }
}
