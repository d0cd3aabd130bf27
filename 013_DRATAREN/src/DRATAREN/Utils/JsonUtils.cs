/*
 * Serializes any object with default options rather than the shared options in Helpers.
 */
using System.Text.Json;

namespace DRATAREN.Utils;

public static class JsonUtils {
	public static string ToJson(this object inObj) {
		return JsonSerializer.Serialize(inObj, options: null);
	}
}
