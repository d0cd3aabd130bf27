namespace GalreVel
{
    /// <summary>
    /// Ergebnis von LimitData.QueryDiagram
    /// </summary>
    public enum DiagramQueryResult
    {
        /// <summary>Punkt liegt in einem geschlossenen Bereich</summary>
        Ok,
        /// <summary>Punkt liegt in keinem geschlossenen Bereich</summary>
        OutOfRange,
        DiagramNotFound,
        StyleFileNotFound,
        StyleFileError,
        /// <summary>Datei enthält kein LimitData</summary>
        DataError,
        /// <summary>Datei nicht lesbar</summary>
        FileError
    }
}
