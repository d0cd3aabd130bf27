/*
 * Serializes two-dimensional arrays of any element type as JSON arrays of row arrays, and reads
 * them back. The factory accepts only rank-2 arrays and builds a typed inner converter by
 * reflection. Writing walks the array row by row and hands each element to the element converter,
 * or to the serializer when there is none. Float and double NaN elements are replaced in place
 * with 0 first. Reading deserializes nested lists and converts them with To2D.
 */
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DRATAREN.Utils;

public class CustomJsonConverter : JsonConverterFactory
{
    public override bool CanConvert(Type type)
    {
        // Only rank 2 matches; one-dimensional and jagged arrays use the default handling.
        return type.IsArray && type.GetArrayRank() == 2;
    }

    public override JsonConverter? CreateConverter(Type type, JsonSerializerOptions options)
    {
        Type? elementType = type.GetElementType();
        if (elementType == null)
            return null;

        var converterType = typeof(CustomJsonConverterInner<>)
            .MakeGenericType(elementType);

        // The inner converter's public constructor receives the options so it can look up the
        // element converter.
        return Activator.CreateInstance(converterType, BindingFlags.Instance | BindingFlags.Public, binder: null, args: new object[] { options }, culture: null) as JsonConverter;
    }

    private class CustomJsonConverterInner<T> : JsonConverter<T[,]>
    {
        private readonly JsonConverter<T>? _valueConverter;

        public CustomJsonConverterInner(JsonSerializerOptions options)
        {
            // For object elements no converter is fetched, so each value is serialized by its
            // runtime type.
            _valueConverter = typeof(T) == typeof(object)
                ? null
                : (JsonConverter<T>) options.GetConverter(typeof(T));
        }

        private void ChangeNanValue(ref T value)
        {
            if (value is null) return;
            // && binds tighter than ||, so this reads as (float and NaN) or (double and NaN); a
            // double[,] holding NaN at [0,1] ends up with 0 there.
            if (typeof(T) == typeof(float) && float.IsNaN(Convert.ToSingle(value)) || typeof(T) == typeof(double) && double.IsNaN(Convert.ToDouble(value)))
            {
                value = default;
            }
        }

        public override void Write(Utf8JsonWriter writer, T[,] array, JsonSerializerOptions options)
        {
            // Upper bounds are inclusive: a 2×3 array loops i over 0..1 and j over 0..2 and writes
            // [[a,b,c],[d,e,f]].
            int firstBound = array.GetLowerBound(0); // usually 0
            int firstCount = array.GetUpperBound(0); // usually Length - 1
            int secondBound = array.GetLowerBound(1);
            int secondCount = array.GetUpperBound(1);

            writer.WriteStartArray();
            for (int i = firstBound; i <= firstCount; i++)
            {
                writer.WriteStartArray();
                for (int j = secondBound; j <= secondCount; j++)
                {
                    ChangeNanValue(ref array[i,j]);
                    _valueConverter.WriteOrSerialize(writer, array[i, j], options);
                }
                writer.WriteEndArray();
            }
            writer.WriteEndArray();
        }

        public override T[,]? Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
        {
            // A JSON null gives a null array, and rows of unequal length throw from To2D.
            var list = JsonSerializer.Deserialize<List<List<T>>>(ref reader, options);
            if (list == null)
                return null;

            return list.To2D();
        }
    }
}
