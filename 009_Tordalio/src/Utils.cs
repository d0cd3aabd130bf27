using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Tordalio
{
  /// <summary>
  /// Static helpers shared by the calculation wrappers and the UI layer; none of them keep state
  /// between calls.
  /// </summary>
  static public class Utils
  {
    /// <summary>
    /// SQD has its own fixed title key; every other module yields "modtitle_" plus the enum name,
    /// for example "modtitle_LH".
    /// </summary>
    static public string GetModuleTitle(enModulID moduleId)
    {
      switch (moduleId)
      {
        case enModulID.SQD:
          return "lab_sqd_pdfprint_headline";
        default:
          return String.Format("{0}{1}", "modtitle_", moduleId);
      }
    }
    
    /// <summary>
    /// This method replaces all decimal separators in a string with the given decimal separator
    /// </summary>
    /// <param name="input">input string</param>
    /// <param name="newSeparator">the new decimal separator</param>
    /// <returns>string with new decimal separators</returns>
    static public string ChangeDecimalSeparator(string input, string newSeparator)
    {
      if (input == null)
      {
        return null;
      }

      // this regex matches decimal numbers (positive and negative values) in strings. These can come in the following variations:
      // 123 -> whole number without separator
      // 123.12 -> number with period separator
      // 123,12 -> number with comma separator
      // -123 -> negative whole number without separator
      // -123.12 -> negative number with period separator
      // -123,12 -> negative number with comma separator
      string pattern = @"\d+(?:[.,]\d+)?";
      // Only digit runs are touched, so a separator between words is kept; "1.5 or 2,25" with ";"
      // gives "1;5 or 2;25". A leading minus is not matched and so stays as it is.
      return Regex.Replace(input, pattern, match  => match.Value.Replace(".", newSeparator).Replace(",", newSeparator));
    }

    /// <summary>
    /// Copies the object through a DataContract round trip, so only members the serializer writes
    /// end up in the copy.
    /// </summary>
    public static T DeepClone<T>(T obj)
    {
      // The check runs before the null test, so a null of a non-serializable type still throws.
      if (!typeof(T).IsSerializable)
      {
        throw new ArgumentException("The type must be serializable.", nameof(obj));
      }

      // Don't serialize a null object, simply return the default for that object
      if (Object.ReferenceEquals(obj, null))
      {
        return default;
      }

      DataContractSerializer serializer = new DataContractSerializer(typeof(T));
      using (Stream stream = new MemoryStream())
      {
        serializer.WriteObject(stream, obj);
        // The stream must be rewound after writing, or ReadObject would start at the end and find
        // nothing.
        stream.Seek(0, SeekOrigin.Begin);
        return (T)serializer.ReadObject(stream);
      }
    }
  }
}
