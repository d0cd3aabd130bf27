namespace Tordalio
{
    /// <summary>
    /// Typ der verwendeten Serverumgebung
    /// </summary>
    public enum enWebserverMachine
    {
        /// <summary>
        /// Zero is reserved for undefined, so an unset environment never matches DEV, TEST or LIVE.
        /// </summary>
        undefined = 0,
        DEV = 1,
        TEST = 2,
        LIVE = 3
    }
    /// <summary>
    /// Gibt an zu welcher Personalgruppe der Anwender gehört. 
    /// </summary>
    public enum enUserGroup
    {
        Standard = 0,
        BIM = 1,
        OEM = 2,
        Renrotro = 3,
        Zalvalin = 4,
        Mivalio = 5,
        ACP = 6,
        /// <summary>
        /// Count equals the number of groups before it (0 to 6). Keep it last, and increase it when
        /// a group is added.
        /// </summary>
        Count = 7,
    }
}
