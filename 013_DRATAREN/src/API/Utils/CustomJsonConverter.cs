/*
 * Lets System.Text.Json read and write rank-2 arrays as a JSON array of row arrays, e.g. a 2x3 int
 * array becomes [[1,2,3],[4,5,6]]. The factory builds one generic inner converter per element
 * type. That converter writes each cell through the converter the options resolve for the type,
 * and reads by deserializing a list of lists and reshaping it with To2D. Before writing, NaN float
 * or double cells are overwritten with zero in the caller's own array. DoubleConverter separately
 * writes double NaN as the string "NaN" and infinities as null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace API.Utils
{
    public static class JsonSerializerExtensions
    {
        /// <summary>
        /// A null converter means the serializer resolves the type from the options instead.
        /// </summary>
        public static void WriteOrSerialize<T>(this JsonConverter<T> converter, Utf8JsonWriter writer, T value, JsonSerializerOptions options)
        {
            if (converter != null) {
                converter.Write(writer, value, options);
            }
            else {
                JsonSerializer.Serialize(writer, value, typeof(T), options);
            }
        }
    }

    public class CustomJsonConverter : JsonConverterFactory
    {
        /// <summary>
        /// Only rank-2 arrays are claimed, so one-dimensional and jagged arrays keep the
        /// serializer's default handling.
        /// </summary>
        public override bool CanConvert(Type type) {
            return type.IsArray && type.GetArrayRank() == 2;
        }

        public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
        {
            Type elementType = type.GetElementType();
            if (elementType == null)
                return null;

            // Closes the inner converter over the element type, e.g. double[,] gives
            // CustomJsonConverterInner<double>, and passes the options to its constructor.
            Type inner = typeof(CustomJsonConverterInner<>).MakeGenericType(new Type[] { elementType });
            return (JsonConverter)Activator.CreateInstance(inner, BindingFlags.Instance | BindingFlags.Public, binder: null, args: new object[] { options }, null);
        }

        private class CustomJsonConverterInner<T> : JsonConverter<T[,]>
        {
            private readonly JsonConverter<T> _valueConverter;
            public CustomJsonConverterInner(JsonSerializerOptions options) {
                // Object elements get no fixed converter, so each cell is serialized by its
                // runtime type. Other element types are resolved once here, including any
                // converter registered in the options.
                _valueConverter = typeof(T) == typeof(object) ? null : (JsonConverter<T>)options.GetConverter(typeof(T));
            }

            private void ChangeNanValue(ref T value)
            {
                // default(T) is null only for reference and nullable types, which return
                // unchanged. The type checks below short-circuit, so Convert runs only for float
                // or double.
                T defaultNum = default;

                if (defaultNum == null)
                    return;
                
                if (typeof(T) == typeof(float) && float.IsNaN(Convert.ToSingle(value)) ||
                    typeof(T) == typeof(double) && double.IsNaN(Convert.ToDouble(value)))
                {
                    value = defaultNum;
                }
            }

            public override void Write(Utf8JsonWriter writer, T[,] array, JsonSerializerOptions options)
            {
                // Lower and upper bounds are used so that arrays with non-zero lower bounds are
                // walked fully, though the JSON carries no bounds and reads back zero-based.
                var numRows = array.GetLowerBound(0);
                var maxNumRows = array.GetUpperBound(0);
                var numCols = array.GetLowerBound(1);
                var maxNumCols = array.GetUpperBound(1);

                writer.WriteStartArray();
                for (var i = numRows; i <= maxNumRows; i++) {
                    writer.WriteStartArray();
                    for (var j = numCols; j <= maxNumCols; j++) {
                        // Passed by ref, so a NaN cell is set to 0 in the source array, not just
                        // in the output.
                        ChangeNanValue(ref array[i, j]);
                        var converter = _valueConverter;
                        // With no converter the cell is written by the serializer, as with
                        // object arrays.
                        if (converter == null) {
                            JsonSerializer.Serialize(writer, array[i, j], typeof(T), options);
                            continue;
                        }

                        converter.WriteOrSerialize(writer, array[i, j], options);
                    }

                    writer.WriteEndArray();
                }
                writer.WriteEndArray();
            }

            public override T[,] Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
            {
                // Ragged rows make To2D throw, and a JSON null yields a null array.
                var rows = JsonSerializer.Deserialize<List<List<T>>>(ref reader, options);
                return rows == null ? null : (rows.To2D());
            }
        }
    }


    public class DoubleConverter : JsonConverter<double>
    {
        public override double Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
        {
            // Only the exact string "NaN" is accepted as text; any other string or a null token
            // reaches GetDouble, which throws.
            if (reader.TokenType == JsonTokenType.String && reader.GetString() == "NaN")
            {
                return double.NaN;
            }
            return reader.GetDouble();
        }

        public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options)
        {
            if (double.IsNaN(value))
            {
                writer.WriteStringValue("NaN");
                return;
            }

            // WriteNumberValue rejects non-finite values, so both infinities are written as JSON
            // null.
            if (double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value))
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteNumberValue(value);

        }
    }

    public static class ArrayExtensions
    {
        public static T[,] To2D<T>(this List<List<T>> source)
        {
            var firstDim = source.Count;
            // The column count comes from the first row, or is 0 for an empty list, which gives a
            // 0x0 array.
            var secondDim = source.Select(row => row.Count).FirstOrDefault(); 

            var result = new T[firstDim, secondDim];
            // Every row must match that count: for [[1,2],[3]] the count is 2 but the second row
            // has 1, so it throws.
            if (!source.All(row => row.Count == secondDim))
                throw new InvalidOperationException();
            for (int i = 0; i < firstDim; i++)
                for (int j = 0, rowCount = source[i].Count; j < rowCount; j++)
                    result[i,j] = source[i][j];

            return result;
        }
    }
}
