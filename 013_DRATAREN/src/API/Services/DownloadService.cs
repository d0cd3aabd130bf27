/*
 * Resolves download links and builds downloadable files for a calculation web API. GetFileUrl
 * parses a raw query string into a DownloadFielRequest. It then either takes a homepage URL from a
 * document pool or finds a row in the [cad] table and builds a link from it, returning an empty
 * string when nothing matches. UpdateUiLogic copies preset values from one hp_series2category row,
 * chosen by the series and category query parameters, into a calculation's input. DownloadFile
 * dispatches on the "cont" parameter and returns a PDF, CSV or plain-text error file as a
 * FileStreamResult; the lot PDF path writes through the pdfBuffer field, which
 * calc_CreateLotPdfEvent fills when the temporary calculation raises its event.
 */
using API.IServices;
using Tordalio;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace API.Services
{
    /// <summary>
    /// Stateless apart from pdfBuffer, which only the lot PDF branches of DownloadFile and their
    /// event handler use.
    /// </summary>
    public class DownloadService : IDownloadService
    {
        private readonly TelemetryClient _telemetryClient;
        private readonly ICalculationService _calculationService;
        /// <summary>
        /// Target stream for lot PDFs. It is replaced with a fresh MemoryStream before each lot
        /// calculation, and the handler writes into whatever stream the field holds when the event
        /// fires, so the assignment must come before CalculateLOT is called.
        /// </summary>
        private MemoryStream pdfBuffer;
        /// <summary>
        /// The telemetry client times operations and records exceptions; the calculation service
        /// creates the temporary calculations used for lot PDFs.
        /// </summary>
        public DownloadService(TelemetryClient telemetryClient, ICalculationService calculationService)
        {
            _telemetryClient = telemetryClient;
            _calculationService = calculationService;
        }
        /// <summary>
        /// Returns a download URL for the raw query string, or an empty string when the request is
        /// invalid, nothing matches, or an exception is thrown.
        /// </summary>
        public string GetFileUrl(string rawUrl)
        {
            // The operation scope covers the whole lookup, including the early return for invalid
            // requests, so the recorded duration always ends when the method leaves.
            using (var _ = _telemetryClient.StartOperation<DependencyTelemetry>("GetFileUrl > Full"))
            {

                string result = string.Empty;
                // The request constructor catches its own parse errors, so a malformed URL yields
                // a request that simply fails IsValid below.
                var request = new DownloadFielRequest(rawUrl, _telemetryClient);
                // A request needs a download type, a country and a file name; if any is missing
                // the method returns empty without logging anything.
                if (!request.IsValid())
                {
                    return string.Empty;
                }

                try
                {
                    // A type that matches none of the cases leaves result empty and falls through
                    // to the return.
                    switch (request.Type)
                    {
                        case enDownloadType.documents:
                            DocuPool pool = new DocuPool();
                            pool.Load(request.Cntr, 0);
                            // Candidate document versions for the file, language, unit system and
                            // country; the first row with a non-empty homepage URL is taken.
                            var list = pool.SelectDocuVersionFromPool(request.File, request.Language, request.Unit, request.Cntr, request.GoogleParam, true);
                            foreach (var row in list)
                            {
                                if (!String.IsNullOrEmpty(row.urlHPDownload))
                                {
                                    result = row.urlHPDownload;
                                    // This break leaves only the foreach loop; the break after the
                                    // loop ends the switch case.
                                    break;
                                }
                            }
                            break;
                        case enDownloadType.dxf:
                        case enDownloadType.eplan:
                            // nur für alte links sonst ist + wieder weg -> d+d+e+_+20+1+2+dwg
                            request.File = request.File.Replace("_2013", "");
                            // Old links may carry ".exe" where the stored CAD package is a zip, so
                            // the extension is swapped before the database lookup.
                            request.File = request.File.Replace(".exe", ".zip");

                            string sql = "";
                            var param = new Dictionary<string, object>();
                            // For eplan the whole file name is compared with either the CAD id or
                            // the CAD file column. LIKE is used without added wildcards, so it
                            // compares the full value, though an underscore in the value still
                            // matches any single character.
                            if (request.Type == enDownloadType.eplan)
                            {
                                sql = $@" SELECT *  FROM   [cad]  WHERE  [cadid] LIKE @fname  OR     [cadfile] LIKE @fext ";
                                param.Add("@fname", request.File);
                                param.Add("@fext", request.File);
                            }
                            else
                            {
                                // The dxf path assumes a three-letter extension after a dot:
                                // "PART.DXF" gives fname "PART" and ext "DXF". A name shorter than
                                // four characters makes Substring throw, and the outer catch then
                                // returns an empty result.
                                string fname = request.File.Substring(0, request.File.Length - 4);
                                string ext = request.File.Substring(request.File.Length - 3);
                                sql = $@" SELECT *  FROM   [cad]  WHERE  [cadfile] LIKE @fname  AND    [format] LIKE @fext ";
                                param.Add("@fname", fname);
                                param.Add("@fext", ext);
                            }

                            SqlDataBase db = new SqlDataBase();
                            SqlDBResult reslut2 = db.SqlQuery(sql, param);
                            if (reslut2.Success)
                            {
                                // Every returned row is checked, and each match overwrites result,
                                // so the last matching row decides the link.
                                foreach (Dictionary<string, SqlDBResult.value> row in reslut2.Data)
                                {

                                    // A row matches when the request equals "cadfile.format", the
                                    // bare cadfile, or the cadid. The comparison is
                                    // case-sensitive, and request.File was upper-cased during
                                    // parsing.
                                    if (request.File == row["cadfile"].s + "." + row["format"].s || request.File == row["cadfile"].s || request.File == row["cadid"].s)
                                    {
                                        // The link is built from the lower-cased "cadfile.format"
                                        // name, regardless of which of the three forms matched.
                                        string fileName = (row["cadfile"].s + "." + row["format"].s).ToLower();
                                        result = Converter.HomepageDocuDownloadLink(fileName, OnlineResourceType.cad, "");
                                    }
                                }
                            }

                            // A failed CAD lookup is written both to the local log and to
                            // telemetry, with the raw URL and the SQL text; the parameter values
                            // are not included in the message.
                            if (String.IsNullOrEmpty(result))
                            {
                                string message = "Download.aspx.cs: Error -22 \r\n" +
                                    "   rawUrl=" + rawUrl + " \r\n" +
                                    "  sql=" + sql;
                                GlobalOptions.WriteLog(message);
                                var properties = new Dictionary<string, string> { { "FunctionName", nameof(GetFileUrl) } };
                                _telemetryClient.TrackTrace(message, properties);
                            }
                            break;
                    }

                }
                catch (Exception ex)
                {
                    // Exceptions are logged and flushed to telemetry, and the method still returns
                    // whatever result held at that point, normally empty.
                    Tordalio.GlobalOptions.WriteLog("GetFileUrl ", ex.Message, "\r\n" + ex.StackTrace);
                    
                    _telemetryClient.TrackException(ex);
                    _telemetryClient.Flush();
                }

                return result;
            }
            
        }

        /// <summary>
        /// When the query does not select a module preset, the method returns a fresh
        /// calc.GetUILogic(). Otherwise it fills calc.Input from the first matching preset row and
        /// returns the same uiLogic after refreshing it.
        /// </summary>
        public UILogicBase UpdateUiLogic(Dictionary<string, string> queryParameters, UILogicBase uiLogic)
        {
            CalculationBase calc = uiLogic.Calculation;
            // main selected serie
            var urlseries = String.Empty;
            // TryGetValue sets the out value to null for a missing key, which the IsNullOrEmpty
            // checks below treat the same as an empty value.
            queryParameters.TryGetValue("serie", out urlseries);

            // main selected category
            var urlkind = String.Empty;
            queryParameters.TryGetValue("category", out urlkind);

            // getting country
            var countr = String.Empty;
            queryParameters.TryGetValue("country", out countr);

            // getting lang
            var lang = String.Empty;
            queryParameters.TryGetValue("lang", out lang);

            // maybe this from iframe link with compressortype
            var urltype = String.Empty;
            queryParameters.TryGetValue("typ", out urltype);


            // Country is applied before the unit system is read on the next lines, so the SI/IP
            // choice reflects any unit change made by SetCountryAndUnits.
            if (!String.IsNullOrEmpty(countr))
                calc.SetCountryAndUnits(countr);

            if (!String.IsNullOrEmpty(lang))
                calc.SetLanguage(lang);

            // Selects between the _SI and _IP variants of each column read from the preset row.
            bool isSI = (calc.Options.UnitSystem == enUnitSystem.SI);

            int iurlkind = 0;
            // A missing or non-numeric category parses to 0, which fails the threshold test below.
            int.TryParse(urlkind, out iurlkind);

            // A preset applies only when both series and category are given and the category is
            // above 10000. For example, category "10500" proceeds to the query, while "500" or
            // "abc" returns the default UI logic.
            bool modulid = !String.IsNullOrEmpty(urlseries) && !String.IsNullOrEmpty(urlkind) &&
                ((iurlkind > 10000)
                || (iurlkind > 999999));
            if (!modulid)
                return calc.GetUILogic();

            string sqlquery = @" SELECT * 
                       FROM [hp_series2category] 
                       WHERE [SerieID] LIKE @serie AND [CategoryID] LIKE @category ";
            // Values are passed as SQL parameters rather than spliced into the query text.
            var sqlParams = new Dictionary<string, object> { { "@serie", urlseries }, { "@category", urlkind } };

            SqlDataBase db = new SqlDataBase();
            SqlDBResult result = db.SqlQuery(sqlquery, sqlParams);
            if (result.Success)
            {
                // Only the first row is used, because the loop body ends with a break.
                foreach (Dictionary<string, SqlDBResult.value> row in result.Data)
                {
                    if (!String.IsNullOrEmpty(row["Refr"].s))
                    {
                        // Refrigerant names the converter does not recognise map to NONE and leave
                        // the current refrigerant untouched.
                        enRef enref = Converter.RefEnum(row["Refr"].s);
                        if (enref != enRef.NONE)
                            calc.Input.Refrigerant = enref;
                    }

                    var ss = isSI ? row["Cap_SI"].s : row["Cap_IP"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        // Capacity must parse and lie strictly between 0 and 10000; an accepted
                        // value also marks the capacity as preselected.
                        if (Double.TryParse(ss, out double cap))
                            if ((cap > 0) && (cap < 10000))
                            {
                                calc.Input.Capacity = cap;
                                calc.Input.Flags_PreselCapa = true;
                            }
                    }

                    // An explicit compressor type from the URL, under 50 characters, takes
                    // precedence and clears the capacity preselection flag set just above.
                    if (!String.IsNullOrEmpty(urltype))
                        if (urltype.Length < 50)
                        {
                            calc.Input.ComprType = urltype;
                            calc.Input.Flags_PreselCapa = false;
                        }

                    ss = row["enSeries"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        var S = calc.Input.Series;
                        var N = Converter.SeriesNew(ss);
                        // The series is replaced only when the row names a recognised, different
                        // series. The FC type switch still runs on N even when the series was
                        // unchanged, so GT, GTE, VARICOND and LV rows always force FCM.
                        if ((N != enSeries.NONE) && (N != S))
                            calc.Input.Series = N;
                        switch (N)
                        {
                            case enSeries.GT:
                            case enSeries.GTE:
                            case enSeries.VARICOND:
                            case enSeries.LV:
                                calc.Input.FCType = enFCType.FCM;
                                break;
                        }
                    }
                    ss = row["enComprKind"].s;
                    if (!String.IsNullOrEmpty(ss))
                        calc.Input.ComprKind = Converter.ComprKind(ss);

                    ss = row["enOpMode"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        enOpMode opmode = enOpMode.NONE;
                        // Matching is exact and case-sensitive; any other text leaves opmode at
                        // NONE, and the current OpMode is kept.
                        switch (ss)
                        {
                            case "VELVORA_StdSLA": opmode = enOpMode.VELVORA_StdSLA; break;
                            case "VELVORA_VaricSLB": opmode = enOpMode.VELVORA_VaricSLB; break;
                            case "VELVORA_CIC": opmode = enOpMode.VELVORA_CIC; break;
                            case "VELVORA_RI": opmode = enOpMode.VELVORA_RI; break;
                            case "VELVORA_Booster": opmode = enOpMode.VELVORA_Booster; break;
                            case "VELVORA_CO2subcr": opmode = enOpMode.VELVORA_CO2subcr; break;
                            case "VELVORA_CO2transcr": opmode = enOpMode.VELVORA_CO2transcr; break;
                            case "HSCS_ECO": opmode = enOpMode.HSCS_ECO; break;
                            case "HSCS_FU": opmode = enOpMode.HSCS_FU; break;
                            case "LHV_eco": opmode = enOpMode.LHV_eco; break;
                            case "LHV_quiet": opmode = enOpMode.LHV_quiet; break;
                        }
                        if (opmode != enOpMode.NONE)
                            calc.Input.OpMode = opmode;
                    }

                    ss = calc.Options.UnitSystem == enUnitSystem.SI ? row["T0_SI"].s : row["T0_IP"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        // The parse result is ignored. A non-empty but unparsable value leaves
                        // temp0 at 0, which passes the range check, so Temp0 becomes 0.
                        Double.TryParse(ss, out double temp0);
                        if ((temp0 > -200) && (temp0 < 1000))
                            calc.Input.Temp0 = temp0;
                    }

                    ss = calc.Options.UnitSystem == enUnitSystem.SI ? row["TC_SI"].s : row["TC_IP"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        Double.TryParse(ss, out double tempc);
                        if ((tempc > -200) && (tempc < 1000))
                            calc.Input.TempCond = tempc;
                    }

                    // dTH sets the suction mode to an evaporation temperature difference; a
                    // non-empty TVH value handled next overrides both the mode and TempSuction.
                    ss = calc.Options.UnitSystem == enUnitSystem.SI ? row["dTH_SI"].s : row["dTH_IP"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        Double.TryParse(ss, out double dT);
                        if ((dT >= 0) && (dT < 1000))
                        {
                            calc.Input.SucTempMode = enSucTempMode.EvapDT;
                            calc.Input.TempSuction = dT;
                        }
                    }

                    ss = isSI ? row["TVH_SI"].s : row["TVH_IP"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        // As with the other temperatures, unparsable text yields 0, which is
                        // inside the accepted range and switches the suction mode to TSuc with 0.
                        Double.TryParse(ss, out double temps);
                        if ((temps >= -200) && (temps < 1000))
                        {
                            calc.Input.SucTempMode = enSucTempMode.TSuc;
                            calc.Input.TempSuction = temps;
                        }
                    }


                    ss = isSI ? row["TCU_SI"].s : row["TCU_IP"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        // Values from 0 up to but not including 1000 are accepted, and the liquid
                        // temperature mode is switched to TSUC with that value.
                        Double.TryParse(ss, out double tempu);
                        if ((tempu >= 0) && (tempu < 1000))
                        {
                            calc.Input.LiqTempMode = enLiqTempMode.TSUC;
                            calc.Input.TempLiquid = tempu;
                        }
                    }

                    ss = isSI ? row["Tamb_SI"].s : row["Tamb_IP"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        Double.TryParse(ss, out double tempa);
                        if ((tempa >= -200) && (tempa < 1000))
                            calc.Input.TempAmbient = tempa;
                    }

                    ss = isSI ? row["TGCout_SI"].s : row["TGCout_IP"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        // The gas-cooler temperature is accepted from 0 up to but not including
                        // 1000, so negative values are ignored even in SI.
                        Double.TryParse(ss, out double tempG);
                        if ((tempG >= 0) && (tempG < 1000))
                            calc.Input.TempGasCooler = tempG;
                    }

                    ss = row["Freq"].s;
                    if (!String.IsNullOrEmpty(ss))
                    {
                        // The frequency is parsed as a double and then truncated, so 49.9 becomes
                        // 49.
                        Double.TryParse(ss, out double freq);
                        if ((freq >= 0) && (freq < 1000))
                        {
                            calc.Input.FCMotorFrequence = (int)freq;
                        }
                    }
                    break;
                }
            }

            // Pushes the updated calculation inputs into the UI state before returning the same
            // uiLogic instance that was passed in.
            uiLogic.UpdateAll(false);
            return uiLogic;
        }

        /// <summary>
        /// Each recognised "cont" value returns from inside its branch. An unrecognised value, an
        /// unhandled exception, or a lot request for another module falls through to an empty
        /// plain-text result at the end.
        /// </summary>
        public FileStreamResult DownloadFile(CalculationBase calc, string downloadParams)
        {
            try
            {
                // Build PDF from downloadParams from UI/Javascript
                UserData user = calc.User;

                // ParseQuery accepts the string with or without a leading "?" and yields
                // StringValues per key.
                var queryString = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(downloadParams);

                // A missing key yields a default pair, and casting its empty StringValues to
                // string gives null.
                var x = queryString.FirstOrDefault(x => x.Key == "cont");
                string cont = (string)x.Value;

                x = queryString.FirstOrDefault(x => x.Key == "table");
                // Convert.ToBoolean returns false for null, so a missing "table" means no detail.
                // Text other than true or false throws FormatException, which the outer catch
                // turns into the empty result.
                bool detail = Convert.ToBoolean((string)x.Value);
                // Warranty calculations always export the detail table, whatever the client sent.
                if (calc.Input.ModulID == enModulID.warranty)
                    detail = true;

                x = queryString.FirstOrDefault(x => x.Key == "polynom");
                bool polynom = Convert.ToBoolean((string)x.Value);
                // "res" builds the results PDF; pages arrive as a pipe-separated list.
                if ((cont == "res"))
                {
                    x = queryString.FirstOrDefault(x => x.Key == "pages");
                    string pages = (string)x.Value;

                    bool p1 = false;
                    bool p2 = false;
                    bool p3 = false;
                    bool p4 = false;
                    bool p5 = false;

                    // For example, "p1|p3" enables only the title and results pages. Unknown
                    // tokens are ignored, and a missing list leaves every page disabled.
                    if (!string.IsNullOrEmpty(pages))
                    {
                        var pagesListSplit = pages.Split('|', StringSplitOptions.RemoveEmptyEntries);
                        foreach (var page in pagesListSplit)
                        {
                            switch (page)
                            {
                                case "p1":
                                    p1 = true;
                                    break;
                                case "p2":
                                    p2 = true;
                                    break;
                                case "p3":
                                    p3 = true;
                                    break;
                                case "p4":
                                    p4 = true;
                                    break;
                                case "p5":
                                    p5 = true;
                                    break;
                            }
                        }
                    }

                    MemoryStream buffer = new MemoryStream();
                    string errc = "";
                    try
                    {
                        x = queryString.FirstOrDefault(x => x.Key == "clientDate");
                        // A missing clientDate gives an empty string here, TryParse fails, and the
                        // server's current time is used instead.
                        var cdate = x.Value.ToString();
                        var datenow = DateTime.Now;
                        if(DateTime.TryParse(cdate, out DateTime result))
                        {
                            datenow = result;
                        }

                        DocuGenerator gdoc = new DocuGenerator();
                        gdoc.UserTitle1 = calc.Input.Output_Headline1;
                        gdoc.UserTitle2 = calc.Input.Output_Headline2;
                        gdoc.UserTitle3 = calc.Input.Output_Headline3;
                        gdoc.PageTitle = p1;
                        gdoc.PageOverview = p2;
                        gdoc.PageResults = p3;
                        gdoc.PageTechData = p4;
                        gdoc.PageAccessories = p5;

                        DocGenData data = new DocGenData();
                        data.clientDate = datenow;
                        data.buffer = buffer;
                        data.docgen = gdoc;
                        data.calc = calc;

                        // The curve tab produces the chart variant of the results page and logs a
                        // separate history event.
                        if (calc.Input.CurrTabView == enTabView.Curv)
                        {
                            data.resultPageMode = DocuResultPageMode.Chart;
                            calc.WriteUserHistory(enLoggingEvents.PDF_Created_Results_Chart);
                        }
                        else
                        {
                            data.resultPageMode = DocuResultPageMode.Default;
                            calc.WriteUserHistory(enLoggingEvents.PDF_Created_Results);
                        }
                        // Runs synchronously. done stays false only if CreatePDF caught an
                        // exception, which leads to the "not completed" text below.
                        CreatePDF(data);

                        if (data.done)
                        {
                            string filename = string.Empty;
                            string conttype = string.Empty;
                            // When generation reports failure, the buffer is still returned, but
                            // with a text content type and an error file name.
                            if (data.success)
                            {
                                filename = "\"" + calc.CreatePdfFilename(false) + ".pdf\"";
                                conttype = MediaTypeNames.Application.Pdf;
                            }
                            else
                            {
                                GlobalOptions.WriteLog("PDF Creation not successful");
                                filename = "\"bitzererror.txt\"";
                                conttype = MediaTypeNames.Text.Plain;
                            }

                            // Code page 1252 by name needs the code-pages encoding provider
                            // registered on .NET Core; otherwise this call throws, and the catch
                            // below returns the error text file.
                            var writer = new StreamWriter(buffer, Encoding.GetEncoding("Windows-1252"));
                            writer.Write(buffer);

                            // Rewinds the stream so the response is sent from its start; without
                            // this the client would receive an empty file.
                            buffer.Position = 0;
                            // FileStreamResult takes ownership of the stream and disposes it after
                            // the response is written.
                            return new FileStreamResult(buffer, conttype)
                            {
                                FileDownloadName = filename
                            };
                        }
                        else
                        {
                            errc = "PDF Thread not completed";
                            GlobalOptions.WriteLog("PDF Creation", errc);
                        }
                    }
                    catch (Exception ex)
                    {
                        Tordalio.GlobalOptions.WriteLog("PDF Creation", "Exception: " + ex.Message, ex.StackTrace);
                        errc = "Sorry, an error occured during File creation!";
                    }

                    // Reached after an incomplete generation or an exception; the message is
                    // written with the default UTF-8 StreamWriter and sent as a text download.
                    if (!string.IsNullOrEmpty(errc))
                    {
                        MemoryStream sm = new MemoryStream();
                        StreamWriter w = new StreamWriter(sm);
                        w.Write(errc);
                        w.Flush();
                        sm.Position = 0;
                        return new FileStreamResult(sm, "text/plain")
                        {
                            FileDownloadName = "\"bitzererror.txt\""
                        };
                    }
                }

                // Lot documents are produced only for calculations whose inherited module is
                // lot_fumigation or lot_warranty; other modules fall through without returning
                // here.
                if (cont == "lot")
                {
                    string errc = "";
                    if (calc.InheritedModule == enModulID.lot_fumigation)
                    {
                        // A temporary calculation of the same module and CalcID receives five
                        // inputs copied from the caller's calculation, and only these carry over.
                        CalculationBase tempcalc = _calculationService.CreateCalc(user, enModulID.lot_fumigation, calc.CalcID);
                        tempcalc.Input.Series = calc.Input.Series;
                        tempcalc.Input.Refrigerant = calc.Input.Refrigerant;
                        tempcalc.Input.ComprType = calc.Input.ComprType;
                        tempcalc.Input.ComprKind = calc.Input.ComprKind;
                        tempcalc.Input.PowerFrequence = calc.Input.PowerFrequence;

                        // Assigned before the handler is attached, because the handler writes into
                        // whatever stream this field holds when the event fires.
                        pdfBuffer = new MemoryStream();
                        try
                        {
                            // Each temporary calculation gets its own subscription. CalculateLOT
                            // returns an error string, and an empty string means success.
                            tempcalc.CreateLotPdfEvent += calc_CreateLotPdfEvent;
                            errc = tempcalc.CalculateLOT(false, "dummy");
                            if (string.IsNullOrEmpty(errc))
                            {
                                // The fumigation PDF is named by the calculation, while the
                                // warranty branch below uses a fixed file name.
                                string filename = "\"" + calc.CreatePdfFilename(true) + ".pdf\"";

                                var writer = new StreamWriter(pdfBuffer);
                                writer.Write(pdfBuffer);

                                pdfBuffer.Position = 0;
                                return new FileStreamResult(pdfBuffer, MediaTypeNames.Application.Pdf)
                                {
                                    FileDownloadName = filename
                                };
                            }
                        }
                        catch (Exception ex)
                        {
                            Tordalio.GlobalOptions.WriteLog("PDF Creation", "Exception: " + ex.Message, ex.StackTrace);
                            errc = "Sorry, an error occured during File creation!";
                        }

                        // Covers both an error string from CalculateLOT and a caught exception.
                        if (!string.IsNullOrEmpty(errc))
                        {
                            MemoryStream sm = new MemoryStream();
                            StreamWriter w = new StreamWriter(sm);
                            w.Write(errc);
                            w.Flush();
                            sm.Position = 0;
                            return new FileStreamResult(sm, MediaTypeNames.Text.Plain)
                            {
                                FileDownloadName = "\"bitzererror.txt\""
                            };
                        }
                    }

                    if (calc.InheritedModule == enModulID.lot_warranty)
                    {
                        // Same flow as the fumigation branch, differing in module and in the fixed
                        // download file name.
                        CalculationBase tempcalc = _calculationService.CreateCalc(user, enModulID.lot_warranty, calc.CalcID);
                        tempcalc.Input.Series = calc.Input.Series;
                        tempcalc.Input.Refrigerant = calc.Input.Refrigerant;
                        tempcalc.Input.ComprType = calc.Input.ComprType;
                        tempcalc.Input.ComprKind = calc.Input.ComprKind;
                        tempcalc.Input.PowerFrequence = calc.Input.PowerFrequence;

                        pdfBuffer = new MemoryStream();
                        try
                        {
                            tempcalc.CreateLotPdfEvent += calc_CreateLotPdfEvent;
                            errc = tempcalc.CalculateLOT(false, "dummy");
                            if (string.IsNullOrEmpty(errc))
                            {
                                var writer = new StreamWriter(pdfBuffer);
                                writer.Write(pdfBuffer);

                                pdfBuffer.Position = 0;
                                return new FileStreamResult(pdfBuffer, MediaTypeNames.Application.Pdf)
                                {
                                    FileDownloadName = "\"bitzerdoc.pdf\""
                                };
                            }
                        }
                        catch (Exception ex)
                        {
                            Tordalio.GlobalOptions.WriteLog("PDF Creation", "Exception: " + ex.Message, ex.StackTrace);
                            errc = "Sorry, an error occured during File creation!";
                        }

                        if (!string.IsNullOrEmpty(errc))
                        {
                            MemoryStream sm = new MemoryStream();
                            StreamWriter w = new StreamWriter(sm);
                            w.Write(errc);
                            w.Flush();
                            sm.Position = 0;
                            return new FileStreamResult(sm, MediaTypeNames.Text.Plain)
                            {
                                FileDownloadName = "\"bitzererror.txt\""
                            };
                        }
                    }
                }

                // Polynomial export as a code-page-1252 CSV. A missing date passes null, but a
                // present, malformed date makes DateTime.Parse throw, and the outer catch returns
                // the empty result.
                if (cont == "polyfc")
                {
                    calc.WriteUserHistory(enLoggingEvents.PolynomData_Exported);
                    x = queryString.FirstOrDefault(x => x.Key == "clientDate");
                    var cdate = x.Value.ToString();
                    DateTime? datenow = null;
                    if (!string.IsNullOrEmpty(cdate))
                        datenow = DateTime.Parse(cdate);

                    // The export text is produced by the calculation; this method only encodes it
                    // and wraps it in a downloadable stream.
                    var bstr = calc.CSVExportPolynom(datenow);
                    var fname = "\"polynom.csv\"";
                    MemoryStream sm = new MemoryStream();
                    StreamWriter w = new StreamWriter(sm, Encoding.GetEncoding(1252));
                    w.Write(bstr);
                    w.Flush();
                    sm.Position = 0;
                    return new FileStreamResult(sm, "text/csv")
                    {
                        FileDownloadName = fname
                    };
                }

                // Capacity table export follows the same pattern as the polynomial export,
                // including the throwing DateTime.Parse on a malformed date.
                if (cont == "captab")
                {
                    calc.WriteUserHistory(enLoggingEvents.Capacity_Tables_Data_Exported);

                    x = queryString.FirstOrDefault(x => x.Key == "clientDate");
                    var cdate = x.Value.ToString();
                    DateTime? datenow = null;
                    if (!string.IsNullOrEmpty(cdate))
                        datenow = DateTime.Parse(cdate);

                    var bstr = calc.CSVExportCapTab(datenow);
                    var fname = "\"capacity.csv\"";
                    MemoryStream sm = new MemoryStream();
                    StreamWriter w = new StreamWriter(sm, Encoding.GetEncoding(1252));
                    w.Write(bstr);
                    w.Flush();
                    sm.Position = 0;
                    return new FileStreamResult(sm, "text/csv")
                    {
                        FileDownloadName = fname
                    };
                }

                // Both values produce the same results CSV. Unlike the two exports above, a bad
                // date is tolerated through TryParse and becomes null.
                if ((cont == "rescsv") || (cont == "pareer"))
                {
                    calc.WriteUserHistory(enLoggingEvents.Results_Table_Data_Exported);
                    x = queryString.FirstOrDefault(x => x.Key == "clientDate");
                    var cdate = x.Value.ToString();
                    DateTime? datenow = null;
                    if (DateTime.TryParse(cdate, out DateTime result))
                    {
                        datenow = result;
                    }

                    var bstr = calc.CSVExportResult(datenow, detail, polynom);
                    var fname = "\"" + calc.CreateExcelFilename() + ".csv\"";
                    MemoryStream sm = new MemoryStream();
                    // Encoding.UTF8 makes StreamWriter emit a byte-order mark at the start of the
                    // stream, which the other CSV exports in code page 1252 do not have.
                    StreamWriter w = new StreamWriter(sm, Encoding.UTF8);
                    w.Write(bstr);
                    w.Flush();
                    sm.Position = 0;
                    return new FileStreamResult(sm, "text/csv")
                    {
                        FileDownloadName = fname
                    };
                }

            }
            catch (Exception ex)
            {
                // Any exception not handled inside a branch is logged here, and the method then
                // returns the empty fallback result.
                Tordalio.GlobalOptions.WriteLog("output.ashx.cs:ProcessRequest ", ex.Message, "\r\n" + ex.StackTrace);
            }
            // An empty text stream is returned with no download name.
            return new FileStreamResult(new MemoryStream(), MediaTypeNames.Text.Plain);
        }

        /// <summary>
        /// Raised by a temporary lot calculation. The sender is that calculation, and the PDF for
        /// e.Data is written into pdfBuffer.
        /// </summary>
        private void calc_CreateLotPdfEvent(object sender, CalculationBase.LotEventArgs e)
        {
            try
            {
                if (sender == null)
                    return;

                // The generator is disposed once the PDF has been written; the three header lines
                // are fixed text and are not taken from the user.
                using (var gdoc = new DocuGenerator())
                {
                    gdoc.UserTitle1 = "Sample Cooling Works Ltd";
                    gdoc.UserTitle2 = "Sample Street 1";
                    gdoc.UserTitle3 = "00000 Sampletown";
                    gdoc.CreatePDF((CalculationBase)sender, e.Data, pdfBuffer);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Takes an object and casts it, so any argument other than DocGenData throws
        /// InvalidCastException, which is logged and leaves done false.
        /// </summary>
        private void CreatePDF(object data)
        {
            try
            {
                var container = (DocGenData)data;
                // A null generator yields success false instead of throwing, and done is still
                // set.
                container.success = container.docgen?.CreatePDF(container.calc, container.buffer, container.clientDate, container.resultPageMode, false) ?? false;
                // Set only after generation returns, so done false tells the caller an exception
                // occurred, while success false means generation ran but reported failure.
                container.done = true;
            }
            catch (Exception ex)
            {
                Tordalio.GlobalOptions.WriteLog("CreatePDF ", ex.Message, "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Carries the inputs and the two outcome flags between DownloadFile and CreatePDF; the
        /// buffer is the stream the PDF is written into and later returned.
        /// </summary>
        internal class DocGenData
        {
            public CalculationBase calc;
            public MemoryStream buffer;
            public DocuGenerator docgen;
            public bool success;
            public bool done;
            public DocuResultPageMode resultPageMode = DocuResultPageMode.Default;

            /// <summary>
            /// Defaults to the server time; DownloadFile overwrites it with the parsed or fallback
            /// client date.
            /// </summary>
            public DateTime clientDate = DateTime.Now;
        }
        /// <summary>
        /// Download request parsed from a raw query string, with the type taken from whichever of
        /// the documents, dxf or eplan keys is present.
        /// </summary>
        public class DownloadFielRequest
        {
            public string File { get; set; } = string.Empty;
            public enDownloadType Type { get; set; }
            public string Cntr { get; set; } = string.Empty;
            public enLanguage Language { get; set; }
            public enUnitSystem Unit { get; set; }

            public string GoogleParam { get; set; } = string.Empty;

            /// <summary>
            /// Parse order matters: a later download type overwrites an earlier one, so with both
            /// dxf and eplan keys the request becomes eplan. Google parameters are appended in the
            /// order gg, gl, gc.
            /// </summary>
            public DownloadFielRequest(string rawUrl,  TelemetryClient telemetryClient)
            {
                try
                {
                    NameValueCollection parameters = System.Web.HttpUtility.ParseQueryString(rawUrl);
                    TryParseDownloadType(parameters, enDownloadType.documents);
                    TryParseDownloadType(parameters, enDownloadType.dxf);
                    TryParseDownloadType(parameters, enDownloadType.eplan);
                    Language = GetLanguage(parameters);
                    Unit = GetUnit(parameters);
                    Cntr = GetCntr(parameters);
                    TryParseGoogleParamType(parameters, enGoogleParam.gg);
                    TryParseGoogleParamType(parameters, enGoogleParam.gl);
                    TryParseGoogleParamType(parameters, enGoogleParam.gc);
                }
                catch (Exception ex)
                {
                    // A parse failure leaves the properties filled so far; the exception is only
                    // reported to telemetry.
                    telemetryClient.TrackException(ex);
                    telemetryClient.Flush();
                }
            }

            public bool IsValid()
            {
                // All three parts are required; GetFileUrl returns empty without a lookup when any
                // is missing.
                return (Type != enDownloadType.NONE) && !String.IsNullOrEmpty(Cntr) && !String.IsNullOrEmpty(File);
            }

            private void TryParseGoogleParamType(NameValueCollection parameters, enGoogleParam googleParam)
            {
                // LINQ Contains on AllKeys compares ordinally, so the key must be spelled exactly
                // as the enum name, such as "gg".
                if (parameters.AllKeys.Contains(googleParam.ToString()))
                {
                    var googleParamString = parameters.Get(googleParam.ToString());
                    var s = Converter.ValidAlphaNumericString(googleParamString, "\\-_", 20, "");
                    // Builds an ampersand-joined list, for example "gg=abc&gl=xy" when gg and gl
                    // are present, with no leading separator.
                    GoogleParam = GoogleParam + (GoogleParam != "" ? "&" : "") + googleParam.ToString() + "=" + s;
                }
            }

            private string GetCntr(NameValueCollection parameters)
            {
                try
                {
                    var param = parameters.Get("cnt");
                    // Upper-cased before validation; a missing "cnt" becomes an empty string.
                    var cntr = param != null ? param.ToUpper() : "";
                    return Converter.ValidAlphaNumericString(cntr, "", 2, "DE");
                }
                catch
                {
                    return "";
                }
            }

            private enUnitSystem GetUnit(NameValueCollection parameters)
            {
                var unitParam = parameters.Get("unt");
                // Only the exact lower-case "ip" selects IP; "IP", any other value, or a missing
                // key gives SI.
                return unitParam == "ip" ? enUnitSystem.IP : enUnitSystem.SI;
            }

            private enLanguage GetLanguage(NameValueCollection parameters)
            {
                var langParam = parameters.Get("lng");
                // Without a "lng" value the language is DE; a present value is upper-cased and
                // converted.
                if (!string.IsNullOrEmpty(langParam))
                {
                    return Tordalio.Converter.Lang(langParam.ToUpper());
                }
                return enLanguage.DE;
            }

            private void TryParseDownloadType(NameValueCollection parameters, enDownloadType docType)
            {
                // When present, this type becomes the request type, and the file name taken from
                // the same key is validated and upper-cased.
                if (parameters.AllKeys.Contains(docType.ToString()))
                {
                    Type = docType;
                    var docTypeUrlFile = parameters.Get(docType.ToString());
                    File = Converter.ValidAlphaNumericString(docTypeUrlFile, "\\-_", 20, "").ToUpper();
                }
            }
        }
    }
}
