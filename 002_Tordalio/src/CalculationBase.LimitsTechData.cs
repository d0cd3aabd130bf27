/*
 * Builds the data behind the limit diagrams, the CAD download list and the technical data table
 * for one compressor type, each read from database tables chosen by the current Input and Options.
 * GetLimitsDrawingData loads legend styles, queries the limit rows that match module, refrigerant,
 * limit class, operating mode, CR and user group, then attaches legends read from serialized
 * diagram files. For an external frequency inverter accessory it also attaches computed
 * restriction curves, and it finally narrows the rows to the most specific matches.
 * GetTechDataList lines up value, legend and extra rows column by column and swaps marked cells
 * for values from GetCurrents. Some Input fields are changed for the length of one call and
 * restored, while LimitTrigger_CapReg is written back for good.
 */
using GalreVel;
using CLDLLWrapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
    {
        #region limit methods
        /// <summary>
        /// Get all needed drawing data for limits from database
        /// </summary>
        /// <param name="compr">Compressor type</param>
        /// <returns></returns>
        public virtual LimitsDrawingDataResult GetLimitsDrawingData(string compr)
        {
            // The result starts empty. LegInfo is filled first because it is the lookup table
            // later used to turn style ids from diagram files into legend text and priority.
            LimitsDrawingDataResult result = new LimitsDrawingDataResult();

            // Every legend row is read without a filter. Entries are matched later only by their
            // fill and line style pair, so the other columns travel along with the match.
            string query = " SELECT * FROM LIMITLEGEND ";
            SqlDataBase database = new SqlDataBase();
            SqlDBResult dbResult = database.SqlQuery(query);

            result.LegInfo = new List<LimitsDrawingDataResult.legendinfo>();

            // On a failed query LegInfo stays empty, so later style lookups find nothing and
            // diagram legends carry only their style ids.
            if (dbResult.Success == true)
            {

                foreach (Dictionary<string, SqlDBResult.value> row in dbResult.Data)
                {
                    LimitsDrawingDataResult.legendinfo legend = new LimitsDrawingDataResult.legendinfo();

                    legend.FillStyle = row["fillstyle"].i;
                    legend.LineStyle = row["linestyle"].i;
                    legend.Prio = row["prio"].i;
                    legend.Token = row["token"].s;
                    legend.Add1_SI = row["add1_si"].s;
                    legend.Add1_IP = row["add1_ip"].s;
                    legend.Add2_SI = row["add2_si"].s;
                    legend.Add2_IP = row["add2_ip"].s;

                    result.LegInfo.Add(legend);
                }
            }

            // Width and Height are set before GetLimitsDrawingData_OpPoints receives the result,
            // so they are already in place during that call.
            result.Width = 565;
            result.Height = 315;

            // get PdfPoints
            result = GetLimitsDrawingData_OpPoints(result);

            // build queries
            string refrigerant = Input.Refrigerant == enRef.R404A ||
                                 Input.Refrigerant == enRef.R507A ? "R404A/R507A" : Input.Refrigerant.ToString();

            // The refrigerant key above merges R404A and R507A into one stored value. Here CO2 is
            // looked up under VELVORA and HELICOM under CS, and any other module uses its own enum
            // name.
            string modul = (Input.ModulID == enModulID.CO2       ? enModulID.VELVORA :
                            Input.ModulID == enModulID.HELICOM ? enModulID.CS    :
                                                                       Input.ModulID).ToString();

            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // The LEFT OUTER JOIN keeps allocation rows that have no LIMITS row; for those rows
            // the LIMITS columns come back null from the database.
            query = "  SELECT   *   FROM     LIMITALLOC"
                  + "   LEFT OUTER JOIN LIMITS"
                  + "   ON LIMITALLOC.LIMITID = LIMITS.LIMITID";

            // Each optional filter below keeps one rule. With a value, rows that match it or leave
            // the column empty (NULL, or 0 for CR) are kept. Without a value, only those generic
            // rows are kept, so generic rows always qualify.
            query += "   WHERE    (MODUL LIKE @modul)"
                  +  "   AND      (REF   LIKE @ref) ";
            parameters["@modul"] = modul;
            parameters["@ref"] = refrigerant;
            
            string limitclass = GetLimitsDrawingData_Limitclass(compr);
            if (!string.IsNullOrEmpty(limitclass))
            {
                string limitclassquery = limitclass;
                // All NewEco variants are widened to the LIKE pattern NewEco% so that rows of
                // every variant are fetched. The exact variant is chosen later in the filtering
                // block.
                if(new List<string>() { "NewEco", "NewEco3","NewEco4","NewEco5","NewEco6","NewEco8"}.Contains(limitclassquery))
                {
                    limitclassquery = "NewEco%";
                }
                query += " AND (LIMITCLASS LIKE @limitclass OR LIMITCLASS IS NULL) ";
                parameters["@limitclass"] = limitclassquery;
            }
            else
            {
                // Without a limit class only rows whose LIMITCLASS is NULL qualify, and the class
                // filter further down is skipped.
                query += " AND (LIMITCLASS IS NULL) ";
            }
            
            string opmode = GetLimitsDrawingData_Opmode(compr);
            // A null opmode also enters this branch, because null differs from "", and it then
            // binds an empty string. The later opmode filter compares against the same value.
            if (opmode != "")
            {
                query += " AND (OPMODE LIKE @opmode OR OPMODE IS NULL) ";
                parameters["@opmode"] = opmode ?? "";
            }
            else
            {
                query += " AND (OPMODE IS NULL) ";
            }

            // CR is an int and goes straight into the SQL text. Rows with CR 0 are generic.
            // Example: cr 4 gives (CR = 4) OR (CR = 0).
            int cr = GetLimitsDrawingData_CR();
            if (cr > 0)
            {
                query += " AND ( (CR = " + cr.ToString() + ") OR (CR = 0) ) ";
            }
            else
            {
                query += " AND (CR = 0) ";
            }

            string usergrp = GetLimitsDrawingData_UserGrp();
            if (usergrp != "")
            {
                query += " AND (USERGRP LIKE @usergrp OR USERGRP IS NULL) ";
                parameters["@usergrp"] = usergrp ?? "";
            }
            else
            {
                query += " AND (USERGRP IS NULL) ";
            }

            // ORDER BY ALLOCID fixes the row order, and the index-based DefDataItem and CR trigger
            // scans further down depend on that order.
            query += " ORDER BY ALLOCID ";

            // read data from database
            database = new SqlDataBase();
            // The second query reuses dbResult. The legend rows from the first query are already
            // copied into result.LegInfo, so nothing is lost.
            dbResult = database.SqlQuery(query, parameters);

            if (dbResult.Success == true)
            {
                // calculation of the dynamic limit (maximum compressor power)
                // for dynamic limits
                Dictionary<string, double[,]> dynamicLimits = new Dictionary<string, double[,]>();
                // leddata caches the parsed legend list for each diagram file path, so a file
                // shared by several limit rows is deserialized once. limhint holds one hint text
                // per frequency key.
                Dictionary<string, List<LimitDataLegend>> leddata = new Dictionary<string, List<LimitDataLegend>>();
                Dictionary<string, string> limhint = new Dictionary<string, string>();
                // Dynamic limits are computed only in accessory mode with an external frequency
                // inverter and at least one accessory result. Otherwise dynamicLimits stays empty
                // and no limit gets LimitRestrictions.
                if (Input.ModeACC == true && Input.PowerCtrlType == enPowCtrlType.FIExternal && Output.AccRes.ResList.Count > 0)
                {
                    // The first accessory type is the fallback. A result whose Co2Step equals
                    // co2step replaces it, and the first such match wins.
                    string accTyp = Output.AccRes.ResList[0].Type;
                    if (Output.AccRes.ResList.Count > 0)
                    {
                        foreach (AccResultList acSet in Output.AccRes.ResList)
                        {
                            if (acSet.Co2Step == co2step)
                            {
                                accTyp = acSet.Type;
                                break;
                            }
                        }
                    }
                    double workCurr = Input.Acc_WorkCurr;
                    // A negative accessory error skips the whole frequency loop, which leaves
                    // dynamicLimits empty.
                    if (Output.AccRes.Error >= 0)
                    {
                        // Frequencies are tried in this order, and 75 Hz is reached only for the
                        // CO2 module because other modules break out before it. Each frequency
                        // that yields a valid curve adds a key such as "60Hz".
                        foreach (var hz in new List<int>() { 50, 60, 70, 75 })
                        {
                            if (hz > 70 && InheritedModule != enModulID.CO2) break;
                            int erg = 0;
                            // OpMode and ComprKind are saved because the CO2 branch overwrites
                            // them for the restriction call. They are restored after the try
                            // block, also when that block throws.
                            var opmodeTmp = Input.OpMode;
                            var opmodeComprKind = Input.ComprKind;
                            // if this belongs to a CO2T-refrigerant change Input accordingly
                            if (co2step != enCO2Step.undefined &&
                                InheritedModule == enModulID.CO2)
                            {
                                // co2step is used as an index into OpModeArray, so its value must
                                // be a valid index there. LT selects the subcritical kind and
                                // every other step selects the transcritical kind.
                                Input.OpMode = Input.OpModeArray[(int)co2step];
                                Input.ComprKind = (co2step == enCO2Step.LT) ? enComprKind.VELVORA_CO2Sub : enComprKind.VELVORA_CO2Trans;
                            }
                            EFI_LimitRestriction myCL = new EFI_LimitRestriction(Input, Options, hz, accTyp, workCurr);
                            try
                            {
                                if (InheritedModule == enModulID.CO2)
                                {
                                    myCL.Input.i_CTyp = compr;
                                    ComprDataResult cdr = GetComprData(compr);
                                    float wc = 0;
                                    // The work current is the first space-separated token of
                                    // WorkCurr with a decimal comma turned into a point, parsed
                                    // with English number rules. On failure wc is 0. Example:
                                    // "12,5 A" becomes "12.5" and then 12.5.
                                    float.TryParse(GetCurrents(ref cdr).WorkCurr.Split(" ".ToCharArray())[0].Replace(',', '.'), NumberStyles.Float, CultureInfo.GetCultureInfo("en").NumberFormat, out wc);
                                    myCL.Input.i_WC = wc;

                                    // Only these four i_NET values start a lookup through
                                    // BNP_Standard. On success that lookup replaces i_NET and i_OV
                                    // for this restriction call.
                                    if (myCL.Input.i_NET == 100 || myCL.Input.i_NET == 200 || myCL.Input.i_NET == 300 || myCL.Input.i_NET == 400)
                                    {
                                        if (!string.IsNullOrEmpty(compr))
                                        {
                                            BNP_Standard bnp = new BNP_Standard();
                                            bnp.Input_Freq = Input.PowerFrequence;
                                            bnp.Input_Typ = compr;
                                            bnp.input_Edition = Converter.EditionDLL(Options.CountryGroup, Options.UserGroup, Options.CountryCode);
                                            try
                                            {
                                                erg = bnp.Invoke();
                                            }
                                            catch (Exception)
                                            {
                                                // An exception from the lookup becomes a nonzero
                                                // code, so the replacement below is skipped and the
                                                // restriction still runs with the values it already
                                                // had.
                                                erg = -999989;
                                            }
                                            if (erg == 0)
                                            {
                                                myCL.Input.i_NET = bnp.Output_Number;
                                                myCL.Input.i_OV = bnp.Output_OpVolt;
                                            }
                                        }
                                    }
                                }
                                erg = myCL.Invoke();
                            }
                            catch (Exception)
                            {
                                // Any exception from the CO2 preparation or from Invoke becomes a
                                // nonzero code, which leaves this frequency out of dynamicLimits.
                                erg = -999999;
                            }
                            Input.OpMode = opmodeTmp;
                            Input.ComprKind = opmodeComprKind;
                            if (erg == 0)
                            {
                                // Each o_Restr row holds a t0 value and a tc value, and a row
                                // counts only when both exceed -900. The whole array is stored as
                                // soon as one row passes, and scanning stops. Example: rows (-999,
                                // -999), (-10, 45) store the array at i = 1.
                                for (int i = 0; i < myCL.Output.o_Restr.GetLength(0); i++)
                                {
                                    double t0Value = myCL.Output.o_Restr[i, 0];
                                    double tcValue = myCL.Output.o_Restr[i, 1];
                                    if (t0Value > -900 && tcValue > -900)
                                    {
                                        dynamicLimits[hz.ToString() + "Hz"] = myCL.Output.o_Restr;
                                        // A positive o_HintLimit picks a user text token named
                                        // limHint_ plus the number. Example: 3 gives limHint_3.
                                        if (myCL.Output.o_HintLimit > 0)
                                            limhint[hz.ToString() + "Hz"] = User.GetToken("limHint_" + myCL.Output.o_HintLimit.ToString());
                                        break;

                                    }
                                }
                            }
                        }

                    }
                }

                // Each allocation row becomes one limit entry. The unit flag chooses the IP or SI
                // columns for file name, temperature ranges and condition.
                foreach (Dictionary<string, SqlDBResult.value> row in dbResult.Data)
                {
                    LimitsDrawingDataResult.limit limit = new LimitsDrawingDataResult.limit();

                    if (Input.Flags_IPUnits == true)
                    {
                        // An empty file name falls back to the limit id of the same unit system.
                        limit.FileName = row["IP_filename"].s != "" ? row["IP_filename"].s : row["limitid_ip"].s;
                        limit.T0min = row["IP_tomin"].d;
                        limit.T0max = row["IP_tomax"].d;
                        limit.TCmin = row["IP_tcmin"].d;
                        limit.TCmax = row["IP_tcmax"].d;
                        limit.Condition = row["condition_ip"].s;
                    }
                    else
                    {
                        // SI path with the same fallback: an empty SI_filename uses limitid_si.
                        limit.FileName = row["SI_filename"].s != "" ? row["SI_filename"].s : row["limitid_si"].s;
                        limit.T0min = row["SI_tomin"].d;
                        limit.T0max = row["SI_tomax"].d;
                        limit.TCmin = row["SI_tcmin"].d;
                        limit.TCmax = row["SI_tcmax"].d;
                        limit.Condition = row["condition_si"].s;
                    }

                    limit.Title = row["title"].s;
                    limit.Opmode = row["opmode"].s;
                    limit.LimitClass = row["limitclass"].s;
                    limit.CR = row["cr"].i;
                    limit.CRStep = row["crstep"].i;
                    limit.UserGrp = row["usergrp"].s;
                    limit.Refrigerant = row["ref"].s;

                    // read diagram data

                    limit.LegendList_tmp = new List<LimitsDrawingDataResult.legendinfo>();

                    // Diagram files sit in a limits folder under the images directory and are
                    // named FileName plus .diagram. A missing file leaves this limit's legend list
                    // empty.
                    string folder = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits");
                    string file = Path.Combine(folder, limit.FileName + ".diagram");

                    if (File.Exists(file) == true)
                    {
                        // Only the first row that uses a file deserializes it, so BkColor is set
                        // only on that row. Later rows with the same file reuse the cached
                        // legends.
                        if (!leddata.ContainsKey(file))
                        {
                            try
                            {
                                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    BinaryFormatter info2 = new BinaryFormatter();
                                    // Content that is not a LimitData gives null and nothing is
                                    // cached. Any exception while reading is swallowed, which
                                    // leaves the file uncached and the legend list empty.
                                    LimitData dmData = info2.Deserialize(fs) as LimitData;
                                    if (dmData != null)
                                    {
                                        LimitDiagramSettings limitDiagramSettings = GlobalOptions.LimitDiagramSettings;
                                        limit.BkColor = dmData.GetDiagramFillColor(limitDiagramSettings);
                                        // Fill color and legend entries are both derived from the
                                        // shared LimitDiagramSettings, so a change there alters
                                        // every diagram read afterwards.
                                        List<LimitDataLegend> legs = dmData.CreateLegendInfo(limitDiagramSettings, 32, 20);
                                        
                                        leddata[file] = legs;
                                    }

                                    fs.Close();
                                }
                            }
                            catch
                            {
                            }
                        }
                        if (leddata.ContainsKey(file))
                        {
                            foreach (LimitDataLegend LegInfo in leddata[file])
                            {
                                LimitsDrawingDataResult.legendinfo legend = new LimitsDrawingDataResult.legendinfo();
                                legend.FillStyle = LegInfo.FillStyleId;
                                legend.LineStyle = LegInfo.LineStyleId;

                                // A diagram style is replaced by the first LIMITLEGEND entry with
                                // the same fill and line style, which brings in its token, texts
                                // and priority. With no match, the entry carries only the two
                                // style ids.
                                foreach (LimitsDrawingDataResult.legendinfo ld in result.LegInfo)
                                {
                                    if (ld.FillStyle == legend.FillStyle &&
                                        ld.LineStyle == legend.LineStyle)
                                    {
                                        legend = ld;
                                        break;
                                    }
                                }

                                limit.LegendList_tmp.Add(legend);
                            }
                        }

                    }
                    limit.LegendList_tmp2 = new List<LimitsDrawingDataResult.legendinfo>();
                    limit.LegendList_tmp2.Clear();

                    // Legends are regrouped by Prio 1 to 5 in that order, keeping file order
                    // within each priority, and entries with any other Prio are left out. Example:
                    // A(2), B(1), C(2) become B, A, C.
                    if (limit.LegendList_tmp.Count > 0)
                    {
                        foreach (LimitsDrawingDataResult.legendinfo el in limit.LegendList_tmp)
                        {
                            if (el.Prio == 1)
                            {
                                limit.LegendList_tmp2.Add(el);
                            }
                        }
                        foreach (LimitsDrawingDataResult.legendinfo el in limit.LegendList_tmp)
                        {
                            if (el.Prio == 2)
                            {
                                limit.LegendList_tmp2.Add(el);
                            }
                        }
                        foreach (LimitsDrawingDataResult.legendinfo el in limit.LegendList_tmp)
                        {
                            if (el.Prio == 3)
                            {
                                limit.LegendList_tmp2.Add(el);
                            }
                        }
                        foreach (LimitsDrawingDataResult.legendinfo el in limit.LegendList_tmp)
                        {
                            if (el.Prio == 4)
                            {
                                limit.LegendList_tmp2.Add(el);
                            }
                        }
                        foreach (LimitsDrawingDataResult.legendinfo el in limit.LegendList_tmp)
                        {
                            if (el.Prio == 5)
                            {
                                limit.LegendList_tmp2.Add(el);
                            }
                        }
                    }
                    // noch eine Liste (wg. Zuordnung und zum Encoden)
                    limit.LegendList = new Dictionary<int, string>();
                    if (limit.LegendList_tmp2.Count > 0)
                    {
                        foreach (LimitsDrawingDataResult.legendinfo el in limit.LegendList_tmp2)
                        {
                            int fillAndLineStyle = el.FillStyle * 1000 + el.LineStyle;
                            // The token is localized first. Then [%%] and [%2] are filled from the
                            // Add1 and Add2 fields of the active unit system, and with neither SI
                            // nor IP set the placeholders stay in the text.
                            string token = DataBase.Token(el.Token, Options.Lang);
                            if (Options.UnitSystem == enUnitSystem.SI)
                            {
                                token = token.Replace("[%%]", el.Add1_SI);
                            }
                            if (Options.UnitSystem == enUnitSystem.IP)
                            {
                                token = token.Replace("[%%]", el.Add1_IP);
                            }
                            if (Options.UnitSystem == enUnitSystem.SI)
                            {
                                token = token.Replace("[%2]", el.Add2_SI);
                            }
                            if (Options.UnitSystem == enUnitSystem.IP)
                            {
                                token = token.Replace("[%2]", el.Add2_IP);
                            }
                            limit.LegendList.Add(fillAndLineStyle, token);
                        }
                    }

                    // Every limit gets its own clone of each restriction array, so editing one
                    // limit's curve does not reach another. Hints are copied only for frequencies
                    // that have one.
                    if (dynamicLimits.Count > 0)
                    {
                        limit.LimitRestrictions = new Dictionary<string, double[,]>();
                        limit.LimitRestrictionsHints = new Dictionary<string, string>();
                        foreach (KeyValuePair<string, double[,]> restr in dynamicLimits)
                        {
                            limit.LimitRestrictions[restr.Key] = (double[,])restr.Value.Clone();
                            if (limhint.ContainsKey(restr.Key))
                                limit.LimitRestrictionsHints[restr.Key] = limhint[restr.Key];
                        }
                    }
                    result.Data.Add(limit);
                }
            }
            #region filtering the limits
            // Filtering happens after loading because the query also returned the generic rows,
            // and the specific rows should win whenever any exist.
            if (!string.IsNullOrEmpty(limitclass))
            {
                string lfilter = "";
                // For NewEco classes the filter becomes the highest variant present in the results
                // that does not exceed the requested one, with plain NewEco as the lowest.
                // Example: a request for NewEco5 with rows NewEco and NewEco3 gives NewEco3.
                if(limitclass.Length >= 6 && limitclass.Substring(0, 6) == "NewEco")
                {
                    foreach (LimitsDrawingDataResult.limit li in result.Data)
                    {
                        if (li.LimitClass == "NewEco")
                        {
                            lfilter = "NewEco";
                            break;
                        }
                    }
                    if (limitclass == "NewEco3" || limitclass == "NewEco4" || limitclass == "NewEco5" || limitclass == "NewEco6" || limitclass == "NewEco8")
                    {
                        foreach (LimitsDrawingDataResult.limit li in result.Data)
                        {
                            if (li.LimitClass == "NewEco3")
                            {
                                lfilter = "NewEco3";
                                break;
                            }
                        }
                    }
                    if (limitclass == "NewEco4" || limitclass == "NewEco5" || limitclass == "NewEco6" || limitclass == "NewEco8")
                    {
                        foreach (LimitsDrawingDataResult.limit li in result.Data)
                        {
                            if (li.LimitClass == "NewEco4")
                            {
                                lfilter = "NewEco4";
                                break;
                            }
                        }
                    }
                    if (limitclass == "NewEco5" || limitclass == "NewEco6" || limitclass == "NewEco8")
                    {
                        foreach (LimitsDrawingDataResult.limit li in result.Data)
                        {
                            if (li.LimitClass == "NewEco5")
                            {
                                lfilter = "NewEco5";
                                break;
                            }
                        }
                    }
                    if (limitclass == "NewEco6" || limitclass == "NewEco8")
                    {
                        foreach (LimitsDrawingDataResult.limit li in result.Data)
                        {
                            if (li.LimitClass == "NewEco6")
                            {
                                lfilter = "NewEco6";
                                break;
                            }
                        }
                    }
                    if (limitclass == "NewEco8")
                    {
                        foreach (LimitsDrawingDataResult.limit li in result.Data)
                        {
                            if (li.LimitClass == "NewEco8")
                            {
                                lfilter = "NewEco8";
                                break;
                            }
                        }
                    }
                }
                // With no variant found, or with a class that is not NewEco, the requested class
                // itself is the filter.
                if (lfilter == "")
                {
                    lfilter = limitclass;
                }
                // check for eco diagram
                bool filterExist = false;
                foreach (LimitsDrawingDataResult.limit li in result.Data)
                {
                    if (li.LimitClass == lfilter)
                    {
                        filterExist = true;
                    }
                }
                // All rows whose class differs are removed, including rows with no class, but only
                // when some row has the filter class; otherwise every row is kept. Removal runs
                // backwards so the indices still to visit stay valid.
                if (filterExist == true)
                {
                    // filter it
                    for (int i = result.Data.Count - 1; i >= 0; i--)
                    {
                        LimitsDrawingDataResult.limit myLimit = result.Data[i];
                        if (myLimit.LimitClass != lfilter)
                        {
                            result.Data.RemoveAt(i);
                        }
                    }
                }
            }
            // When a row matches the opmode exactly, rows with an empty Opmode are dropped. Rows
            // with a different non-empty Opmode stay.
            if (opmode != "")
            {
                // check for sw diagram
                bool filterExist = false;
                foreach (LimitsDrawingDataResult.limit li in result.Data)
                {
                    if (li.Opmode == opmode)
                    {
                        filterExist = true;
                    }
                }
                if (filterExist == true)
                {
                    // filter it
                    for (int i = result.Data.Count - 1; i >= 0; i--)
                    {
                        LimitsDrawingDataResult.limit myLimit = result.Data[i];
                        if (myLimit.Opmode == "")
                        {
                            result.Data.RemoveAt(i);
                        }
                    }
                }
            }
            // Without CR, DefDataItem stays 0. With CR, the backward scan leaves the lowest index
            // whose CRStep is at most |CapReg|, or -1 if none fits. Example: CRSteps 100, 75, 50
            // with CapReg -80 give 1.
            result.DefDataItem = 0;
            if (cr != 0)
            {
                int selectedItem = -1;
                for (int i = result.Data.Count - 1; i >= 0; i--)
                {
                    LimitsDrawingDataResult.limit li = result.Data[i];
                    if (li.CRStep <= Math.Abs(Input.CapReg))
                    {
                        selectedItem = i;
                    }
                }
                result.DefDataItem = selectedItem;

                // Trigger by CR
                if (Input.LimitTrigger_CapReg < 0f)
                {
                    // A negative trigger is replaced for good by a CR step: the backward scan
                    // keeps the CRStep of the lowest index not above |trigger|, or 0 if none fits.
                    // Example: CRSteps 100, 75, 50 with trigger -60 give 50.
                    float capRedFkt = Math.Abs(Input.LimitTrigger_CapReg);
                    float capReg = 0f;
                    for (int i = result.Data.Count - 1; i >= 0; i--)
                    {
                        if (capRedFkt >= result.Data[i].CRStep)
                        {
                            capReg = result.Data[i].CRStep;
                        }
                    }
                    Input.LimitTrigger_CapReg = capReg;
                }
            }

            // Same rule as for opmode: if any row matches the user group, rows with an empty
            // UserGrp are removed.
            if (usergrp != "")
            {
                bool exist = false;
                foreach (LimitsDrawingDataResult.limit li in result.Data)
                {
                    if (li.UserGrp == usergrp)
                    {
                        exist = true;
                    }
                }
                if (exist == true)
                {
                    // filter it
                    for (int i = result.Data.Count - 1; i >= 0; i--)
                    {
                        LimitsDrawingDataResult.limit myLimit = result.Data[i];
                        if (myLimit.UserGrp == "")
                        {
                            result.Data.RemoveAt(i);
                        }
                    }
                }
            }
            #endregion filtering
            return result;
        }
        #endregion


        #region technical data
        /// <summary>
        /// Get a list of relevant cad files.
        /// </summary>
        /// <param name="compr">Compressor type</param>
        /// <returns></returns>
        public virtual CADDownloadLinksResultList GetCADDownloadLinks(string compr, string baseUrl = "https://www.cadportal.example/websoftware/Download.aspx")
        {
            // An empty type returns an empty list. Otherwise each id in the type's comma-separated
            // 2D and 3D CAD lists becomes one row, filled from the cad table when an id matches.
            CADDownloadLinksResultList result = new CADDownloadLinksResultList();
            CADDownloadLinksResultList.datarow row = new CADDownloadLinksResultList.datarow();

            if (!string.IsNullOrEmpty(compr))
            {
                // Both the language and the country in each link use this value in lower case.
                string cnt = "DE";
                string query = " select  *  from    cad  order by sort ";
                SqlDataBase database = new SqlDataBase();
                // The whole cad table is read once and scanned for each id. If the query fails,
                // rows keep empty names, types and formats.
                SqlDBResult dbResult = database.SqlQuery(query);

                ComprDataResult comprdata = GetComprData(compr);

                if (!string.IsNullOrEmpty(comprdata.CAD2DFiles))
                {
                    foreach (string cadEntry in comprdata.CAD2DFiles.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                    {
                        string s = cadEntry.Trim();

                        row = new CADDownloadLinksResultList.datarow();

                        row.is3D = false;
                        row.id = s;
                        row.fname = "";
                        row.types = "";
                        row.note = "";
                        row.leglink = "";
                        row.link = "";
                        row.cadformat = "";

                        if (dbResult.Success == true)
                        {

                            // The loop does not break, so if several cad rows share an id, the
                            // values of the last one are kept.
                            foreach (Dictionary<string, SqlDBResult.value> dbrow in dbResult.Data)
                            {
                                if (dbrow["cadid"].s == s)
                                {
                                    // The file name joins cadfile and format with a dot. The note
                                    // is a localized token and is set only when the stored note is
                                    // not empty.
                                    row.fname = dbrow["cadfile"].s + "." + dbrow["format"].s;
                                    row.types = dbrow["types"].s;

                                    string note = dbrow["note"].s;
                                    if (note != "")
                                    {
                                        row.note = DataBase.Token(note, Options.Lang);
                                    }
                                    string legend = dbrow["legend"].s;
                                    // For 2D entries the link is built only when a cad row
                                    // matches, so an unmatched 2D id keeps an empty link.
                                    row.link = baseUrl + "?lng=" + cnt.ToLower() + "&cnt=" + cnt.ToLower() + "&unt=si&cadid=" + row.id.ToLower() + "&utm_source=TordalioSW&utm_campaign=cad&utm_medium=Verweis";
                                    row.cadformat = dbrow["fileformat"].s;
                                }
                            }
                        }

                        result.Data.Add(row);
                    }
                }

                if (!string.IsNullOrEmpty(comprdata.CAD3DFiles))
                {
                    foreach (string cadEntry in comprdata.CAD3DFiles.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                    {
                        string s = cadEntry.Trim();

                        row = new CADDownloadLinksResultList.datarow();

                        row.is3D = true;
                        row.id = s;
                        row.fname = "";
                        row.types = "";
                        row.note = "";
                        row.leglink = "";
                        row.cadformat = "";

                        if (dbResult.Success == true)
                        {
                            foreach (Dictionary<string, SqlDBResult.value> dbrow in dbResult.Data)
                            {
                                if (dbrow["cadid"].s == s)
                                {
                                    row.fname = dbrow["cadfile"].s + "." + dbrow["format"].s;
                                    row.types = dbrow["types"].s;

                                    string note = dbrow["note"].s;
                                    if (note != "")
                                    {
                                        row.note = DataBase.Token(note, Options.Lang);
                                    }
                                    string legend = dbrow["legend"].s;
                                    row.cadformat = dbrow["fileformat"].s;
                                }
                            }
                        }

                        // Unlike 2D entries, every 3D entry gets a link, matched or not, built
                        // from baseUrl and the lower-cased id.
                        row.link = baseUrl + "?lng=" + cnt.ToLower() + "&cnt=" + cnt.ToLower() + "&unt=si&cadid=" + row.id.ToLower() + "&utm_source=TordalioSW&utm_campaign=cad&utm_medium=Verweis";

                        result.Data.Add(row);
                    }
                }
            }

            return result;
        }

        protected virtual string GetTechData_PMAX(string compr)
        {
            // The default returns "--", which GetTechDataList treats as a skip marker, so a column
            // marked PMAX is dropped unless an override returns another text.
            return "--";
        }

        /// <summary>
        /// Get a list of technical data.
        /// </summary>
        /// <returns></returns>
        public virtual TechDataResultList GetTechDataList(string compr, ref ComprDataResult data)
        {
            TechDataResultList result = new TechDataResultList();
            TechDataResultList.datarow row = new TechDataResultList.datarow();
            // legend, value and extra are parallel lists indexed by column: entry i of each comes
            // from column data(i+1) of the Legend row, the type's row and the Extra row.
            List<string> legend = new List<string>();
            List<string> value = new List<string>();
            List<string> extra = new List<string>();

            if (!string.IsNullOrEmpty(compr))
            {
                // The table name defaults to td_ plus the lower-cased module name. Accessory
                // kinds, and the CO2 and HELICOM modules, override it.
                string tabl = "td_" + Input.ModulID.ToString().ToLower();

                if(Input.ModeACC == true)
                {
                    if(Input.Acc_Kind == enAccKind.LiqReceiverHoriz || Input.Acc_Kind == enAccKind.LiqReceiverVert )
                    {
                        tabl = "td_fs";
                    }
                    if (Input.Acc_Kind == enAccKind.MotorCoupl)
                    {
                        tabl = "td_cp";
                    }
                    if (Input.Acc_Kind == enAccKind.OilSepar)
                    {
                        tabl = "td_oa";
                    }
                    if (Input.Acc_Kind == enAccKind.OilCoolerAir)
                    {
                        tabl = "td_oca";
                    }
                    if (Input.Acc_Kind == enAccKind.OilCoolerWater)
                    {
                        // Water oil coolers whose type starts with OWD use td_owd; all others use
                        // td_owc.
                        tabl = compr.StartsWith("OWD") ? "td_owd" : "td_owc";
                    }
                    if (Input.Acc_Kind == enAccKind.WaterCooledCondenser)
                    {
                        tabl = "td_wv";
                    }
                    if (Input.Acc_Kind == enAccKind.ExtFrequInverter)
                    {
                        tabl = "td_efi";
                    }
                    if (Input.Acc_Kind == enAccKind.GeneralOptions)
                    {
                        tabl = "td_iq";
                    }
                } 
                else
                {
                    if(Input.ModulID == enModulID.CO2)
                    {
                        // CO2 types starting with HDV use td_ej; other CO2 types use td_velvora.
                        tabl = compr.StartsWith("HDV") ? "td_ej" : "td_velvora";
                    }
                    if(Input.ModulID == enModulID.HELICOM)
                    {
                        tabl = "td_cs";
                    }
                }

                // Besides the row for this type in the current unit system, the Extra and Legend
                // rows are always returned. They hold the markers and caption tokens shared by all
                // types in the table.
                string query = " select *  from   " + tabl + "  where  (     type = @compr"
                               + "            and unit = '" + Options.UnitSystem.ToString() + "')     or  (type = 'Extra')     or  (type = 'Legend')  order by type ";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["@compr"] = compr;

                SqlDataBase database = new SqlDataBase();
                SqlDBResult dbresult = database.SqlQuery(query, parameters);

                // Columns data01 to data125 are probed. i.ToString("00") pads to at least two
                // digits, so 7 gives data07 and 100 gives data100. Missing columns are skipped, so
                // tables with fewer columns still load.
                int numberOfTypes = 125;

                if (dbresult.Success == true)
                {

                    foreach (Dictionary<string, SqlDBResult.value> dbrow in dbresult.Data)
                    {
                        string dbtype = dbrow["type"].s;

                        if (dbtype == "Extra")
                        {
                            for (int i = 1; i <= numberOfTypes; i++)
                            {
                                string colName = "data" + i.ToString("00");
                                if (dbrow.ContainsKey(colName))
                                {
                                    string set = dbrow[colName].s;
                                    extra.Add(set);
                                }
                            }
                        }
                        if (dbtype == "Legend")
                        {
                            for (int i = 1; i <= numberOfTypes; i++)
                            {
                                string colName = "data" + i.ToString("00");
                                if (dbrow.ContainsKey(colName))
                                {
                                    string set = dbrow[colName].s;
                                    // An empty legend cell stays empty instead of being passed to
                                    // the token lookup, which keeps the column positions aligned.
                                    legend.Add(set != "" ? DataBase.Token(set, Options.Lang) : "");
                                }
                            }
                        }
                        // Any row that is neither Extra nor Legend counts as the type's values,
                        // and its cells are appended in column order.
                        if (dbtype != "Extra" && dbtype != "Legend")
                        {
                            for (int i = 1; i <= numberOfTypes; i++)
                            {
                                string colName = "data" + i.ToString("00");
                                if (dbrow.ContainsKey(colName))
                                {
                                    string set = dbrow[colName].s;
                                    value.Add(set);
                                }
                            }
                        }
                    }
                }
                // Without value cells nothing is returned, because Extra and Legend rows alone
                // produce no entries.
                if(value.Count == 0)
                {
                    extra.Clear();
                    legend.Clear();
                    value.Clear();
                }
                else
                {
                    int savedMotorType = 0;
                    enMotorWindingType savedMotorDesign = 0;
                    bool motorSaved = false;

                    // In these modes the motor of the first op point of this compressor type
                    // (circle and compressor set, capacity step 1) is set temporarily, so
                    // GetCurrents reports currents for that motor. It is restored right after.
                    if (input.ModePAR || input.ModeEER || input.ModeACP)
                    {
                        // In this case, in the GetComprData comparison we can have an uncorrect Electrical Data Selection because is make 
                        // available ONLY for PM 
                        if(output.CalcResList.Count > 0)
                        {
                            foreach(OpPointResult opr in output.CalcResList)
                            {
                                if (opr.CircleNo != 0 && opr.ComprNo != 0 && opr.CapStepNo == 1 && opr.ComprTypeInt == data.Type)
                                {
                                    savedMotorType = input.MotorID;
                                    savedMotorDesign = input.MotorDesign;
                                    motorSaved = true;
                                    // check the 1st Op which has a result
                                    input.MotorID = opr.MotorID;
                                    input.MotorDesign = opr.MotorDesign;
                                    break;
                                }
                            }
                        }                       
                    }

                    GetCurrentsResult res = new GetCurrentsResult();
                    // GetCurrents takes data by ref and supplies the texts that the markers below
                    // copy into the value cells.
                    res = GetCurrents(ref data);

                    // The saved motor is restored whenever a temporary motor was set above.
                    if (motorSaved)
                    {
                        input.MotorID = savedMotorType;
                        input.MotorDesign = savedMotorDesign;
                    }

                    // Each column i pairs a value with its extra marker and legend, so extra and
                    // legend need at least as many entries as value. A "--" value or the ONLYWS
                    // marker skips the column. Known markers replace the value with a current, the
                    // motor series number or the PMAX text.
                    for (int i = 0; i < value.Count; i++)
                    {
                        if (value[i] != "--") { 
                            if (extra[i] != "ONLYWS")
                        {
                            if (extra[i] == "SPANN") { value[i] = res.VoltRange; }
                            if (extra[i] == "ASTR") { value[i] = res.StartCurr; }
                            if (extra[i] == "BSTR") { value[i] = res.WorkCurr; }
                            if (extra[i] == "WICKLVH") { value[i] = res.WindRel; }
                            if (extra[i] == "O_MCC") { value[i] = res.MaxContCurr; }
                            if (extra[i] == "O_RLA14") { value[i] = res.RLA14; }
                            if (extra[i] == "O_RLA15") { value[i] = res.RLA15; }
                            if (extra[i] == "MOTV") { value[i] = ((int)data.MotorSeries).ToString(); }
                            if (extra[i] == "PMAX") { value[i] = GetTechData_PMAX(compr); }

                            
                            // A replacement can itself be "--", as with the default PMAX text,
                            // which drops the column. A column whose three parts are all empty is
                            // dropped as well.
                            if(value[i] != "--")
                            {
                                if (extra[i] != "" || legend[i] != "" || value[i] != "")
                                {
                                    row.legend = legend[i];
                                    row.value = new string[1];
                                    row.value[0] = value[i];
                                    row.extra = extra[i];
                                    result.Data.Add(row);
                                }
                            }
                            
                        }
                        }
                    }
                }

            }
            return result;
        }

        #endregion


        /// <summary>
        /// Adds upper-cased pre + entry + post strings to docs without duplicates. With a comma
        /// each entry is trimmed first; without one the whole string is used and only the result is
        /// trimmed. Example: "a, b,a" with pre "X-" adds X-A and X-B. Null or empty input adds
        /// nothing.
        /// </summary>
        public void SplitAndAddDocs(string dbstr, ref List<string> docs, string pre = "", string post = "")
        {
            if (!string.IsNullOrEmpty(dbstr))
            {
                char[] seperator = ",".ToCharArray();
                if (dbstr.Contains(","))
                {
                    foreach (string abYear in dbstr.Split(seperator, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // The duplicate test uses the trimmed, upper-cased form, so entries that
                        // differ only in case or outer spacing collapse into one.
                        string tmp = (pre + abYear.Trim() + post).ToUpper();
                        if (!docs.Contains(tmp.Trim()))
                        {
                            docs.Add(tmp.Trim());
                        }
                    }
                }
                else
                {
                    string tmp = (pre + dbstr + post).ToUpper();
                    if (!docs.Contains(tmp.Trim()))
                    {
                        docs.Add(tmp.Trim());
                    }
                }
            }
        }
    }
}
