/*
 * Static helpers for numeric checks, one-based character replacement, and conversion between a
 * character and its byte code in the default system encoding.
 */
using System;

namespace SolroVik
{
   class CAPPUtil
   {
      public static bool IsNumeric(object obj)
      {
         double result;
         return double.TryParse(Convert.ToString(obj), out result);
      }

      public static string Mid(string input, int index, char newChar)
      {
         if (input == null)
         {
            throw new ArgumentNullException("input");
         }

         char[] chars = input.ToCharArray();
         // Index is one-based, so 1 replaces the first character; values below 1 or past the end
         // throw.
         chars[index - 1] = newChar;
         return new string(chars);

      } // Mid

      public static Int16 Asc(string String)
      {
         Int16 functionReturnValue;
         byte[] bytes = System.Text.Encoding.Default.GetBytes(String);
         // Only the first byte counts; an empty string throws.
         functionReturnValue = (Int16)bytes[0];
         return functionReturnValue;
      }
     
      public static string Chr(int CharCode)
      {
         string functionReturnValue;
         if (CharCode > 255)
            throw new ArgumentOutOfRangeException("CharCode", CharCode, "CharCode must be between 0 and 255.");
         functionReturnValue = System.Text.Encoding.Default.GetString(new byte[] {(byte) CharCode});
         return functionReturnValue;
      
      }
   }
}
