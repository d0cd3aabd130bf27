/*
 * Holds the program's user options as a serializable object and adds static helpers for paths,
 * logging and environment checks. Country data is loaded on demand from the countries table
 * through SqlDataBase and cached in CountryList together with the language it was loaded in. The
 * CountryCode setter and the Culture getter load that list when it is empty. CountryList and the
 * selected country data are not serialized; they are recreated after deserialization, where older
 * versions of the stored options are also upgraded. The static path properties read the
 * application settings, expand environment variables and a development placeholder, and return
 * full paths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing.Text;

namespace Tordalio
{
  /// <summary>
  /// This class holds the global options of the program.
  /// </summary>
  [Serializable]
  public class GlobalOptions
  {
    /// <summary>
    /// Read once, when the type is first used; it is true only when the variable is exactly "true".
    /// It selects the LocalApplicationData folders in LogFileDirectory and ProjFileDirectory.
    /// </summary>
    private static readonly bool isDesktop = Environment.GetEnvironmentVariable("IsDesktopAppBuild") == "true";
    public static bool DumpDllCalls { get; set; } = false;
    public static string DllCallDumpFile { get; set; } = null;

    #region options
    /// <summary>
    /// Version stamps for stored options; SetValuesOnDeserialized compares serializedVersion with
    /// these to decide which fields to upgrade.
    /// </summary>
    private const int SERIALIZE_VERSION_1 = 1;
    private const int SERIALIZE_VERSION_2 = 2;
    private const int CURRENT_SERIALIZE_VERSION = SERIALIZE_VERSION_2;

    private enCountryGroup countryGroup;
    /// <summary>
    /// "DE" is both the initial code and the value the CountryCode setter falls back to.
    /// </summary>
    private string countryCode = "DE";
    /// <summary>
    /// Not stored with the options; SetValuesOnDeserialized replaces it with an empty list, which
    /// is reloaded on the next access.
    /// </summary>
    [NonSerialized]
    private CountryList countryList = new CountryList();
    [NonSerialized]
    private CountryList.CountryData myCountryData;
    private enLanguage lang = enLanguage.EN;
    private enUnitSystem unitSystem;
    private string outputHeadLine1 = "";
    private string outputHeadLine2 = "";
    private string outputHeadLine3 = "";
    private Boolean calcWithHeatLoss;
    private Boolean includeSubcooler;
    private enUserGroup userGroup;
    private Boolean userGroup_Warr;
    private Boolean showOverview = true;
    private Boolean touchPadOptimized = false;
    private string csvSeparator = ";";
    private string decimalCharMode = "A"; // A (auto), K (Koma), P (point)
    private bool checkForUpdates = true;
    private bool sendUsageInfo = true;
    private DateTime lastUpdateCheck = new DateTime();

    /// <summary>
    /// Written with the object and upgraded to the current version after reading.
    /// </summary>
    private int serializedVersion = CURRENT_SERIALIZE_VERSION;

    public Boolean Usergroup_Admin { get; set; }
    public Boolean Usergroup_BIM { get; set; }
    public Boolean Usergroup_OEM { get; set; }
    public Boolean Usergroup_Zalvalin { get; set; }
    public Boolean Usergroup_Mivalio { get; set; }
    public Boolean Usergroup_Norrivio { get; set; }
    public Boolean Usergroup_Warr { get; set; }
    public Boolean Usergroup_ACP { get; set; }
    public Boolean Usergroup_SQD { get; set; }
    public Boolean Usergroup_Tester { get; set; }
    /// <summary>
    /// Font family used to generate pdf documents.
    /// </summary>
    public string PdfFontFamily { get; set; }

    public CountryList CountryList { get { return countryList; } set { countryList = value; } }

    /// <summary>
    /// Queries the database only when the cache is empty or was loaded in another language. For
    /// example, a list cached in EN and requested in DE is cleared and queried again. Because the
    /// list is cleared before the query, a failed query leaves it empty with IsLang unchanged, and
    /// the next call tries again.
    /// </summary>
    public virtual CountryList GetCountryList(enLanguage lang)
    {
      if (CountryList.Data.Count == 0 || CountryList.IsLang != lang)
      {
        CountryList.Data.Clear();

        // The rows are sorted by the column named after the language enum, which is the same
        // column the switch below reads for the display name.
        String sqlstr = "SELECT * FROM countries ORDER BY " + lang.ToString();
        SqlDataBase db = new SqlDataBase();
        SqlDBResult dbr = db.SqlQuery(sqlstr, null);
        if (dbr.Success)
        {
          CountryList.IsLang = lang;
          foreach (Dictionary<string, SqlDBResult.value> r in dbr.Data)
          {
            CountryList.CountryData cd = new CountryList.CountryData();
            cd.Code = r["CCODE"].s;
            // The display name comes from the column of the requested language; any language
            // without a case here uses the EN column.
            switch (lang)
            {
              case enLanguage.DE:
                cd.Name = r["DE"].s;
                break;
              case enLanguage.EN:
                cd.Name = r["EN"].s;
                break;
              case enLanguage.FR:
                cd.Name = r["FR"].s;
                break;
              case enLanguage.IT:
                cd.Name = r["IT"].s;
                break;
              case enLanguage.ES:
                cd.Name = r["ES"].s;
                break;
              case enLanguage.PT:
                cd.Name = r["PT"].s;
                break;
              case enLanguage.RU:
                cd.Name = r["RU"].s;
                break;
              case enLanguage.CN:
                cd.Name = r["CN"].s;
                break;
              case enLanguage.JP:
                cd.Name = r["JP"].s;
                break;
              case enLanguage.KO:
                cd.Name = r["KO"].s;
                break;
              case enLanguage.VN:
                cd.Name = r["VN"].s;
                break;
              case enLanguage.FI:
                cd.Name = r["FI"].s;
                break;
              case enLanguage.TH:
                cd.Name = r["TH"].s;
                break;
              default:
                cd.Name = r["EN"].s;
                break;
            }
            // Only the exact texts "US", "EU" and "CN" map to their groups; anything else,
            // including an empty value, becomes INT.
            if (r["CGROUP"].s == "US")
              cd.Group = enCountryGroup.US;
            else if (r["CGROUP"].s == "EU")
              cd.Group = enCountryGroup.EU;
            else if (r["CGROUP"].s == "CN")
              cd.Group = enCountryGroup.CN;
            else
              cd.Group = enCountryGroup.INT;
            cd.Culture = r["CULTURE"].s;
            cd.Default_Lang = Converter.Lang(r["DEF_LANG"].s);
            // Only "IP" selects IP units, and only "60" selects 60 Hz; every other value,
            // including an empty one, gives SI and 50 Hz.
            if (r["DEF_UNIT"].s == "IP")
              cd.Default_Units = enUnitSystem.IP;
            else
              cd.Default_Units = enUnitSystem.SI;
            if (r["DEF_HZ"].s == "60")
              cd.Default_Hz = 60;
            else
              cd.Default_Hz = 50;

            CountryList.Data.Add(cd);
          }
        }
      }
      return CountryList;
    }

    /// <summary>
    /// Builds an entry for each of the first 14 enLanguage values by casting 0 to 13. Each key is
    /// the enum name and each value is the token "SEL_Language_" plus that name, translated into
    /// the given language.
    /// </summary>
    public virtual Dictionary<String, String> GetLanguageList(enLanguage lang)
    {
      Dictionary<String, String> langs = new Dictionary<string, string>();
      for (int i = 0; i < 14; i++) // always add all languages
      {
        String key = ((enLanguage)i).ToString();
        langs.Add(key, DataBase.Token("SEL_Language_" + key, lang, null));
      }
      return langs;
    }

    /// <summary>
    /// Expands real environment variables first. The development placeholder is replaced only if it
    /// is still present afterwards, and both its plain form and its numbered forms 0 to 9 map to
    /// App_Data under the application base directory. For example, the numbered form for job 3
    /// followed by "\refr" becomes "&lt;base&gt;/App_Data/refr" on a system whose separator is "/".
    /// </summary>
    private static string ExpandPath(string path)
    {
      // expand all environment variables
      path = Environment.ExpandEnvironmentVariables(path);
      // The test has no closing percent sign, so it matches the plain and the numbered forms
      // alike.
      if (path.Contains("%BITZERDEV"))
      {
        string baseDevPath = Path.Combine(AppContext.BaseDirectory, "App_Data");
        path = path.Replace("%BITZERDEV%", baseDevPath);
        // profile for specific parallel jobs
        for (int i = 0; i < 10; i++)
        {
          var key = $"%BITZERDEV{i}%";
          path = path.Replace(key, baseDevPath);
        }
      }

      // Only trailing whitespace is removed; leading whitespace stays. Backslashes are read as the
      // separator of this system.
      return path.TrimEnd().Replace('\\', Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// Each access reads the setting again and expands it; Path.GetFullPath resolves a relative
    /// result against the current working directory.
    /// </summary>
    public static string PathToRefrigerantFiles { get { return Path.GetFullPath(ExpandPath(Properties.Settings.Default.RefrigerantPath)); } }

    public static string PathToNameplateFiles { get { return Path.GetFullPath(ExpandPath(Properties.Settings.Default.NameplatePath)); } }
    /// <summary>
    /// Both database paths share the DBPath folder and differ only in the file name taken from the
    /// settings.
    /// </summary>
    public static string PathToDataBase { get { return Path.GetFullPath(Path.Combine(ExpandPath(Properties.Settings.Default.DBPath), Properties.Settings.Default.DBName)); } }
    public static string PathToTechDataDataBase { get { return Path.GetFullPath(Path.Combine(ExpandPath(Properties.Settings.Default.DBPath), Properties.Settings.Default.TechDataDbName)); } }
    /// <summary>
    /// Has a trailing separator so file names can be appended directly.
    /// </summary>
    public static string PathToLicenceText { get { return Path.Combine(PathToImagesDirectory, "licence" + Path.DirectorySeparatorChar); } }

    public static string PathToDefaultDataDirectory { get { return Path.GetFullPath(ExpandPath(Properties.Settings.Default.DefDataPath)); } }
    public static string PathToImagesDirectory { get { return Path.GetFullPath(ExpandPath(Properties.Settings.Default.ImagesPath)); } }
    public static string PathToLimitsDirectory { get { return Path.GetFullPath(ExpandPath(Properties.Settings.Default.LimitsPath)); } }

    /// <summary>
    /// Read-only; it changes only when the CountryCode setter finds a matching country.
    /// </summary>
    public enCountryGroup CountryGroup { get { return countryGroup; } }

    public CountryList.CountryData MyCountryData { get { return myCountryData; } set { myCountryData = value; } }

    /// <summary>
    /// Loads the country list in the current language if it is empty. On a match, the code, the
    /// cached country data and the group are updated together. On no match, the code becomes "DE"
    /// while myCountryData and countryGroup keep their previous values, so setting "XX" gives code
    /// "DE" with the old group.
    /// </summary>
    public string CountryCode
    {
      get { return countryCode; }
      set
      {
        if (CountryList.Data.Count == 0)
          CountryList = GetCountryList(lang);

        // try to find country in list
        int idx = CountryList.Data.FindIndex(dat => dat.Code == value);
        if (idx > -1)
        {
          countryCode = value;
          var country = CountryList.Data[idx];
          myCountryData = country;
          countryGroup = country.Group;
        }
        else
          countryCode = "DE"; // default if not found
      }
    }

    /// <summary>
    /// Returns the culture of the current country code, or "de-DE" when the code is not in the
    /// list, for example because the list could not be loaded.
    /// </summary>
    public string Culture
    {
      get
      {
        string ccode = countryCode; // feld für gefundenen ISO - Code
        if (CountryList.Data.Count == 0)
          CountryList = GetCountryList(lang);
        String culture = "de-DE";
        CountryList countries = CountryList;
        int idx = countries.Data.FindIndex(dat => dat.Code == ccode);
        if (idx > -1)
          culture = countries.Data[idx].Culture;
        return culture;
      }
    }

    public enLanguage Lang { get { return lang; } set { lang = value; } }
    public enUnitSystem UnitSystem { get { return unitSystem; } set { unitSystem = value; } }
    /// <summary>
    /// SiUnits and IpUnits are two views of UnitSystem, so setting SiUnits to false selects IP, and
    /// the reverse holds too.
    /// </summary>
    public Boolean SiUnits { get { return UnitSystem == enUnitSystem.SI; } set { UnitSystem = value ? enUnitSystem.SI : enUnitSystem.IP; } }
    public Boolean IpUnits { get { return UnitSystem == enUnitSystem.IP; } set { UnitSystem = value ? enUnitSystem.IP : enUnitSystem.SI; } }
    public string OutputHeadLine1 { get { return outputHeadLine1; } set { outputHeadLine1 = value; } }
    public string OutputHeadLine2 { get { return outputHeadLine2; } set { outputHeadLine2 = value; } }
    public string OutputHeadLine3 { get { return outputHeadLine3; } set { outputHeadLine3 = value; } }
    public Boolean CalcWithHeatLoss { get { return calcWithHeatLoss; } set { calcWithHeatLoss = value; } }
    public Boolean IncludeSubcooler { get { return includeSubcooler; } set { includeSubcooler = value; } }
    public enUserGroup UserGroup { get { return userGroup; } set { userGroup = value; } }
    public Boolean UserGroup_Warr { get { return userGroup_Warr; } set { userGroup_Warr = value; } }
    public Boolean ShowOverview { get { return showOverview; } set { showOverview = value; } }
    public Boolean TouchPadOptimized { get { return touchPadOptimized; } set { touchPadOptimized = value; } }
    public string CSVSeparator { get { return csvSeparator; } set { csvSeparator = value; } }
    public string DecimalCharMode { get { return decimalCharMode; } set { decimalCharMode = value;  } }
    public Boolean CheckForUpdates { get { return checkForUpdates; } set { checkForUpdates = value; } }
    public Boolean SendUsageInfo { get { return sendUsageInfo; } set { sendUsageInfo = value; } }
    public DateTime LastUpdateCheck { get { return lastUpdateCheck; } set { lastUpdateCheck = value; } }

    /// <summary>
    /// Runs after deserialization and recreates the members that are not stored, with an empty
    /// country list and empty country data.
    /// </summary>
    [OnDeserialized()]
    private void SetValuesOnDeserialized(StreamingContext context)
    {
      CountryList = new CountryList();
      MyCountryData = new CountryList.CountryData();

      // Below version 1, update checks and usage info are switched on; version 1 gets an empty
      // PdfFontFamily. Both cases are then stamped with the current version, so they are not
      // upgraded again.
      if (serializedVersion != CURRENT_SERIALIZE_VERSION)
      {
        if (serializedVersion < SERIALIZE_VERSION_1)
        {
          checkForUpdates = true;
          sendUsageInfo = true;
        }
        else if (serializedVersion < SERIALIZE_VERSION_2)
        {
          PdfFontFamily = "";
        }

        serializedVersion = CURRENT_SERIALIZE_VERSION;
      }
    }

    /// <summary>
    /// Limit diagram setting instance to get a hold of measurements and to avoid any
    /// unnecessary reading of settings.
    /// </summary>
    private static GalreVel.LimitDiagramSettings settings = null;

    /// <summary>
    /// Loads limit editor style settings in the limit diagram settings instance.
    /// </summary>
    /// <returns>Limit editor style settings instance.</returns>
    public static GalreVel.LimitDiagramSettings LimitDiagramSettings
    {
      // Loads the style file only on the first access. If LoadStyleFile throws, the error is
      // ignored and the already created instance is kept and returned without another load. If the
      // constructor itself throws, settings stays null and the next access tries again.
      get
      {
        if (settings == null)
        {
          string stylePath = Path.Combine(PathToImagesDirectory, "limits", "LimitEditor.style");

          try
          {
            settings = new GalreVel.LimitDiagramSettings();
            settings.LoadStyleFile(stylePath);
          }
          catch
          {
          }
        }

        return settings;
      }
    }

    [NonSerialized]
    private static Version projectVersion = new Version();
    /// <summary>
    /// A static value shared by all instances; it starts as a new Version until something sets it.
    /// </summary>
    public static Version ProjectVersion
    {
      get { return projectVersion; }
      set { projectVersion = value; }
    }

    /// <summary>
    /// On the desktop build, this returns the log folder under LocalApplicationData without a
    /// trailing separator. Otherwise it uses the BITZERLOG variable, or the temp path when that is
    /// empty.
    /// </summary>
    public static string LogFileDirectory
    {
      get
      {
        if (isDesktop)
        {
          return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TORDALIO", "WindowsSoftware", "log");
        }
        else
        {
          var directory = Environment.GetEnvironmentVariable("BITZERLOG");
          if (string.IsNullOrEmpty(directory))
          {
            directory = Path.GetTempPath();
          }
          // Always ends in a separator so callers can append a file name.
          if (directory.Substring(directory.Length - 1) != Path.DirectorySeparatorChar.ToString())
          {
            directory = directory + Path.DirectorySeparatorChar;
          }
          return directory;
        }
      }
    }

    public static string SQLitePass { get; set; } = string.Empty;


    /// <summary>
    /// Same selection as LogFileDirectory, using BITZERPROJ and a "proj" folder on the desktop
    /// build.
    /// </summary>
    public static string ProjFileDirectory
    {
      get
      {
        if (isDesktop)
        {
          return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TORDALIO", "WindowsSoftware", "proj");
        }
        else
        {
          var directory = Environment.GetEnvironmentVariable("BITZERPROJ");
          if (string.IsNullOrEmpty(directory))
          {
            directory = Path.GetTempPath();
          }
          if (directory.Substring(directory.Length - 1) != Path.DirectorySeparatorChar.ToString())
          {
            directory = directory + Path.DirectorySeparatorChar;
          }
          return directory;
        }
      }
    }
    #endregion

    public static void WriteLog(params String[] message)
    {
      // no log
    }

    /// <summary>
    /// A null object is passed on unchanged. Otherwise, after the messages and "Object data:", each
    /// public field with a non-null value is listed. One-dimensional arrays are listed element by
    /// element: int[] A = {1, 2} gives "A[0]=1" and "A[1]=2". Arrays of higher rank are skipped.
    /// The lines go to the overload above, whose body is empty.
    /// </summary>
    public static void WriteLog(object o, params String[] message)
    {
      if (o == null)
        WriteLog(message);
      else
      {
        List<String> lines = new List<string>();
        lines.AddRange(message);
        lines.Add("Object data:");
        FieldInfo[] fInfos = o.GetType().GetFields();
        foreach (FieldInfo fi in fInfos)
        {
          Object val = fi.GetValue(o);
          if (val != null)
          {
            // type of val is array?
            if (val.GetType().IsArray)
            {
              // rank of the array is 1?  -
              // is only rank 1 to avoid endless or long running array dump
              if (val.GetType().GetArrayRank() == 1)
              {
                int idx = 0;
                foreach (var obj in (Array)val)
                {
                  // A null array element is written as an empty value.
                  lines.Add(fi.Name + "[" + idx.ToString() + "]=" + obj?.ToString());
                  idx++;
                }
              }
            }
            else
              lines.Add(fi.Name + "=" + val.ToString());
          }
        }

        WriteLog(lines.ToArray());
      }
    }

    /// <summary>
    /// Compares the machine name with one fixed name, exactly and case-sensitively.
    /// </summary>
    public static Boolean IsWebserverLive()
    {
      return Environment.MachineName == "WIN01";
    }
    /// <summary>
    /// True when the machine name is one of three fixed names.
    /// </summary>
    public static Boolean IsWebserverTest()
    {
      String mck = Environment.MachineName;
      return (mck == "BITZERDEVW7") || (mck == "devhost1.example") || (mck == "devhost2.example");
    }

    /// <summary>
    /// "K" gives a comma and "P" a point; any other mode, including "A", uses the decimal separator
    /// of the given culture.
    /// </summary>
    public string GetDecimalChar(System.Globalization.CultureInfo cultureInfo)
    {
      if (DecimalCharMode == "K")
        return ",";
      else if (DecimalCharMode == "P")
        return ".";
      else return cultureInfo.NumberFormat.NumberDecimalSeparator;
    }
  }
}
