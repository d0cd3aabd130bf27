/*
 * Holds a mutable map from a string key to a list of strings.
 */
namespace Tordalio
{
    using System.Collections.Generic;

    public class DBTabDocuGrp
    {
        public Dictionary<string, List<string>> Set = new Dictionary<string, List<string>>();
    }
}
