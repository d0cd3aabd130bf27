/*
 * Converts an int to T by boxing it and unboxing it as T.
 */
using System;

namespace Tordalio
{
    public class EnumConverter<T>
    { 
        public static T FromInt(int n)
        {
            return (T)((object)n);
        }

        public static void Validate(int n, Type en)
        {
        }
    }
}
