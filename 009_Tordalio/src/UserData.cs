/*
 * Holds one user's session identifiers, group flags and a GlobalOptions object, and stores those
 * options both in SQL Server tables split by month and in a binary file in the user's application
 * data folder. The Guid constructor drives the database path. It loads the user's row from the
 * current month's UserSettings table, falling back to the previous month. It then bumps or creates
 * the session row and writes the options back through SaveUserSettings. Table names end in the
 * four-digit year and two-digit month, and two static timestamps shared by all instances limit the
 * create-table checks to once per calendar month per process. The remaining methods are thin SQL
 * wrappers for history events, country defaults, permission rows and recent request data.
 */
using System;

using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace Tordalio
{
	/// <summary>
	/// Needed by Clone, which binary-serializes the whole instance, so every instance field,
	/// including options and the MyTordalioData dictionary, goes into the copy.
	/// </summary>
	[Serializable()]
	public class UserData
	{
        /// <summary>
        /// Read once for the whole type, and the comparison is ordinal and case-sensitive, so only
        /// the exact text "true" makes the database methods below return early; "True" or "1" leave
        /// them active.
        /// </summary>
        private static readonly bool isDesktop = Environment.GetEnvironmentVariable("IsDesktopAppBuild") == "true";

        public static bool IncludesACP { get; set; } = true;

        /// <summary>
        /// Kept on this object rather than inside options, so SaveOptions, LoadOptions and
        /// CopyOptions neither store nor restore it, while Clone does carry it.
        /// </summary>
        bool myTordalioAzUgOEM = false;

		private Guid userID = Guid.Empty;
		public Guid UserID { get { return userID; } set { userID = value; } }

		private string ezsessid = "";
		public string eZSESSID { get { return ezsessid; } set { ezsessid = value; } }

		private string jsessionid = "";
		public string JSESSIONID { get { return jsessionid; } set { jsessionid = value; } }

		private string loginmb = "";
		public string LoginMB { get { return loginmb; } set { loginmb = value; } }

		private string myTordalioAzID = "";
		private string myTordalioAzName = "";

		public string MyTordalioAzID { get { return myTordalioAzID; } set { myTordalioAzID = value; } }
		public string MyTordalioAzName { get { return myTordalioAzName; } set { myTordalioAzName = value; } }
		public bool MyTordalioAzUgOEM { get { return myTordalioAzUgOEM; } set { myTordalioAzUgOEM = value; } }

		/// <summary>
		/// Like the AzUgOEM flag, this lives outside options, so the options file and CopyOptions
		/// ignore it and only Clone copies it.
		/// </summary>
		private Dictionary<string, string> myTordalioData = new Dictionary<string, string>();
		public Dictionary<string, string> MyTordalioData { get { return myTordalioData; } set { myTordalioData = value; } }

		/// <summary>
		/// The object that the file methods serialize and that the database methods read and write;
		/// the setter and LoadOptions replace the whole reference rather than copying values into
		/// it.
		/// </summary>
		GlobalOptions options = new GlobalOptions();
		public GlobalOptions Options { get { return options; } set { options = value; } }

		public string Info { get; set; }


        /// <summary>
        /// Each Usergroup_ property only forwards to the same-named flag on options, so these flags
        /// travel with the options file and CopyOptions, but SaveUserSettings never writes them to
        /// the database.
        /// </summary>
        public bool Usergroup_Admin
        {
            get { return options.Usergroup_Admin; }
            set { options.Usergroup_Admin = value; }
        }

        public bool Usergroup_BIM
        {
            get { return options.Usergroup_BIM; }
            set { options.Usergroup_BIM = value; }
        }

        public bool Usergroup_OEM
        {
            get { return options.Usergroup_OEM; }
            set { options.Usergroup_OEM = value; }
        }

        public bool Usergroup_Zalvalin
        {
            get { return options.Usergroup_Zalvalin; }
            set { options.Usergroup_Zalvalin = value; }
        }

        public bool Usergroup_Mivalio
        {
            get { return options.Usergroup_Mivalio; }
            set { options.Usergroup_Mivalio = value; }
        }

        public bool Usergroup_Norrivio
        {
            get { return options.Usergroup_Norrivio; }
            set { options.Usergroup_Norrivio = value; }
        }

        public bool Usergroup_ACP
        {
            get { return options.Usergroup_ACP; }
            set { options.Usergroup_ACP = value; }
        }

        public bool Usergroup_Warr
        {
            get { return options.Usergroup_Warr; }
            set { options.Usergroup_Warr = value; }
        }

        public bool Usergroup_SQD
        {
            get { return options.Usergroup_SQD; }
            set { options.Usergroup_SQD = value; }
        }

        public bool Usergroup_Tester
        {
            get { return options.Usergroup_Tester; }
            set { options.Usergroup_Tester = value; }
        }

        public bool EnableCO2Ejektor { get; set; } = true;

        /// <summary>
        /// Sets no defaults and runs no query, so options keep whatever GlobalOptions' own
        /// constructor gives them.
        /// </summary>
        public UserData()
		{
        }

        public List<string> UserRoleList { get; set; }

        /// <summary>
        /// Only uid is read by this constructor body. A non-empty uid loads that user's stored
        /// options and counts a new session, while Guid.Empty creates a brand-new user id and row;
        /// both paths end by saving the options.
        /// </summary>
        public UserData( 
            Guid uid, 
            string ezid = "",
            string logintm = "",
            string info = "",
            string jsid = "",
            Dictionary<string, string> sett = null)
		{
			// GetUserSettings sets Options.UserGroup but none of these flags, so a freshly
			// constructed instance starts with every Usergroup_ flag false.
			Usergroup_Admin = false;
			Usergroup_BIM = false;
			Usergroup_OEM = false;
            Usergroup_ACP = false;
			Usergroup_SQD = false;
			Usergroup_Tester = false;
			Usergroup_Zalvalin = false;
			Usergroup_Mivalio = false;
			Usergroup_Norrivio = false;
            Usergroup_Warr = false;

			// These values survive only when GetUserSettings is skipped (empty uid) or returns
			// early on a desktop build; otherwise it overwrites every one of them, even when it
			// finds no row.
			Options.UserGroup = enUserGroup.Standard;
			Options.Lang = enLanguage.EN;
			Options.CountryCode = "DE";
			Options.UnitSystem = enUnitSystem.SI;
			Options.ShowOverview = true;
			Options.CSVSeparator = ";";

			// Called while UserID is still Guid.Empty, so the SaveUserSettings fallback inside
			// GetUserSettings writes nothing during construction.
			if (uid != Guid.Empty)
			{
				GetUserSettings( uid );
			}

			if (uid != Guid.Empty)
			{
				DateTime asDateTime = DateTime.Now;
				// Year is formatted with "####" and month with "00", so month 3 gives the year
				// digits followed by "03", the same suffix scheme every UserSettings_ and
				// UserHistory_ table uses.
				string tableCode = asDateTime.Year.ToString("####") + asDateTime.Month.ToString("00");

				// Update-then-insert in one batch: an existing row for this user in this month's
				// table gets LastSession refreshed and SessionCnt raised by one; when no row
				// matched, @@ROWCOUNT is 0 and a new row starts with SessionCnt 1 and MyTordalioID
				// 0.
				string sqlcmd = ""
					+ "  UPDATE [UserSettings_" + tableCode + "]          "
					+ "  SET    LastSession = getdate(),                 "
					+ "         MyTordalioAzID = @MyTordalioAzID,                 "
					+ "         SessionCnt  = SessionCnt + 1          "
					+ "  WHERE  UserID = '" + uid.ToString() + "' "
					+ "  IF @@ROWCOUNT = 0 "
					+ "      INSERT INTO [UserSettings_" + tableCode + "] ( UserID, LastSession, SessionCnt, CreateDate, MyTordalioID, MyTordalioAzID ) "
					+ "      VALUES ( @UserID, getdate(), '1', getdate(), '0', @MyTordalioAzID ) "
					+ "";
				// A null MyTordalioAzID is sent as an empty string.
				var sqlparam = new Dictionary<string, object>()
				{
					{ "@MyTordalioAzID", MyTordalioAzID ?? "" },
					{ "@UserID", uid },
				};
				SqlDataBase sql = new SqlDataBase();
				sql.SqlQuery( sqlcmd, sqlparam );
			}
			else
			{
				// The generated id is written into the new row first and only copied to UserID at
				// the end of the constructor.
				uid = Guid.NewGuid();

				DateTime asDateTime = DateTime.Now;
				string tableCode = asDateTime.Year.ToString("####") + asDateTime.Month.ToString("00");

				// The new row is seeded with the constructor defaults for country, language and
				// unit system; language and unit system go in as their enum names.
				string sqlcmd = ""
					+ "  INSERT INTO [UserSettings_" + tableCode + "] ( UserID, LastSession, SessionCnt, CreateDate, MyTordalioID, MyTordalioAzID,                                                          Opt_Country, Opt_Language, Opt_UnitSystem )          "
					+ "  VALUES ( '" + uid.ToString() + "', getdate(), '1', getdate(), '0', @MyTordalioAzID,                   @Country,'" + Options.Lang.ToString() + "', '" + Options.UnitSystem.ToString() + "' ) ";
				var sqlparam = new Dictionary<string, object>()
				{
					{ "@MyTordalioAzID", MyTordalioAzID ?? "" },
					{ "@Country", Options.CountryCode.ToString() },
				};
				SqlDataBase sql = new SqlDataBase();
				sql.SqlQuery( sqlcmd, sqlparam );
			}

			// UserID must be set before SaveUserSettings, which skips Guid.Empty; the save then
			// fills all option columns of this month's row created or updated above.
			UserID = uid;
			SaveUserSettings();
		}

        /// <summary>
        /// Builds short cookie codes that differ from the database codes. ShowOverview true gives
        /// "" here but "X" in the table, and the user group becomes B, O, A or "" instead of the
        /// enum name. For example, a ";" separator maps to "S", as does any separator other than
        /// tab or comma.
        /// </summary>
        public Dictionary<string, string> GetCookieSettFromOptions()
        {
            var sett = new Dictionary<string, string>()
            {
                ["lng"] = Options.Lang.ToString(),
                ["unt"] = Options.UnitSystem == enUnitSystem.IP ? "i" : "s",
                ["ctr"] = Options.CountryCode.ToString(),
                ["whl"] = Options.CalcWithHeatLoss ? "X" : "",
                ["isc"] = Options.IncludeSubcooler ? "X" : "",
                ["ovw"] = Options.ShowOverview ? "" : "N",
                ["csv"] = (Options.CSVSeparator == "\t" ? "T" : (Options.CSVSeparator == "," ? "K" : "S")),
                ["tpo"] = Options.TouchPadOptimized ? "X" : "",
                ["dcm"] = (Options.DecimalCharMode == "K" ? "K" : (Options.DecimalCharMode == "P" ? "P" : "A")),
                ["lug"] = (Options.UserGroup == enUserGroup.BIM ? "B" : (Options.UserGroup == enUserGroup.OEM ? "O" 
                        : (Options.UserGroup == enUserGroup.ACP ? "A" : "" ) ))

            };
            return sett;
        }

        /// <summary>
        /// Writes the current options into this month's UserSettings row for UserID, creating the
        /// month's table first when the static check says the month changed.
        /// </summary>
        public void SaveUserSettings()
		{
			if (isDesktop)
			{
				return;
			}
            
			// Guid.Empty means there is no identity yet, as during the constructor's call to
			// GetUserSettings, so nothing is written.
			if (UserID != Guid.Empty)
			{
				// Headlines must be non-null because Replace is called on them. Single quotes are
				// removed, then anything past 200 characters is cut, so a 250-character headline
				// keeps its first 200.
				string head1 = Options.OutputHeadLine1.Replace("'", "");
				head1 = (head1.Length > 200 ? head1.Substring(0, 200) : head1);

				string head2 = Options.OutputHeadLine2.Replace("'", "");
				head2 = (head2.Length > 200 ? head2.Substring(0, 200) : head2);

				string head3 = Options.OutputHeadLine3.Replace("'", "");
				head3 = (head3.Length > 200 ? head3.Substring(0, 200) : head3);

				// Encodes the separator: "," becomes K, tab becomes T, and anything else,
				// including ";", becomes S. GetUserSettings decodes these letters back.
				string csvSep = "S";
				if (Options.CSVSeparator == ",") csvSep = "K";
				if (Options.CSVSeparator == "\t") csvSep = "T";

				// Only K and P are kept; every other mode, including the empty string
				// GetUserSettings sets when no row exists, is stored as A.
				string decPoint = "A";
				if (Options.DecimalCharMode == "K") decPoint = "K";
				if (Options.DecimalCharMode == "P") decPoint = "P";

				// The UPDATE touches Opt_UserGroup only when MyTordalioAzID is non-empty, so
				// otherwise an existing row keeps its stored group, while the INSERT branch below
				// always writes Options.UserGroup.
				string usergroup = "";
				if (!String.IsNullOrEmpty(MyTordalioAzID))
					usergroup = "  Opt_UserGroup  = '" + Options.UserGroup.ToString() + "', ";



				DateTime asDateTime = DateTime.Now;
				string tableCode = asDateTime.Year.ToString("####") + asDateTime.Month.ToString("00");

				// lastCheckUserSettings starts as the default DateTime (year 1, January), so the
				// first save in a process always runs the check, then once per calendar month. It
				// is stamped before the query runs, so a failed create is not retried by this
				// process until the month changes.
				if (DateTime.Now.Year != lastCheckUserSettings.Year || DateTime.Now.Month != lastCheckUserSettings.Month)
				{
					lastCheckUserSettings = DateTime.Now;

					// The IF NOT EXISTS guard turns this into a no-op when the table already
					// exists, for example when another process created it this month.
					string sqlcmdCreateTable = ""
						+ " IF NOT EXISTS ("
						+ "     SELECT * FROM sys.objects "
						+ "     WHERE object_id = OBJECT_ID(N'[UserSettings_" + tableCode + "]') AND type in (N'U') )"
						+ "         CREATE TABLE [UserSettings_" + tableCode + "] ("
						+ "               [UserID]            [uniqueidentifier]  NOT NULL,  "
						+ "                 [LastSession]       [datetime]  NULL,"
						+ "              [SessionCnt]        [int] NULL,   "
						+ "               [MyTordalioID]        [int] NULL,  "
						+ "                  [MyTordalioAzID]      [nvarchar](200) NULL,  "
						+ "                   [Opt_Country]       [char](2) NULL,"
						+ "                [Opt_Language]      [char](2) NULL, "
						+ "                  [Opt_UnitSystem]    [char](2) NULL,  "
						+ "                  [Opt_Headline1]     [nvarchar](max) NULL,"
						+ "              [Opt_Headline2]     [nvarchar](max) NULL,   "
						+ "                   [Opt_Headline3]     [nvarchar](max) NULL,  "
						+ "                  [Opt_Heatloss]      [char](1) NULL,   "
						+ "                     [Opt_InclSubcooler] [char](1) NULL,  "
						+ "                   [Opt_UserGroup]     [nchar](10) NULL,   "
						+ "                    [CreateDate]        [datetime]      NULL,"
						+ "                 [Opt_ShowOverview]  [char](1) NULL,  "
						+ "                    [Opt_DecimalPoint]  [char](1) NULL,  "
						+ "                    [Opt_CSVSeparator]  [char](1) NULL, "
						+ "                   [Opt_TouchPadOpti]  [char](1) NULL,  "
						+ "                    CONSTRAINT[PK_UserSettings_" + tableCode + "] PRIMARY KEY CLUSTERED "
						+ "                    ("
						+ "                        [UserID] ASC"
						+ "                    )"
						+ "                    WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, "
						+ "                        ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY] ) ";

					SqlDataBase sqlCT = new SqlDataBase();
					sqlCT.SqlQuery( sqlcmdCreateTable );
				}

				// Same update-then-insert pattern as the constructor. Boolean options are stored
				// as "X" or an empty string, except ShowOverview, which uses "X" or "N".
				string sqlcmd = ""
						+ "  UPDATE [UserSettings_" + tableCode + "]   "
						+ "  SET    Opt_Language        = '" + Options.Lang.ToString() + "',"
						+ "         Opt_UnitSystem      = '" + Options.UnitSystem.ToString() + "',"
						+ "         Opt_Country         = @Country,"
						+ "         Opt_Headline1       = @Head1,"
						+ "         Opt_Headline2       = @Head2,"
						+ "         Opt_Headline3       = @Head3,"
						+ "         Opt_Heatloss        = '" + (Options.CalcWithHeatLoss ? "X" : "") + "',"
						+ "         Opt_InclSubcooler   = '" + (Options.IncludeSubcooler ? "X" : "") + "', " + usergroup + ""
						+ "         Opt_ShowOverview    = '" + (Options.ShowOverview ? "X" : "N") + "',"
						+ "         Opt_DecimalPoint    = '" + decPoint + "',"
						+ "         Opt_CSVSeparator    = '" + csvSep + "',"
						+ "         Opt_TouchPadOpti    = '" + (Options.TouchPadOptimized ? "X" : "") + "'"
						+ "   WHERE  UserID = '" + UserID.ToString() + "'"
						+ "   IF @@ROWCOUNT = 0"
						+ "         INSERT INTO [UserSettings_" + tableCode + "]"
						+ "                (UserID, "
						+ "                 Opt_Language, Opt_UnitSystem, Opt_Country, "
						+ "                 Opt_Headline1, Opt_Headline2, Opt_Headline3, "
						+ "                  Opt_Heatloss, Opt_InclSubcooler, Opt_UserGroup, "
						+ "                 Opt_ShowOverview, Opt_DecimalPoint, Opt_CSVSeparator, "
						+ "                 Opt_TouchPadOpti)"
						+ "         VALUES ('" + UserID.ToString() + "',"
						+ "                 '" + Options.Lang.ToString() + "', '" + Options.UnitSystem.ToString() + "', @Country,"
						+ "                 @Head1, @Head2, @Head3,"
						+ "                 '" + (Options.CalcWithHeatLoss ? "X" : "") + "', '" + (Options.IncludeSubcooler ? "X" : "") + "', '" + Options.UserGroup.ToString() + "',"
						+ "                 '" + (Options.ShowOverview ? "X" : "N") + "', '" + decPoint + "', '" + csvSep + "',"
						+ "                 '" + (Options.TouchPadOptimized ? "X" : "") + "' )  ";

				// Country and the three headlines go in as parameters, and the other values are
				// inlined into the command text.
				var sqlparam = new Dictionary<string, object>()
				{
					{ "@Country", Options.CountryCode.ToString() }, { "@Head1", head1 },
					{ "@Head2", head2 }, { "@Head3", head3 },
				};

				SqlDataBase sql = new SqlDataBase();
				sql.SqlQuery( sqlcmd, sqlparam );
			}
		}


		public void SetUserHeadlines()
		{
			if (isDesktop)
            {
                return;
            }
        }

		public void GetUserHeadlines()
		{
			if (isDesktop)
            {
                return;
            }
        }

        /// <summary>
        /// Static, so all instances share one monthly create-table check for UserSettings.
        /// </summary>
        static DateTime lastCheckUserSettings = new DateTime();

        /// <summary>
        /// Reads the row for uid from this month's table, or failing that from last month's, and
        /// then assigns every option from it or from the defaults below. The values only reach the
        /// current month's table when SaveUserSettings runs later.
        /// </summary>
        public void GetUserSettings(Guid uid)
		{
			if (isDesktop)
			{
				return;
			}

			// success turns true only when a row comes back. The locals double as defaults, and
			// chDecimalCharMode starts empty rather than "A".
			bool success = false;
			enLanguage language = enLanguage.EN;
			enUnitSystem unitSystem = enUnitSystem.SI;
			string countryCode = "DE";
			string outputHead1 = "";
			string outputHead2 = "";
			string outputHead3 = "";
			bool calcWithHeatLoss = false;
			bool incSubcool = false;
			bool showOverview = true;
			string csvSeparator = ";";
			bool touchPadOpti = false;
			string chDecimalCharMode = String.Empty;

			enUserGroup userGroup = enUserGroup.Standard;


			DateTime myDate = DateTime.Now;
			string tableCode = myDate.Year.ToString("####") + myDate.Month.ToString("00");

			string sqlcmd = ""
					+ " SELECT *   "
					+ " FROM   [UserSettings_" + tableCode + "]  "
					+ " WHERE  UserID = '" + uid.ToString() + "' ";
			SqlDataBase sql = new SqlDataBase();
			SqlDBResult result1 = sql.SqlQuery( sqlcmd );
			if (result1.Success)
			{
				// The primary key on UserID allows at most one row, and every column is read from
				// Data[0] in any case.
				foreach (var dataset in result1.Data)
				{
					success = true;
					language = Converter.Lang(result1.Data[0]["Opt_Language"].s);
					// Only the exact text "IP" selects IP; anything else, including an empty
					// column, gives SI.
					unitSystem = (result1.Data[0]["Opt_UnitSystem"].s == "IP" ? enUnitSystem.IP : enUnitSystem.SI);
					countryCode = result1.Data[0]["Opt_Country"].s;
					outputHead1 = result1.Data[0]["Opt_Headline1"].s;
					outputHead2 = result1.Data[0]["Opt_Headline2"].s;
					outputHead3 = result1.Data[0]["Opt_Headline3"].s;
					calcWithHeatLoss = (result1.Data[0]["Opt_Heatloss"].s == "X");
					incSubcool = (result1.Data[0]["Opt_InclSubcooler"].s == "X");
					// Only "N" hides the overview; "X" or an empty value shows it.
					showOverview = (result1.Data[0]["Opt_ShowOverview"].s != "N");
					csvSeparator = (result1.Data[0]["Opt_CSVSeparator"].s == "T" ? "\t" : (result1.Data[0]["Opt_CSVSeparator"].s == "K" ? "," : ";"));
					touchPadOpti = (result1.Data[0]["Opt_TouchPadOpti"].s == "X");
					chDecimalCharMode = (result1.Data[0]["Opt_DecimalPoint"].s == "K" ? "K" : (result1.Data[0]["Opt_DecimalPoint"].s == "P" ? "P" : "A"));
					// Group names must match exactly; any other stored text falls back to
					// Standard.
					userGroup = (result1.Data[0]["Opt_UserGroup"].s == "BIM" ? enUserGroup.BIM : (result1.Data[0]["Opt_UserGroup"].s == "OEM" ? enUserGroup.OEM 
					              : (result1.Data[0]["Opt_UserGroup"].s == "ACP" ? enUserGroup.ACP : enUserGroup.Standard) ));
				}
			}
			else
			{
				// When the query reports failure, the current options are saved, which also runs
				// the monthly table creation. The save uses UserID, not uid, so it writes nothing
				// while UserID is still empty.
				SaveUserSettings();
			}

			// Falls nicht im aktuellen Monat gefunden, versuche es mit den Daten des Vormonats
			if (!success)
			{
				DateTime dt = DateTime.Now;
				// AddMonths(-1) rolls the year back in January, so month 1 yields last year's
				// suffix ending in "12".
				dt = dt.AddMonths( -1 );
				tableCode = dt.Year.ToString("####") + dt.Month.ToString("00");

				var sqlcmdOld = ""
						+ " SELECT *   "
						+ " FROM   [UserSettings_" + tableCode + "]  "
						+ " WHERE  UserID = '" + uid.ToString() + "' ";
				SqlDataBase sqlOld = new SqlDataBase();
				SqlDBResult result2 = sqlOld.SqlQuery( sqlcmdOld );
				if (result2.Success)
				{
					foreach (var dataset in result2.Data)
					{
						success = true;
						language = Converter.Lang(result2.Data[0]["Opt_Language"].s);
						unitSystem = (result2.Data[0]["Opt_UnitSystem"].s == "IP" ? enUnitSystem.IP : enUnitSystem.SI);
						countryCode = result2.Data[0]["Opt_Country"].s;
						outputHead1 = result2.Data[0]["Opt_Headline1"].s;
						outputHead2 = result2.Data[0]["Opt_Headline2"].s;
						outputHead3 = result2.Data[0]["Opt_Headline3"].s;
						calcWithHeatLoss = (result2.Data[0]["Opt_Heatloss"].s == "X");
						incSubcool = (result2.Data[0]["Opt_InclSubcooler"].s == "X");
						showOverview = (result2.Data[0]["Opt_ShowOverview"].s != "N");
						csvSeparator = (result2.Data[0]["Opt_CSVSeparator"].s == "T" ? "\t" : (result2.Data[0]["Opt_CSVSeparator"].s == "K" ? "," : ";"));
						touchPadOpti = (result2.Data[0]["Opt_TouchPadOpti"].s == "X");
						chDecimalCharMode = (result2.Data[0]["Opt_DecimalPoint"].s == "K" ? "K" : (result2.Data[0]["Opt_DecimalPoint"].s == "P" ? "P" : "A"));
						userGroup = (result2.Data[0]["Opt_UserGroup"].s == "BIM" ? enUserGroup.BIM : (result2.Data[0]["Opt_UserGroup"].s == "OEM" ? enUserGroup.OEM
                                   : (result2.Data[0]["Opt_UserGroup"].s == "ACP" ? enUserGroup.ACP : enUserGroup.Standard)));
					}
				}
			}

			// Runs whether or not a row was found. A user with no row in either month gets EN, SI,
			// "DE", empty headlines, both calculation flags false and an empty DecimalCharMode,
			// which later encodes as "A".
			Options.Lang = language;
			Options.UnitSystem = unitSystem;
			Options.CountryCode = countryCode;
			Options.OutputHeadLine1 = outputHead1;
			Options.OutputHeadLine2 = outputHead2;
			Options.OutputHeadLine3 = outputHead3;
			Options.CalcWithHeatLoss = calcWithHeatLoss;
			Options.IncludeSubcooler = incSubcool;
			Options.ShowOverview = showOverview;
			Options.CSVSeparator = csvSeparator;
			Options.TouchPadOptimized = touchPadOpti;
			Options.DecimalCharMode = chDecimalCharMode;
			Options.UserGroup = userGroup;
		}

		/// <summary>
		/// File-based counterpart to GetUserSettings; returns false when the options file is
		/// missing or cannot be read.
		/// </summary>
		public bool LoadUserSettings()
        {
			return LoadOptions(OptionsFileName);
		}

		public string ApplicationDataDirectory
		{
			get
			{
				// Directory.CreateDirectory returns without error when the folder already exists,
				// so each read of this property also makes sure the folder is there.
				string appDataDirectory = Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData), "Tordalio");
				Directory.CreateDirectory(appDataDirectory);
				return appDataDirectory;
			}
		}

		public string OptionsFileName
		{
			get { return Path.Combine(ApplicationDataDirectory, "user.options"); }
		}


        /// <summary>
        /// Static, shared by all instances; it plays the same once-per-month role for UserHistory
        /// tables as lastCheckUserSettings does for settings.
        /// </summary>
        static DateTime lastCheckUserHistory = new DateTime();

        /// <summary>
        /// Appends one event row to this month's UserHistory table. param50 must not be null,
        /// because it is enumerated without a check.
        /// </summary>
        public void SaveUserHistory( enLoggingEvents loggevnt, List<string> param50 )
		{
			if (isDesktop)
            {
                return;
            }

            if (UserID != Guid.Empty)
			{
				DateTime myDate = DateTime.Now;
				string tableCode = myDate.Year.ToString("####") + myDate.Month.ToString("00");


				if (DateTime.Now.Year != lastCheckUserHistory.Year || DateTime.Now.Month != lastCheckUserHistory.Month)
				{
					lastCheckUserHistory = DateTime.Now;

					// The primary key is (UserID, EventDate) with IGNORE_DUP_KEY OFF, so two
					// events from the same user that get the same getdate() value make the second
					// insert fail.
					string sqlcmdCreateTable = ""
						+ " IF NOT EXISTS ("
						+ "     SELECT * FROM sys.objects "
						+ "     WHERE object_id = OBJECT_ID(N'[UserHistory_" + tableCode + "]') AND type in (N'U') )"
						+ "         CREATE TABLE [UserHistory_" + tableCode + "]         (  	[UserID] [uniqueidentifier] NOT NULL, "
						+ "                [EventDate] [datetime] NOT NULL,      "
						+ "                     [EventClass] [nchar](20) NULL,   "
						+ "                     [Param01] [nvarchar](100) NULL,  "
						+ "                     [Param02] [nvarchar](100) NULL,  "
						+ "                     [Param03] [nvarchar](100) NULL,  "
						+ "                     [Param04] [nvarchar](100) NULL,  "
						+ "                      [Param05] [nvarchar](100) NULL,   "
						+ "                     [Param06] [nvarchar](100) NULL,  "
						+ "                     [Param07] [nvarchar](100) NULL,  "
						+ "                     [Param08] [nvarchar](100) NULL,  "
						+ "                     [Param09] [nvarchar](100) NULL,  "
						+ "                      [Param10] [nvarchar](100) NULL,   "
						+ "                     [Param11] [nvarchar](100) NULL,  "
						+ "                     [Param12] [nvarchar](100) NULL,  "
						+ "                     [Param13] [nvarchar](100) NULL,  "
						+ "                     [Param14] [nvarchar](100) NULL,  "
						+ "                      [Param15] [nvarchar](100) NULL,   "
						+ "                     [Param16] [nvarchar](100) NULL,  "
						+ "                     [Param17] [nvarchar](100) NULL,  "
						+ "                     [Param18] [nvarchar](100) NULL,  "
						+ "                     [Param19] [nvarchar](100) NULL,  "
						+ "                      [Param20] [nvarchar](100) NULL,   "
						+ "                      [Param21] [nvarchar](100) NULL,  "
						+ "                      [Param22] [nvarchar](100) NULL,  "
						+ "                      [Param23] [nvarchar](100) NULL,  "
						+ "                      [Param24] [nvarchar](100) NULL,  "
						+ "                     [Param25] [nvarchar](100) NULL,  "
						+ "                     [Param26] [nvarchar](100) NULL,  "
						+ "                     [Param27] [nvarchar](100) NULL,  "
						+ "                     [Param28] [nvarchar](100) NULL,  "
						+ "                     [Param29] [nvarchar](100) NULL,  "
						+ "                       [Param30] [nvarchar](100) NULL,   "
						+ "                       [Param31] [nvarchar](100) NULL,  "
						+ "                       [Param32] [nvarchar](100) NULL,  "
						+ "                       [Param33] [nvarchar](100) NULL,  "
						+ "                       [Param34] [nvarchar](100) NULL,   "
						+ "                       [Param35] [nvarchar](100) NULL,  "
						+ "                       [Param36] [nvarchar](100) NULL,  "
						+ "                       [Param37] [nvarchar](100) NULL,  "
						+ "                       [Param38] [nvarchar](100) NULL,   "
						+ "                       [Param39] [nvarchar](100) NULL,  "
						+ "                       [Param40] [nvarchar](100) NULL,  "
						+ "                       [Param41] [nvarchar](100) NULL,  "
						+ "                       [Param42] [nvarchar](100) NULL,   "
						+ "                       [Param43] [nvarchar](100) NULL,  "
						+ "                       [Param44] [nvarchar](100) NULL,  "
						+ "                       [Param45] [nvarchar](100) NULL,  "
						+ "                       [Param46] [nvarchar](100) NULL,   "
						+ "                       [Param47] [nvarchar](100) NULL,  "
						+ "                       [Param48] [nvarchar](100) NULL,  "
						+ "                       [Param49] [nvarchar](100) NULL,  "
						+ "                       [Param50] [nvarchar](100) NULL,   "
						+ "                      CONSTRAINT [PK_UserHistory_" + tableCode + "] PRIMARY KEY CLUSTERED "
						+ "               ( [UserID] ASC, [EventDate] ASC )  "
						+ "                      WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF,"
						+ "                 IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, "
						+ "                 ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]  "
						+ "                ) ON [PRIMARY]   ";

					SqlDataBase sqlCT = new SqlDataBase();
					sqlCT.SqlQuery( sqlcmdCreateTable );
				}


                string sqlColumns = "";
                string sqlValues = "";
                var sqlparam = new Dictionary<string, object>();
                // Builds matching column and parameter lists. For example, ["a", null, "c"] yields
                // Param01 to Param03, with @Param02 sent as an empty string. Entries after the
                // fiftieth are dropped because the table has only 50 parameter columns.
                int nn = 0;
                foreach (var p in param50)
                {
                    nn++;
                    if (nn > 50)
                        break;
                    sqlColumns += ", Param" + nn.ToString("00") + " ";
                    sqlValues += ", @Param" + nn.ToString("00") + " ";
                    sqlparam["@Param" + nn.ToString("00")] = p ?? "";
                }

                // EventClass is the enum name of the event, inlined as text.
                string sqlcmd = ""
						+ "  INSERT INTO UserHistory_" + tableCode + " ( UserID, EventDate, EventClass "
                        + "                                    " + sqlColumns + " )"
						+ "  VALUES ( '" + UserID.ToString() + "', getdate(), '" + loggevnt.ToString() + "' "
                        + "                                    " + sqlValues + " ) ";
                SqlDataBase sql = new SqlDataBase();
				sql.SqlQuery( sqlcmd, sqlparam );
			}
		}

        /// <summary>
        /// Looks up a text token in the user's current language, with defText passed through to
        /// DataBase.Token.
        /// </summary>
        public string GetToken(string tok, string defText = null)
            => DataBase.Token( tok, Options.Lang, defText );

		/// <summary>
		/// FileMode.Create overwrites an existing file. Any exception, including one thrown
		/// mid-serialization after the file was opened, is swallowed and reported as false.
		/// </summary>
		public bool SaveOptions( string name )
		{
			bool success = false;
			try
			{
				using (FileStream fs = new FileStream(name, FileMode.Create))
				{
					SaveOptions(fs);
					fs.Close();
					success = true;
				}
			}
			catch (Exception)
			{
			}
			return success;
		}


		/// <summary>
		/// Serializes only the options object, not the rest of UserData.
		/// </summary>
		public void SaveOptions( Stream stream )
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize( stream, options );
		}

		/// <summary>
		/// A missing or unreadable file and any deserialization error are caught here and reported
		/// as false, leaving options unchanged.
		/// </summary>
		public bool LoadOptions( string name )
		{
			bool success = false;
			try
			{
				using (FileStream fs = new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					success = LoadOptions(fs);
					fs.Close();
				}
			}
			catch (Exception)
			{
			}
			return success;
		}

		/// <summary>
		/// Sets a binder built from GlobalOptions' assembly. If the stream's root object is not a
		/// GlobalOptions, the method returns false and keeps the current options. Exceptions from
		/// Deserialize are not caught here.
		/// </summary>
		public bool LoadOptions( Stream stream )
		{
			bool success = false;
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new GalreVel.AllowedTypesBinder(typeof(GlobalOptions).Assembly);
			var newOptions = bf.Deserialize( stream ) as GlobalOptions;
			if (newOptions != null)
			{
				options = newOptions;
				success = true;
			}
			return success;
		}

		/// <summary>
		/// A serialize-and-reload round trip, so this instance gets its own copy of source's
		/// options instead of sharing the reference. Exceptions from either side propagate to the
		/// caller.
		/// </summary>
		public void CopyOptions( UserData source )
		{
			using (MemoryStream ms = new MemoryStream())
			{
				source.SaveOptions( ms );
				// Rewinds the stream so LoadOptions reads from the start of what was just written.
				ms.Position = 0;
				LoadOptions( ms );
			}
		}

		/// <summary>
		/// Copies the whole instance, including session ids, the Az fields and MyTordalioData;
		/// static members such as IncludesACP are not part of it.
		/// </summary>
		public UserData Clone()
		{
			UserData dest;
			using (MemoryStream ms = new MemoryStream())
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize( ms, this );
				ms.Position = 0;
				dest = bf.Deserialize( ms ) as UserData;
			}
			return dest;
		}

		/// <summary>
		/// Looks up country defaults for a culture string. A null or empty culture, no match, or
		/// any exception leaves the DE/EN/SI defaults of DefaultSettings in place.
		/// </summary>
		public DefaultSettings GetDefaultSettings( string culture )
		{
			DefaultSettings result = new DefaultSettings();
			try
			{
				if (!string.IsNullOrEmpty( culture ))
				{
					string sqlcmd = " SELECT *  FROM   countries  WHERE  culture = @Culture ";
					var sqlparam = new Dictionary<string, object>()
					{
						{ "@Culture", culture },
					};
					SqlDataBase sql = new SqlDataBase();
					SqlDBResult sqlResult = sql.SqlQuery( sqlcmd, sqlparam );
					if (sqlResult.Success)
					{
						// The break after the first row means only the first matching country row
						// is used.
						foreach (var dataset in sqlResult.Data)
						{
							result.ccode = dataset["CCODE"].s;
							result.defaultlang = Converter.Lang(dataset["DEF_LANG"].s);
							result.defaultunit = (dataset["DEF_UNIT"].s == "IP" ? enUnitSystem.IP : enUnitSystem.SI);
							break;
						}
					}
				}
			}
			catch (Exception)
			{ }
			return result;
		}


		/// <summary>
		/// A webserver test environment enables it unconditionally.
		/// </summary>
		public bool EnableACP
        {
			get {
				if (GlobalOptions.IsWebserverTest())
					return true;

				// Each property reads the same options flag as the term it is paired with, so this
				// is true whenever either the BIM or the ACP flag is set.
				return (Usergroup_BIM && options.Usergroup_BIM) || (Usergroup_ACP && options.Usergroup_ACP);
			}
		}

		public bool EnableTester
		{
			get
			{
				if (GlobalOptions.IsWebserverTest())
					return true;

				// As in EnableACP, both terms read options.Usergroup_Tester, so the flag alone
				// decides the result.
				return (Usergroup_Tester && options.Usergroup_Tester);
			}
		}

        /// <summary>
        /// The defaults match the constructor's country, language and unit-system defaults.
        /// </summary>
        public class DefaultSettings
        {
            public string ccode;
            public enLanguage defaultlang;
            public enUnitSystem defaultunit;

            public DefaultSettings()
            {
                ccode = "DE";
                defaultlang = enLanguage.EN;
                defaultunit = enUnitSystem.SI;
            }
        }
        /// <summary>
        /// A static list shared by all instances; it is not used anywhere in this class.
        /// </summary>
        public static List<string> UserPermissions = new List<string>() 
                        { "OEM", "BIM", "ADMIN", "WARR", "ACP", "SQD", "TESTER"};

        /// <summary>
        /// One UserPermissions row: Id maps to PermID, Username to MailUser, Domain to MailDomain,
        /// and UserGroup to the comma-joined UserGroup column.
        /// </summary>
        public class UserPermDto
        {
            public int Id { get; set; }
            public string Username { get; set; }
            public string Domain { get; set; }
            public List<string> UserGroup { get; set; } = new List<string>();
        }

        public class UserDto
        {
            public List<UserPermDto> UsersPermDetails { get; set; }
            public List<string> UserPermissions { get; set; }

        }

        /// <summary>
        /// Returns false without a query when Domain is null or empty; otherwise it returns whether
        /// the insert succeeded.
        /// </summary>
        public bool AddUserPermissions(UserPermDto userPermDto)
        {
            if(string.IsNullOrEmpty(userPermDto.Domain))
                return false;

            // Groups are joined with commas, so ["OEM", "BIM"] is stored as "OEM,BIM" and the
            // default empty list is stored as "".
            var grpstr = string.Join(",", userPermDto.UserGroup);


            var sqlcmd = " INSERT INTO UserPermissions" +
                        " ( MailUser, MailDomain, UserGroup )" +
                        " VALUES ( @Username , @Domain , @UserGroups)";

            var sqlparam = new Dictionary<string, object>() 
            { { "@Username", userPermDto.Username}, {"@Domain", userPermDto.Domain}, 
            {"@UserGroups", grpstr }, };


            SqlDataBase sql = new SqlDataBase();
            var sqlResult = sql.SqlQuery(sqlcmd, sqlparam);
            return sqlResult.Success;
        }

        /// <summary>
        /// Rewrites user, domain and groups of the row whose PermID equals Id, with the same
        /// empty-Domain guard and group joining as AddUserPermissions.
        /// </summary>
        public bool UpdateUserPermissions(UserPermDto userPermDto)
        {
            if (string.IsNullOrEmpty(userPermDto.Domain))
                return false;

            var grpstr = string.Join(",", userPermDto.UserGroup);


            var sqlcmd = " UPDATE UserPermissions " +
                        " SET MailUser = @Username , MailDomain = @Domain , UserGroup = @UserGroup " +
                        " WHERE PermID = @Id ";

            var sqlparam = new Dictionary<string, object>()
            {
                { "@Username", userPermDto.Username}, {"@Domain", userPermDto.Domain},
                {"@UserGroup", grpstr }, {"@Id", userPermDto.Id },
            };


            SqlDataBase sql = new SqlDataBase();
            var sqlResult = sql.SqlQuery(sqlcmd, sqlparam);
            return sqlResult.Success;
        }

        /// <summary>
        /// Removes the row with the given PermID and returns the query's success flag.
        /// </summary>
        public bool DeleteUserPermissions(int permId)
        {
            var sqlcmd = "DELETE FROM UserPermissions WHERE PermID = @Id";

            var sqlparam = new Dictionary<string, object>()
            {
                { "@Id", permId },
            };

            SqlDataBase sql = new SqlDataBase();
            var sqlResult = sql.SqlQuery(sqlcmd, sqlparam);
            return sqlResult.Success;
        }


        /// <summary>
        /// Returns the Data column of the 1000 rows with the highest RequestId, newest first, or an
        /// empty list when the query fails.
        /// </summary>
        public static List<string> GetCalcInputData() 
        {
            var sqlcmd = "SELECT TOP(1000) Data FROM RequestTracing Order by RequestId DESC";
            SqlDataBase sql = new SqlDataBase();
            SqlDBResult sqlResult = sql.SqlQuery( sqlcmd );
            var list = new List<string>();
            if(sqlResult.Success)
            {
                foreach (var dataSet in sqlResult.Data) 
                {
                    list.Add(dataSet["Data"].s);
                }
            }

            return list;
        }


        /// <summary>
        /// Reads every permission row ordered by domain, then user. An empty list comes back when
        /// the query fails.
        /// </summary>
        public List<UserPermDto> ReadUserPermList()
        {
            var list = new List<UserPermDto>();

            var sqlcmd = "SELECT PermID, MailUser, MailDomain, UserGroup\r\n" +
                "                      FROM UserPermissions\r\n" +
                "                      ORDER BY  MailDomain, MailUser";
            SqlDataBase sql = new SqlDataBase();
            SqlDBResult sqlResult = sql.SqlQuery(sqlcmd);
            if (sqlResult.Success)
            {
                foreach (var dataset in sqlResult.Data) 
                {
                    var userPerm = new UserPermDto();

                    var strUserGroup = dataset["UserGroup"].s;  


                    userPerm.Id = dataset["PermID"].i;
                    userPerm.Username = dataset["MailUser"].s;
                    userPerm.Domain = dataset["MailDomain"].s;

                    // An empty UserGroup column keeps the DTO's initial empty list instead of
                    // producing a one-item list holding "".
                    if (!string.IsNullOrEmpty(strUserGroup))
                    {
                        // The split does not trim, so a stored "OEM, BIM" comes back as "OEM" and
                        // " BIM"; values written by AddUserPermissions contain no spaces.
                        userPerm.UserGroup = strUserGroup.Split(new char[] { ',' }).ToList();
                    }

                    list.Add(userPerm);

                }
            }


            return list;
        }
    }
}
