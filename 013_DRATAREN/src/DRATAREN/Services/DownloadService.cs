/*
 * Resolves download requests and builds the files the web front end streams back. A request object
 * parses the type, file, language, units and country from a raw query string. GetFileUrl uses it
 * to find the file in the documentation pool or in the CAD table, and returns a link or an empty
 * string. UpdateUiLogic presets a calculation's inputs from one series-to-category row, and
 * DownloadFile turns an existing calculation into a PDF, a lot sheet or a CSV stream, chosen by
 * the cont parameter. Lot sheets are written by an event handler into the shared pdfBuffer field,
 * so that field must be set before the calculation raises its event.
 */
using Tordalio;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using DRATAREN.IServices;

namespace DRATAREN.Services
{
    /// <summary>
    /// Holds per-instance state: each lot export in DownloadFile replaces pdfBuffer, and
    /// calc_CreateLotPdfEvent writes into it, so both must run on the same instance.
    /// </summary>
    public class DownloadService :  IDownloadService
    {
        #region Variables 
        /// <summary>
        /// Request parsed from a raw query string; any absent parameter leaves its property at the
        /// default, and IsValid decides whether the result can be used.
        /// </summary>
        public class DownloadFielRequest
        {
            /// <summary>
            /// Stays undefined unless a doc, cad or cadid key is present, and IsValid fails while
            /// it does.
            /// </summary>
            public enDownloadType Type { get; set; } = enDownloadType.undefined;
            public string File { get; set; } = string.Empty;
            public enLanguage Language { get; set; }
            public enUnitSystem Unit { get; set; } = enUnitSystem.SI;
            /// <summary>
            /// Country code from the cnt parameter; an empty value makes IsValid fail.
            /// </summary>
            public string Cntr { get; set; } = string.Empty;
            /// <summary>
            /// Tracking parameters joined into one query fragment, e.g.
            /// utm_campaign=a&amp;utm_source=b when no medium was sent.
            /// </summary>
            public string GoogleParam { get; set; } = string.Empty;
            /// <summary>
            /// Parses everything in one pass. If a step throws, the exception is sent to telemetry
            /// and flushed, and the properties set before it are kept, so callers must still check
            /// IsValid.
            /// </summary>
            public DownloadFielRequest(string rawUrl, TelemetryClient telemetryClient)
            {
                try
                {
                    // Parse Full RawUrl 
                    var parameters = HttpUtility.ParseQueryString(rawUrl);

                    // Type
                    TryParseDownloadType(parameters, enDownloadType.doc);
                    // Keys are checked in the order doc, cad, cadid, and each present key
                    // overwrites Type and File, so ?doc=A&cadid=B ends as a cadid request for B.
                    TryParseDownloadType(parameters, enDownloadType.cad);
                    TryParseDownloadType(parameters, enDownloadType.cadid);

                    // Language
                    Language = GetLanguage(parameters);

                    // Unit system
                    Unit = GetUnit(parameters);

                    // Country
                    Cntr = GetCntr(parameters);
                    
                    // Google analytics 
                    TryParseGoogleParamType(parameters, enGoogleParam.utm_campaign);
                    // Appended in the fixed order campaign, medium, source, whatever order they
                    // had in the URL.
                    TryParseGoogleParamType(parameters, enGoogleParam.utm_medium);
                    TryParseGoogleParamType(parameters, enGoogleParam.utm_source);
                    
                }
                catch (Exception ex)
                {
                    // Flushed at once so the exception reaches telemetry even though construction
                    // carries on with partial values.
                    telemetryClient.TrackException(ex);
                    telemetryClient.Flush();
                }
            }
            public bool IsValid()
            {
                // Needs a download type, a non-empty country and a non-empty file name; language
                // and units always have defaults.
                return (Type != enDownloadType.undefined && string.IsNullOrEmpty(Cntr) == false && string.IsNullOrEmpty(File) == false) ? true : false;
            }
            private void TryParseGoogleParamType(NameValueCollection parameters, enGoogleParam googleParam)
            {
                // Contains on the AllKeys array compares exactly, so a key in other casing, such
                // as UTM_CAMPAIGN, is skipped even though Get would find it.
                if (parameters.AllKeys.Contains(googleParam.ToString()))
                {
                    var p = parameters.Get(googleParam.ToString());
                    // Only the value returned by Converter.ValidAlphaNumericString for the
                    // arguments "\-_" and 20 goes into GoogleParam.
                    var v = Converter.ValidAlphaNumericString(p, "\\-_", 20);
                    // The & separator is added only when something is already stored, giving e.g.
                    // utm_medium=x&utm_source=y.
                    GoogleParam += (GoogleParam != "" ? "&" : "") + googleParam.ToString() + "=" + v;
                }
            }
            private string GetCntr(NameValueCollection parameters)
            {
                try
                {
                    var param = parameters.Get("cnt");
                    // The value is upper-cased before conversion, so "de" and "DE" are treated
                    // alike; a missing parameter goes in as an empty string, with "DE" passed as a
                    // further argument.
                    return Converter.ValidAlphaNumericString((!string.IsNullOrEmpty(param)) ? param.ToUpper() : "", "", 2, "DE");
                }
                catch
                {
                    // Any failure yields an empty country, which makes IsValid fail.
                    return "";
                }
            }
            private enUnitSystem GetUnit(NameValueCollection parameters)
            {
                var unit = parameters.Get("unt");
                // Exact, case-sensitive match: "ip" gives IP, while "IP", a missing value or any
                // other text gives SI.
                return (unit == "ip") ? enUnitSystem.IP : enUnitSystem.SI;
            }
            private enLanguage GetLanguage(NameValueCollection parameters)
            {
                var param = parameters.Get("lng");
                if (!string.IsNullOrEmpty(param))
                {
                    // Upper-cased first, so "de" and "DE" reach Converter.Lang the same way.
                    return Converter.Lang(param.ToUpper());
                }
                // A missing or empty lng falls back to English.
                return enLanguage.EN;
            }
            private void TryParseDownloadType(NameValueCollection parameters, enDownloadType docType)
            {
                // A key counts even with an empty value: ?cad= sets Type to cad, and File may then
                // be empty, which IsValid rejects.
                if(parameters.AllKeys.Contains(docType.ToString()))
                {
                    Type = docType;
                    var param = parameters.Get(docType.ToString());
                    // File is upper-cased after conversion; the CAD lookup in GetFileUrl compares
                    // this upper-cased value with database fields exactly.
                    File = Converter.ValidAlphaNumericString(param, "\\-_", 20).ToUpper();
                }
            }
        }
        private readonly TelemetryClient _telemetryClient;
        private readonly ICalculationService _calculationService;
        /// <summary>
        /// Target stream for lot sheets. DownloadFile assigns a new stream before calling
        /// CalculateLOT, and calc_CreateLotPdfEvent writes the PDF into whatever stream is assigned
        /// at that moment.
        /// </summary>
        private MemoryStream pdfBuffer;
        #endregion Variables

        #region Constructor
        /// <summary>
        /// Both dependencies are injected; the calculation service is used only to create the
        /// separate calculations for lot sheets.
        /// </summary>
        public DownloadService(TelemetryClient telemetryClient, ICalculationService calculationService)
        {
            _telemetryClient = telemetryClient;
            _calculationService = calculationService;
        }
        #endregion Constructor


        #region GetFileUrl
        /// <summary>
        /// Returns a download link for the file named in rawUrl, or an empty string when the
        /// request is invalid, nothing matches or an exception occurs.
        /// </summary>
        public string GetFileUrl(string rawUrl)
        {
            // Wraps the lookup in a dependency telemetry operation, which stops when the using
            // block ends on every return path.
            using (var operation = _telemetryClient.StartOperation<DependencyTelemetry>("GetFileUrl > Full"))
            {
                string result = string.Empty;

                // Request from full raw url
                var request = new DownloadFielRequest(rawUrl, _telemetryClient);

                // Invalid requests return before any pool or database access.
                if (!request.IsValid())
                {
                    return string.Empty;
                }

                try
                {
                    // Find in Technical documentation database
                    switch (request.Type)
                    {
                        case enDownloadType.doc:
                            // The documentation pool is loaded for the request's country before a
                            // version is selected from it.
                            DocuPool docuPool = new DocuPool();
                            docuPool.Load(request.Cntr, 0);
                            List<TechDocuResultList.datarow> docuDownloadLinks = docuPool.SelectDocuVersionFromPool(request.File, request.Language, request.Unit, request.Cntr, request.GoogleParam, true);
                            // Takes the first row with a non-empty homepage download link and
                            // ignores the rest.
                            foreach (var link in docuDownloadLinks)
                            {
                                if (!string.IsNullOrEmpty(link.urlHPDownload))
                                {
                                    result = link.urlHPDownload;
                                    break;
                                }
                            }
                            break;
                    

                    // Find in CAD Database
                    case enDownloadType.cad:
                        case enDownloadType.cadid:
                            // Normalises the name before the lookup: a _2013 part is dropped and
                            // .exe becomes .zip, both by case-sensitive replacement.
                            request.File = request.File.Replace("_2013", "");
                            request.File = request.File.Replace(".exe", ".zip");
                        string sql = "";
                        var sqlParams = new Dictionary<string, object>(); // Define the parameters

                        // cadid requests match the whole name against the cadid and cadfile
                        // columns; cad requests split the name into base name and extension.
                        if (request.Type == enDownloadType.cadid)
                        {
                            sql = " SELECT *  FROM   [cad]  WHERE  [cadid] LIKE @fname  OR     [cadfile] LIKE @fext ";
                            sqlParams.Add("@fname", request.File);
                            sqlParams.Add("@fext", request.File);
                        }
                        else
                        {
                            // Expects a three-letter extension, e.g. ABC.ZIP gives p1 ABC and p2
                            // ZIP; a name shorter than four characters makes Substring throw, and
                            // the outer catch turns that into an empty result.
                            string p1 = request.File.Substring(0, request.File.Length - 4);
                            string p2 = request.File.Substring(request.File.Length - 3);
                            sql = " SELECT *  FROM   [cad]  WHERE  [cadfile] LIKE @fname  AND    [format] LIKE @fext ";
                            sqlParams.Add("@fname", p1);
                            sqlParams.Add("@fext", p2);
                        }
                        // Values go in as SQL parameters; because LIKE treats _ and % as
                        // wildcards, the loop below checks every returned row again by exact
                        // comparison.
                        var sqlDB = new SqlDataBase();
                        var sqlResult = sqlDB.SqlQuery(sql, sqlParams);
                        if (sqlResult.Success)
                        {
                            foreach (var row in sqlResult.Data)
                            {
                                // A row matches when the request equals cadfile.format, cadfile
                                // alone or cadid; there is no break, so the last matching row sets
                                // the link.
                                var fname = row["cadfile"].s + "." + row["format"].s;
                                if (request.File == fname || request.File == row["cadfile"].s || request.File == row["cadid"].s)
                                {
                                    // The link is built from the lower-cased name, e.g. cadfile
                                    // ABC with format ZIP gives abc.zip.
                                    var dwlFile = (row["cadfile"].s + "." + row["format"].s).ToLower();
                                    result = Converter.HomepageDocuDownloadLink(dwlFile, OnlineResourceType.CAD, "");
                                }
                            }
                        }
                        // A missing match is written both to the log and as a telemetry trace,
                        // with the raw URL and the SQL text.
                        if (string.IsNullOrEmpty(result))
                        {
                            // Write Error log
                            string s = "Download.aspx.cs: Error -22 \r\n   rawUrl=" + rawUrl + " \r\n  sql=" + sql;
                            GlobalOptions.WriteLog(s);

                            Dictionary<string, string> properties = new Dictionary<string, string>
                            {
                                { "FunctionName", "GetFileUrl" }
                            };
                            _telemetryClient.TrackTrace(s, properties);
                        }
                            break;
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged, tracked and flushed, and the method still returns result,
                    // which is empty unless it was set before the exception.
                    GlobalOptions.WriteLog("GetFileUrl ", e.Message, "\r\n" + e.StackTrace);
                    _telemetryClient.TrackException(e);
                    _telemetryClient.Flush();
                }

                return result;
            }
        }

        #endregion GetFileUrl

        #region UpdateUiOptions
        /// <summary>
        /// Presets calculation inputs from the series-to-category table and then refreshes the
        /// given UI logic; only the first returned row is applied.
        /// </summary>
        public Tordalio.UILogicBase UpdateUiLogic(Dictionary<string, string> queryParameters, Tordalio.UILogicBase uiLogic)
        {
            var calc = uiLogic.Calculation;
            // TryGetValue leaves each variable null when its key is missing.
            queryParameters.TryGetValue("serie", out var paramSerie);
            queryParameters.TryGetValue("category", out var paramCat);
            queryParameters.TryGetValue("country", out var paramCntr);
            queryParameters.TryGetValue("lang", out var paramLang);
            queryParameters.TryGetValue("typ", out var paramCompType);
            Boolean paramValid = (string.IsNullOrEmpty(paramSerie) == false);
            // Without a series nothing is changed, and the calculation's own UI logic is returned
            // instead of the one passed in.
            if (!paramValid)
            {
                // Missing minimum requirements => no options update ...
                return calc.GetUILogic();
            }

            // Country is applied before language, and both before the unit system is read, so the
            // SI or IP columns chosen below follow any unit change these calls make.
            if (!string.IsNullOrEmpty(paramCntr))
            {
                // Update country settings
                calc.SetCountryAndUnits(paramCntr);
            }

            if (!string.IsNullOrEmpty(paramLang))
            {
                // Update language settings 
                calc.SetLanguage(paramLang);
            }

            var isSI = calc.Options.UnitSystem == enUnitSystem.SI;
            // A missing or non-numeric category parses to 0, e.g. category 20001 selects the row
            // for that series and category, while 5 or no value selects the series' first row by
            // sort order.
            int.TryParse(paramCat, out int categoryID);
            string sql;
            var sqlParams = new Dictionary<string, object>();

            // Check if new series category 2017 was supplied
            if (categoryID > 10000 || categoryID > 999999)
            {
                // Above 10000, both series and category must match.
                sql = " SELECT * \r\n                       FROM [hp_series2category] \r\n                       WHERE [SerieID] LIKE @serie AND [CategoryID] LIKE @category ";
                sqlParams.Add("@serie", paramSerie);
                sqlParams.Add("@category", categoryID);
            }
            else
            {
                sql = " SELECT TOP 1 *\r\n                       FROM [hp_series2category] \r\n                       WHERE [SerieID] LIKE @serie\r\n                       ORDER BY sort";
                sqlParams.Add("@serie", paramSerie);
            }

            var sqlDB = new SqlDataBase();
            var sqlResult = sqlDB.SqlQuery(sql, sqlParams);

            // A failed query leaves all inputs unchanged, but UpdateAll below still runs.
            if (sqlResult.Success)
            {
                foreach (var row in sqlResult.Data)
                {
                    // Refrigerants for Ref-Filter
                    if (string.IsNullOrEmpty(row["Refr"].s) == false)
                    {
                        // The refrigerant changes only when the text maps to a known value.
                        var refrigerant = Converter.RefEnum(row["Refr"].s);
                        if (refrigerant != enRef.undefined)
                        {
                            calc.Input.Refrigerant = refrigerant;
                        }
                    }

                    // Preset capacity
                    var capa = (isSI == true) ? row["Cap_SI"].s : row["Cap_IP"].s;
                    // Capacity comes from the SI or IP column and is accepted only strictly
                    // between 0 and 10000; accepting it also marks the capacity as preselected.
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        // Text that does not parse becomes 0, which the range check then rejects.
                        double.TryParse(capa, out double val);
                        if (val > 0 && val < 10000)
                        {
                            calc.Input.Capacity = val;
                            calc.Input.Flags_PreselCapa = true;
                        }
                    }

                    // A typ parameter shorter than 50 characters sets the compressor type and
                    // clears the preselection flag set just above; it is applied only when the
                    // query returned a row.
                    if(string.IsNullOrEmpty(paramCompType) == false && paramCompType.Length < 50)
                    {
                        calc.Input.ComprType = paramCompType;
                        calc.Input.Flags_PreselCapa = false;
                    }

                    // Preset series
                    capa = row["enSeries"].s;
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        var oldSeries = calc.Input.Series;
                        // The capa variable is reused here for the series text.
                        var newSerie = Converter.SeriesNew(capa);
                        // The series changes only to a specific value that differs from the
                        // current one, while the External FC type below is set for the four listed
                        // series even when the series was already set.
                        if (newSerie != enSeries.All && newSerie != oldSeries)
                        {
                            calc.Input.Series = newSerie;
                        }
                        switch (newSerie)
                        {
                            case enSeries.VELVORA_VARISPEED:
                            case enSeries.VELVORA_StdVARISPEED:
                            case enSeries.VELVORA_EXTFU:
                            case enSeries.VELVORA_MEEXTFU:
                                calc.Input.FCType = enFCType.External;
                                break;
                        }
                    }

                    // Comptype / aka model-range
                    capa = row["enComprKind"].s;
                    if (!string.IsNullOrEmpty(capa))
                    {
                        // The compressor kind is replaced with Converter.ComprKind's result
                        // whenever the column is non-empty.
                        calc.Input.ComprKind = Converter.ComprKind(capa);
                    }

                    // Special operation mode 
                    capa = row["enOpMode"].s;
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        var opMode = enOpMode.undefined;

                        // Only these exact strings are mapped; any other text leaves OpMode
                        // unchanged.
                        switch (capa)
                        {
                            case "VELVORA_StdSLA":
                                opMode = enOpMode.VELVORA_StdSLA;
                                break;
                            
                            case "VELVORA_VaricSLB":
                                opMode = enOpMode.VELVORA_VaricSLB;
                                break;
                            
                            case "VELVORA_CIC":
                                opMode = enOpMode.VELVORA_CIC;
                                break;
                            
                            case "VELVORA_RI":
                                opMode = enOpMode.VELVORA_RI;
                                break;
                            
                            case "VELVORA_Booster":
                                opMode = enOpMode.VELVORA_Booster;
                                break;
                            
                            case "VELVORA_CO2subcr":
                                opMode = enOpMode.VELVORA_CO2subcr;
                                break;

                            case "VELVORA_CO2transcr":
                                opMode = enOpMode.VELVORA_CO2transcr;
                                break;

                            case "HSCS_ECO":
                                opMode = enOpMode.HSCS_ECO;
                                break;

                            case "HSCS_FU":
                                opMode = enOpMode.HSCS_FU;
                                break;

                            case "LHV_eco":
                                opMode = enOpMode.LHV_eco;
                                break;

                            case "LHV_quiet":
                                opMode = enOpMode.LHV_quiet;
                                break;
                        }

                        if(opMode != enOpMode.undefined)
                        {
                            calc.Input.OpMode = opMode;
                        }
                    }

                    // Evaporation temperature
                    capa = (isSI == true) ? row["T0_SI"].s : row["T0_IP"].s;
                    // Accepted strictly between -200 and 1000 in the active unit system; text that
                    // fails to parse becomes 0, which is in range and is set.
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        double.TryParse(capa, out double val);
                        if (val > -200 && val < 1000)
                        {
                            calc.Input.Temp0 = val;
                        }
                    }

                    // Condensation temperature
                    capa = (isSI == true) ? row["TC_SI"].s : row["TC_IP"].s;
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        double.TryParse(capa, out double val);
                        if (val > -200 && val < 1000)
                        {
                            calc.Input.TempCond = val;
                        }
                    }

                    // Suction overheat dT_H = difference 
                    capa = (isSI == true) ? row["dTH_SI"].s : row["dTH_IP"].s;
                    // A superheat difference from 0 up to below 1000 switches the suction mode to
                    // superheat.
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        double.TryParse(capa, out double val);
                        if (val >= 0 && val < 1000)
                        {
                            calc.Input.SucTempMode = enSucTempMode.SuctionSuperheat;
                            calc.Input.TempSuction = val;
                        }
                    }

                    // Suction overheat T_VH = absolute temperature
                    capa = (isSI == true) ? row["TVH_SI"].s : row["TVH_IP"].s;
                    // Checked after the superheat column, so when both are filled the absolute
                    // suction temperature and its mode win.
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        double.TryParse(capa, out double val);
                        if (val >= -200 && val < 1000)
                        {
                            calc.Input.SucTempMode = enSucTempMode.SuctionTemp;
                            calc.Input.TempSuction = val;
                        }
                    }

                    // Subcooling dT_C = difference 
                    capa = (isSI == true) ? row["TCU_SI"].s : row["TCU_IP"].s;
                    // A subcooling value from 0 up to below 1000 switches the liquid mode to
                    // subcooling.
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        double.TryParse(capa, out double val);
                        if (val >= 0 && val < 1000)
                        {
                            calc.Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
                            calc.Input.TempLiquid = val;
                        }
                    }

                    // Ambient temperature
                    capa = (isSI == true) ? row["Tamb_SI"].s : row["Tamb_IP"].s;
                    // Accepted from -200 inclusive up to below 1000.
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        double.TryParse(capa, out double val);
                        if (val >= -200 && val < 1000)
                        {
                            calc.Input.TempAmbient = val;
                        }
                    }

                    // Gas cooler outlet temperature
                    capa = (isSI == true) ? row["TGCout_SI"].s : row["TGCout_IP"].s;
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        double.TryParse(capa, out double val);
                        // Accepted from 0 up to below 1000.
                        if (val >= 0 && val < 1000)
                        {
                            calc.Input.TempGasCooler = val;
                        }
                    }

                    // Inverter frequency
                    capa = row["Freq"].s;
                    if (string.IsNullOrEmpty(capa) == false)
                    {
                        double.TryParse(capa, out double val);
                        if (val >= 0 && val < 1000)
                        {
                            // The frequency is truncated to an int, e.g. 49.9 becomes 49.
                            calc.Input.FCMotorFrequence = (int)val;
                        }
                    }

                    // Leaves after the first row, so even a multi-row result presets from one row
                    // only.
                    break;
                }
            }

            // Runs whether or not a row was found, and the passed UI logic is returned.
            uiLogic.UpdateAll(false);

            return uiLogic;
        }

        #endregion UpdateUiOptions

        #region DownloadFile
        /// <summary>
        /// Builds the file for one export of an existing calculation, chosen by cont in
        /// downloadParams; an unknown cont or an exception outside the inner handlers ends in an
        /// empty text/plain result.
        /// </summary>
        public FileStreamResult DownloadFile(CalculationBase calc, string downloadParams)
        {
            try
            {
                var user = calc.User;

                // ParseQuery accepts the string with or without a leading ?, and for a missing key
                // the lookups below get a default entry whose value casts to null.
                var content = QueryHelpers.ParseQuery(downloadParams);

                var item = content.FirstOrDefault(x => x.Key == "cont");
                var cont = (string)item.Value;
                var exportType = "";

                // Only these six values select an export; any other value leaves exportType empty.
                if (cont == "res")
                    exportType = "res";

                if (cont == "polyfc")
                    exportType = "polyfc";

                if (cont == "captab")
                    exportType = "captab";

                if (cont == "rescsv")
                    exportType = "rescsv";

                if (cont == "pareer")
                    exportType = "pareer";

                if (cont == "lot")
                    exportType = "lot";

                // add parameter
                item = content.FirstOrDefault(x => x.Key == "table");
                // Convert.ToBoolean gives false for a missing value and accepts true or false in
                // any casing; any other text throws, and the outer catch returns an empty file.
                var addParamTable = Convert.ToBoolean((string)item.Value);

                // modification for LOT-PDF-Download
                if (calc.Input.ModulID == enModulID.VELVORA)
                {
                    // VELVORA calculations always get the parameter table, whatever the table
                    // parameter says.
                    addParamTable = true;
                }
                // add parameter
                item = content.FirstOrDefault(x => x.Key == "polynom");
                var addParampolynom = Convert.ToBoolean((string)item.Value);


                if (exportType == "res")
                {
                    item = content.FirstOrDefault(x => x.Key == "pages");
                    var pages = (string)item.Value;

                    Boolean pagetitle = false;
                    Boolean pageOverview = false;
                    Boolean pageResults = false;
                    Boolean pageTechdata = false;
                    Boolean pageAccessories = false;

                    if (!string.IsNullOrEmpty(pages))
                    {
                        // Sections are separated by |, e.g. p1|p3 gives the title and results
                        // pages; unknown entries are ignored, and no pages parameter selects no
                        // page.
                        var split = pages.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string s in split)
                        {
                            switch (s)
                            {
                                case "p1":
                                    pagetitle = true;
                                    break;

                                case "p2":
                                    pageOverview = true;
                                    break;

                                case "p3":
                                    pageResults = true;
                                    break;

                                case "p4":
                                    pageTechdata = true;
                                    break;

                                case "p5":
                                    pageAccessories = true;
                                    break;

                            }
                        }
                    }

                    // The PDF is written into this stream, which is returned on success.
                    var buffer = new MemoryStream();
                    var errorMsg = "";
                    try
                    {
                        item = content.FirstOrDefault(x => x.Key == "clientDate");
                        // ToString on a missing value yields an empty string, so TryParse fails
                        // and the server's current time is used.
                        var clientDateString = item.Value.ToString();
                        var clientDate = DateTime.Now;
                        if (DateTime.TryParse(clientDateString, out DateTime parsedClientDate))
                            clientDate = parsedClientDate;

                        // Headlines come from the calculation's inputs, and the page flags from
                        // the pages parameter.
                        var doc = new DocuGenerator();
                        doc.UserTitle1 = calc.Input.Output_Headline1;
                        doc.UserTitle2 = calc.Input.Output_Headline2;
                        doc.UserTitle3 = calc.Input.Output_Headline3;
                        doc.PageTitle = pagetitle;
                        doc.PageOverview = pageOverview;
                        doc.PageResults = pageResults;
                        doc.PageTechData = pageTechdata;
                        doc.PageAccessories = pageAccessories;

                        var data = new DocGenData();
                        data.clientDate = clientDate;
                        data.buffer = buffer;
                        data.docgen = doc;
                        data.calc = calc;
                        // Both tab views set single-calculation mode and record the PDF_SINGLE
                        // event.
                        if (calc.Input.CurrTabView == enTabView.RES)
                        {
                            data.resultPageMode = DocuResultPageMode.SingleCalculation;
                            calc.WriteUserHistory(enLoggingEvents.PDF_SINGLE);
                        }
                        else
                        {
                            data.resultPageMode = DocuResultPageMode.SingleCalculation;
                            calc.WriteUserHistory(enLoggingEvents.PDF_SINGLE);
                        }

                        // Runs synchronously; done is set only when the generator returned without
                        // an exception.
                        CreatePDF(data);
                        if (data.done)
                        {
                            var contentDisposition = string.Empty;
                            var contentType = string.Empty;
                            // A generator that reports failure still returns the buffer, named as
                            // a text file with content type text/plain.
                            if (data.success == true)
                            {
                                contentDisposition = "\"" + calc.CreatePdfFilename() + ".pdf\"";
                                contentType = "application/pdf";
                            }
                            else
                            {
                                GlobalOptions.WriteLog("PDF Creation not successful");
                                contentDisposition = "\"bitzererror.txt\"";
                                contentType = "text/plain";
                            }

                            // Rewinds the buffer so the response streams from the first byte.
                            buffer.Position = 0;
                            var fileResult = new FileStreamResult(buffer, contentType);
                            fileResult.FileDownloadName = contentDisposition;
                            return fileResult;
                        }
                        else
                        {
                            // done stays false only when CreatePDF caught an exception, which it
                            // has already logged.
                            errorMsg = "PDF Thread not completed";
                            GlobalOptions.WriteLog("PDF Creation", errorMsg);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalOptions.WriteLog("PDF Creation", "Exception: " + ex.Message, ex.StackTrace);
                        errorMsg = "Sorry, an error occured during File creation!";
                    }
                    // Each failure path sends a small text file holding the message; the writer is
                    // flushed but not disposed, so the stream stays open for the response.
                    if(!string.IsNullOrEmpty(errorMsg))
                    {
                        var errorData = new MemoryStream();
                        var swError = new StreamWriter(errorData);
                        swError.Write(errorMsg);swError.Flush();
                        errorData.Position = 0;
                        var errorFileResult = new FileStreamResult(errorData, "text/plain");
                        errorFileResult.FileDownloadName = "\"bitzererror.txt\"";
                        return errorFileResult;
                    }                       
                }

                if (exportType == "lot")
                {
                    var error = "";
                    // An LH unit's compressor is one of the VELVORA series: it gets the VELVORA lot sheet,
                    // calculated by its own module.
                    if (calc.InheritedModule == enModulID.VELVORA || calc.InheritedModule == enModulID.LH)
                    {
                        // A separate calculation is created for the inherited module with the same
                        // user and calculation ID, and the five selection inputs are copied over.
                        var lot = _calculationService.CreateCalc(user, calc.InheritedModule, calc.CalcID);
                        lot.Input.Series = calc.Input.Series;
                        lot.Input.Refrigerant = calc.Input.Refrigerant;
                        lot.Input.ComprType = calc.Input.ComprType;
                        lot.Input.ComprKind = calc.Input.ComprKind;
                        lot.Input.PowerFrequence = calc.Input.PowerFrequence;

                        // Must be assigned before CalculateLOT, so that calc_CreateLotPdfEvent
                        // writes into this new stream.
                        pdfBuffer = new MemoryStream();
                        try
                        {
                            // Attached to the new calculation, so the handler receives that
                            // calculation as sender.
                            lot.CreateLotPdfEvent += new EventHandler<CalculationBase.LotEventArgs>(calc_CreateLotPdfEvent);
                            // An empty error string means success; the stream is then rewound and
                            // returned with whatever the handler wrote into it.
                            error = lot.CalculateLOT(false, "dummy");
                            if (string.IsNullOrEmpty(error))
                            {
                                var contentDisposition = "\"" + calc.CreatePdfFilename(true) + ".pdf\"";
                                pdfBuffer.Position = 0;
                                var fileResult = new FileStreamResult(pdfBuffer, "application/pdf");
                                fileResult.FileDownloadName = contentDisposition;
                                return fileResult;
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalOptions.WriteLog("PDF Creation", "Exception: " + ex.Message, ex.StackTrace);
                            error = "Sorry, an error occured during File creation!";
                        }

                        // Non-empty error text, from CalculateLOT or from the catch, is returned
                        // as a text file.
                        if (!string.IsNullOrEmpty(error))
                        {
                            var contentData = new MemoryStream();
                            var swError = new StreamWriter(contentData);
                            swError.Write(error);
                            swError.Flush();
                            contentData.Position = 0;
                            var fileResult = new FileStreamResult(contentData, "text/plain");
                            fileResult.FileDownloadName = "\"bitzererror.txt\"";
                            return fileResult;
                        }

                    }
                    // DRV follows the same steps with a fixed download name; any other inherited
                    // module produces no lot result and falls through to the empty file at the
                    // end.
                    if (calc.InheritedModule == enModulID.DRV)
                    {
                        var drv = _calculationService.CreateCalc(user, enModulID.DRV, calc.CalcID);
                        drv.Input.Series = calc.Input.Series;
                        drv.Input.Refrigerant = calc.Input.Refrigerant;
                        drv.Input.ComprType = calc.Input.ComprType;
                        drv.Input.ComprKind = calc.Input.ComprKind;
                        drv.Input.PowerFrequence = calc.Input.PowerFrequence;

                        pdfBuffer = new MemoryStream();
                        try
                        {
                            drv.CreateLotPdfEvent += new EventHandler<CalculationBase.LotEventArgs>(calc_CreateLotPdfEvent);
                            error = drv.CalculateLOT(false, "dummy");
                            if (string.IsNullOrEmpty(error))
                            {
                                pdfBuffer.Position = 0;
                                var fileResult = new FileStreamResult(pdfBuffer, "application/pdf");
                                fileResult.FileDownloadName = "\"bitzerdoc.pdf\"";
                                return fileResult;
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalOptions.WriteLog("PDF Creation", "Exception: " + ex.Message, ex.StackTrace);
                            error = "Sorry, an error occured during File creation!";
                        }

                        if (!string.IsNullOrEmpty(error))
                        {
                            var contentData = new MemoryStream();
                            var swError = new StreamWriter(contentData);
                            swError.Write(error);
                            swError.Flush();
                            contentData.Position = 0;
                            var fileResult = new FileStreamResult(contentData, "text/plain");
                            fileResult.FileDownloadName = "\"bitzererror.txt\"";
                            return fileResult;
                        }
                    }
                }
                if (exportType == "polyfc")
                {
                    // write userHistory 
                    calc.WriteUserHistory(enLoggingEvents.CSV_POLYNM);

                    item = content.FirstOrDefault(x => x.Key == "clientDate");
                    var clientDateString = item.Value.ToString();
                    DateTime? clientDate = null;
                    // A date that cannot be parsed makes DateTime.Parse throw, so the outer catch
                    // returns an empty file; a missing date passes null to the export.
                    if (!string.IsNullOrEmpty(clientDateString))
                        clientDate = DateTime.Parse(clientDateString);

                    var csvPolynom = calc.CSVExportPolynom(clientDate);

                    //Excel CSV
                    var csvFilename = "\"polynom.csv\"";
                    var data = new MemoryStream();


                    // The polynomial CSV is written in the Windows-1252 code page, while the
                    // result CSV below uses UTF-8.
                    var sw = new StreamWriter(data, System.Text.Encoding.GetEncoding("Windows-1252"));
                    sw.Write(csvPolynom);sw.Flush();

                    data.Position = 0;
                    var fileResult = new FileStreamResult(data, "text/csv");
                    fileResult.FileDownloadName = csvFilename;
                    return fileResult;
                }
                if (exportType == "captab")
                {
                    // write userHistory 
                    calc.WriteUserHistory(enLoggingEvents.CSV_CAPTAB);

                    item = content.FirstOrDefault(x => x.Key == "clientDate");
                    var clientDateString = item.Value.ToString();
                    DateTime? clientDate = null;
                    // Same date handling as the polynomial export: a missing date gives null, and
                    // an unparsable one throws.
                    if (!string.IsNullOrEmpty(clientDateString))
                        clientDate = DateTime.Parse(clientDateString);

                    var csv = calc.CSVExportCapTab(clientDate);

                    var csvFilename = "\"capacity.csv\"";
                    var bytes = new MemoryStream();
                    var sw = new StreamWriter(bytes, System.Text.Encoding.GetEncoding("Windows-1252"));
                    sw.Write(csv);sw.Flush();

                    bytes.Position = 0;
                    var fileResult = new FileStreamResult(bytes, "text/csv");
                    fileResult.FileDownloadName = csvFilename;
                    return fileResult;
                }

                // Both cont values produce the same result CSV and record the CSV_SINGLE event.
                if (exportType == "rescsv" || exportType == "pareer")
                {
                    // write userHistory 
                    calc.WriteUserHistory(enLoggingEvents.CSV_SINGLE);

                    item = content.FirstOrDefault(x => x.Key == "clientDate");
                    var clientDateString = item.Value.ToString();
                    DateTime? clientDate = null;
                    // With TryParse, an unparsable date becomes null instead of failing the
                    // export.
                    if (DateTime.TryParse(clientDateString, out DateTime parsedDate))
                    {
                        clientDate = parsedDate;
                    }

                    var csv = calc.CSVExportResult(clientDate, addParamTable, addParampolynom);

                    // The file name comes from the calculation and is wrapped in literal quotes,
                    // like the other download names.
                    var csvFilename = "\"" + calc.CreateExcelFilename() + ".csv\"";
                    var bytes = new MemoryStream();

                    // With Encoding.UTF8, StreamWriter writes a byte-order mark before the text.
                    var sw = new StreamWriter(bytes, System.Text.Encoding.UTF8);
                    sw.Write(csv);sw.Flush();

                    bytes.Position = 0;
                    var fileResult = new FileStreamResult(bytes, "text/csv");
                    fileResult.FileDownloadName = csvFilename;
                    return fileResult;
                }
            }
            catch (Exception ex)
            {
                GlobalOptions.WriteLog("output.ashx.cs:ProcessRequest ", ex.Message, "\r\n" + ex.StackTrace);
            }

            // Reached for an unknown cont, a lot export whose module matched no branch, or any
            // exception caught above.
            return new FileStreamResult(new MemoryStream(), "text/plain");
        }

        /// <summary>
        /// Handles CreateLotPdfEvent for the lot calculations created in DownloadFile: the sender
        /// is that calculation, e.Data its lot data, and the PDF goes into the current pdfBuffer.
        /// </summary>
        private void calc_CreateLotPdfEvent(object sender, CalculationBase.LotEventArgs e)
        {
            try
            {
                if (sender == null)
                {
                    // Without a sender there is no calculation to print, so nothing is written.
                    return;
                }

                // The generator is disposed after each PDF; its three title lines are fixed text,
                // not the calculation's headlines.
                using (var doc = new DocuGenerator())
                {
                    doc.UserTitle1 = "Example Compressors Ltd.";
                    doc.UserTitle2 = "Sample Street 1";
                    doc.UserTitle3 = "00000 Exampletown";

                    // Exceptions are swallowed, so a failed PDF shows only as an empty or partial
                    // pdfBuffer.
                    doc.CreatePDF((CalculationBase)sender, e.Data, pdfBuffer);
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Carries inputs and outcome between DownloadFile and CreatePDF: the caller fills calc,
        /// buffer, docgen, the mode and the date, and CreatePDF sets success and done.
        /// </summary>
        internal class DocGenData
        {
            public CalculationBase? calc;
            public MemoryStream? buffer;
            public DocuGenerator? docgen;
            public bool success = false;
            public bool done = false;
            public DocuResultPageMode resultPageMode = DocuResultPageMode.SingleCalculation;
            /// <summary>
            /// Defaults to creation time; DownloadFile overwrites it with the client's date when
            /// that date parses.
            /// </summary>
            public DateTime clientDate = DateTime.Now;
        }
        /// <summary>
        /// Casts its argument to DocGenData; a null or wrongly typed argument is caught and logged,
        /// and done stays false.
        /// </summary>
        private void CreatePDF(object? data)
        {
            try
            {
                var doc = (DocGenData)data;

                // A null generator counts as failure instead of throwing, and done is set only
                // after the generator returns.
                doc.success = doc.docgen?.CreatePDF(doc.calc, doc.buffer, doc.clientDate, doc.resultPageMode) ?? false;
                doc.done = true;
            }
            catch (Exception e)
            {
                GlobalOptions.WriteLog("CreatePDF ", e.Message, "\r\n" + e.StackTrace);
            }
        }

        #endregion DownloadFile

        #region DownloadCadFile
        /// <summary>
        /// Downloads the whole file at fileUrl into memory and returns its bytes, its content type
        /// and a name taken from the URL.
        /// </summary>
        public async Task<(byte[] fileContent, string contentType, string fileName)> DownloadCadFileAsync(string fileUrl)
        {
            if (string.IsNullOrEmpty(fileUrl))
                throw new ArgumentException("FileUrl is required", nameof(fileUrl));

            // Only absolute, well-formed URLs pass; both checks throw ArgumentException before any
            // request is made.
            if (!Uri.IsWellFormedUriString(fileUrl, UriKind.Absolute))
                throw new ArgumentException("Invalid URL format", nameof(fileUrl));

            // A new client for each call, with a five-minute timeout, disposed when the method
            // ends.
            using var httpClient = new HttpClient
            {
                Timeout = TimeSpan.FromMinutes(5)
            };

            var response = await httpClient.GetAsync(fileUrl);

            // A non-success status throws HttpRequestException to the caller; nothing here catches
            // it.
            response.EnsureSuccessStatusCode();

            var fileBytes = await response.Content.ReadAsByteArrayAsync();
            // Falls back to application/octet-stream when the response carries no content type.
            var contentType = response.Content.Headers.ContentType?.ToString()
                            ?? "application/octet-stream";
            // The name is the text after the last /, e.g. a URL ending in /cad/abc.zip gives
            // abc.zip; a query string stays attached, and a URL ending in / gives an empty name.
            var fileName = fileUrl.Split('/').LastOrDefault()
                        ?? "download.file";

            return (fileBytes, contentType, fileName);
        }

        #endregion DownloadCadFile

    }
}
