/*
 * Turns a list of equal-length rows into a rectangular two-dimensional array, which the 2-D JSON
 * converter uses when reading. Ragged rows throw InvalidOperationException.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DRATAREN.Utils;

public static class ArrayExtensions
{
    public static T[,] To2D<T>(this List<List<T>> source)
    {
        int firstDim = source.Count;
        // The column count comes from the first row, or 0 when there are no rows, so an empty list
        // gives a 0×0 array.
        int secondDim = source.Select(row => row.Count).FirstOrDefault();
        if (!source.All(row => row.Count == secondDim))
            throw new InvalidOperationException();

        var result = new T[firstDim, secondDim];
        for (int i = 0; i < firstDim; i++)
        {
            int secondLength = source[i].Count;
            for (int j = 0; j < secondLength; j++)
            {
                result[i, j] = source[i][j];
            }
        }

        return result;
    }
}
