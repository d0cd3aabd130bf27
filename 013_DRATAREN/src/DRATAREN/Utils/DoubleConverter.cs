/*
 * Round-trips NaN as the JSON string "NaN" and writes infinities as null. Any other string read
 * here goes to GetDouble, which throws.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DRATAREN.Utils;

public class DoubleConverter : JsonConverter<double>
{
    public override double Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) 
        => reader.TokenType == JsonTokenType.String
            && reader.GetString() == "NaN"
                ? double.NaN
                : reader.GetDouble();

    public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options)
    {
        if (double.IsNaN(value))
        {
            writer.WriteStringValue("NaN");
        }
        else if (double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value))
        {
            writer.WriteNullValue();
        }
        else
        {
            writer.WriteNumberValue(value);
        }
    }
}
