/*
 * Writes a value with the given converter, or, when the converter is null, through JsonSerializer
 * using the declared type T.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DRATAREN.Utils;

// https://github.com/dotnet/runtime/blob/v6.0.1/src/libraries/System.Text.Json/src/System/Text/Json/Serialization/JsonSerializerOptions.cs#L41-L67
public static class JsonSerializerExtensions
{
    public static void WriteOrSerialize<T>(this JsonConverter<T>? converter,
        Utf8JsonWriter writer,
        T value,
        JsonSerializerOptions options)
    {
        if (converter != null)
        {
            converter.Write(writer, value, options);
        }
        else
        {
            JsonSerializer.Serialize(writer, value, typeof(T), options);
        }
    }
}
