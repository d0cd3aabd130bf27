/*
 * Serializes any object with default System.Text.Json settings, not the shared custom options.
 */
using System.Text.Json;

namespace API.Utils
{
    public static class JsonUtils
    {
        public static string ToJson(this object inObj)
        {
            return JsonSerializer.Serialize(inObj);
        }
    }
}
