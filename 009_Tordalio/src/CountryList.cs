using System;
using System.Collections.Generic;

namespace Tordalio
{
  public class CountryList
  {
    /// <summary>
    /// Language the names in Data were loaded in; GetCountryList reloads when another language is
    /// asked for.
    /// </summary>
    private enLanguage isLang; // is printed language
    public enLanguage IsLang { get { return isLang; } set { isLang = value; } }
    private List<CountryData> data = new List<CountryData>();
    public List<CountryData> Data { get { return data; } set { data = value; } }

    public struct CountryData
    {
      public String Code;       // country code: e.g. US for USA (ISO 3166-1 alpha-2)
      public String Name;       // print country name
      public enCountryGroup Group; // country group
      public String Culture;    // culture string e.g. en-US
      public enLanguage Default_Lang;       // default language
      public enUnitSystem Default_Units;    // default unit
      /// <summary>
      /// Only 50 or 60; GetCountryList sets 60 just for the text "60" and 50 for anything else.
      /// </summary>
      public int Default_Hz;        // default Hz (50 or 60)
      /// <summary>
      /// GetCountryList never sets this, so it is always false there.
      /// </summary>
      public Boolean Default_IP;
    }
  }
}
