/*
 * Stores one SEPR result as text: the T, Q and SEPR strings, plus five operating points that each
 * hold P, D and COP strings.
 */
namespace Tordalio
{
    public class SeprData
    {
        public struct OpPoint
        {
            public string P;
            public string D;
            public string COP;

            public OpPoint(string p, string d, string cop)
            {
                P = p;
                D = d;
                COP = cop;
            }
        };

        public string T { get; set; }
        public string Q { get; set; }
        public string SEPR { get; set; }

        /// <summary>
        /// All five OpPoint values start as default structs, and their strings are null until set.
        /// </summary>
        public readonly OpPoint[] Data = new OpPoint[5];

        public SeprData(string t = "", string q = "", string sepr = "")
        {
            T = t;
            Q = q;
            SEPR = sepr;
        }
    }
}
