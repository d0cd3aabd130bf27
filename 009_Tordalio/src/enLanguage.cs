using System;

namespace Tordalio
{
    /// <summary>
    /// Serializable, so renumbering members would break stored data; Count must stay last.
    /// </summary>
    [Serializable]
    public enum enLanguage
    {
        CN	 = 0, //! Chinese
        DE	 = 1, //! German
        EN	 = 2, //! English
        ES	 = 3, //! Spanish
        FR	 = 4, //! French
        ID	 = 5, //! Indonesian
        IT	 = 6, //! Italian
        JP	 = 7, //! Japanese
        KO	 = 8, //! Korean
        PT	 = 9, //! Portuguese
        RU	 = 10, //! Russian
        VN	 = 11, //! Vietnamese
        FI   = 12, //! Finnish
        TH   = 13, //! Thai
        /// <summary>
        /// Count is the number of languages (14) and is not a language itself.
        /// </summary>
        Count = 14
    };
}
