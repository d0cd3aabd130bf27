/*
 * Part of the calculation base class that reads product, info and dimension data from the SQL
 * database and turns it into cached compressor data, accessory results, HTML texts, image paths
 * and schema temperatures. GetComprData is the hub: it keeps one ComprDataResult per internal
 * compressor name in ComprData.Set and reloads it when the motor, language, units, country group
 * or series change. GetDimDrawing and GetDimDrawings go through it to find drawing names. The info
 * and help methods choose the user's language column and fall back to English, then wrap the text
 * for web or desktop use depending on isDesktop. The temperature methods call native wrapper
 * objects built from Input and turn any failure into a sentinel value, which the schema methods
 * show as "n/a".
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using Tordalio.Accessories;
using GalreVel;

using TordalioTypes;
using TordalioTypes.Queries;
using CLDLLWrapper;
using System;

namespace Tordalio
{
    /*
    * Base class for handling calculations.
    * Basic inputs and outputs are represented by CalculationInput and CalculationOutput classes
    */
    public partial class CalculationBase : System.IDisposable
    {
        /// <summary>
        /// Rebuilds Output.AccRes from the accessory that matches LastViewedAccResult. The result
        /// list is always cleared first, so an undefined or unmapped kind leaves an empty list
        /// while Error, ErrorText and HintText keep their earlier values. Horizontal and vertical
        /// liquid receivers share one accessory object, and so do the air and water oil coolers.
        /// </summary>
        private void UpdateAccResult()
        {
            Output.AccRes.ResList.Clear();
            if (LastViewedAccResult != enAccKind.undefined)
            {
                AccessoryBase acc = null;
                // Kinds with no case here, such as WaterCooledCondenser or GeneralOptions, leave
                // acc null and skip the whole update below.
                switch (LastViewedAccResult)
                {
                    case enAccKind.LiqReceiverHoriz:
                    case enAccKind.LiqReceiverVert:
                        acc = GetAccessoryType<Tordalio.Accessories.LiquidReceiver>();
                        break;
                    case enAccKind.MotorCoupl:
                        acc = GetAccessoryType<Tordalio.Accessories.MotorCoupling>();
                        break;
                    case enAccKind.OilCoolerAir:
                    case enAccKind.OilCoolerWater:
                        acc = GetAccessoryType<Tordalio.Accessories.OilCooler>();
                        break;
                    case enAccKind.OilSepar:
                        acc = GetAccessoryType<Tordalio.Accessories.OilSeparator>();
                        break;
                    case enAccKind.ExtFrequInverter:
                        acc = GetAccessoryType<Tordalio.Accessories.ExtFrequInverter>();
                        break;
                }

                if (acc != null)
                {
                    Output.AccRes.ResList.AddRange(acc.CombiResult);
                    // Error and ErrorText are reset before the error list is read. Any entry then
                    // sets Error to -1, and each message is appended with CRLF, so errors "a" and
                    // "b" give "a\r\nb\r\n".
                    Output.AccRes.Error = 0;
                    Output.AccRes.ErrorText = "";
                    if (acc.CombiError.Count > 0)
                    {
                        Output.AccRes.Error = -1;
                        foreach (string err in acc.CombiError)
                        {
                            Output.AccRes.ErrorText += err + "\r\n";
                        }
                    }
                    // Hints are replaced on every update rather than added to the earlier ones.
                    Output.AccRes.HintText.Clear();
                    if (acc.CombiHint.Count > 0)
                    {
                        foreach (string hnt in acc.CombiHint)
                        {
                            Output.AccRes.HintText.Add(hnt);
                        }
                    }
                    // These two calls run only when an accessory was found, after its results and
                    // messages have been copied into Output.AccRes.
                    GetPresetList();
                    GetResultMatrixAcc();
                }
            }
        }

        protected virtual enSeries GetComprData_Series(string sr)
        {
            // The base class ignores the database value and always reports the standard series;
            // derived modules override this to map their own series strings.
            return enSeries.Standard;
        }

        /// <summary>
        /// Maps the comprkind database string with exact, case-sensitive comparisons. Any other
        /// value, including null or lower-case text, yields Single. The three tests compare against
        /// different literals, so at most one of them can match.
        /// </summary>
        public virtual enComprKind GetComprData_ComprKind(string ck)
        {
            enComprKind ret = enComprKind.Single;
            if (ck == "TANDEM")
            {
                ret = enComprKind.Tandem;
            }
            if (ck == "CO2SUB")
            {
                ret = enComprKind.VELVORA_CO2Sub;
            }
            if (ck == "CO2TRK")
            {
                ret = enComprKind.VELVORA_CO2Trans;
            }
            return ret;
        }

        /// <summary>
        /// Returns the minitool value for a compressor name, or "" for an empty name or an unknown
        /// one. The lookup table is filled from the database on first use and then reused for the
        /// life of this object.
        /// </summary>
        public string GetMiniToolLink(string comprType)
        {
            string ret = "";
            if (!string.IsNullOrEmpty(comprType))
            {
                if (MiniToolTable.Count == 0)
                {
                    //fill table minitool
                    string sql = "";
                    // Only products with a non-empty minitool column are loaded.
                    sql += " SELECT * FROM product ";
                    sql += " WHERE minitool not like '' ";
                    SqlDataBase db = new SqlDataBase();
                    SqlDBResult res = db.SqlQuery(sql);
                    if (res.Success)
                    {
                        foreach (var rec in res.Data)
                        {
                            // Each row is registered under name0, and also under name8 and name9
                            // when those are not blank. A later row with the same name overwrites
                            // an earlier one.
                            string cn0 = rec["name0"].s;
                            string minitool = rec["minitool"].s;
                            MiniToolTable[cn0] = minitool;

                            cn0 = rec["name8"].s;
                            if (!string.IsNullOrWhiteSpace(cn0))
                                MiniToolTable[cn0] = minitool;

                            cn0 = rec["name9"].s;
                            if (!string.IsNullOrWhiteSpace(cn0))
                                MiniToolTable[cn0] = minitool;
                        }
                    }

                    // The placeholder entry keeps Count above zero, so a failed or empty query is
                    // not repeated on every call. Empty names return before the lookup, so the
                    // placeholder is never returned.
                    if (MiniToolTable.Count == 0)
                    {
                        MiniToolTable.Add("", "");
                    }
                }
                // Names missing from the table fall through and return "".
                if (MiniToolTable.ContainsKey(comprType))
                {
                    ret = MiniToolTable[comprType];
                }
            }
            return ret;
        }

        /*
         * Get data for comrpressor specified by type.
         * Data are loaded from database, if they are not stored in local cache or when motor, design, voltage,
         *  series, language, units or country group changed.
         */
        public virtual ComprDataResult GetComprData(string type)
        {
            // The result is built fresh here but replaced by the cached object on a valid cache
            // hit. Callers then get that shared instance, so any change they make to it is seen by
            // later calls.
            ComprDataResult comprData = new ComprDataResult();
            // The caller's name is converted to the internal name for the current module and
            // refrigerant first. Both the cache key and the @type query parameter use this
            // converted name.
            type = Converter.InternalComprName(type, Input.ModulID, Input.Refrigerant);
            comprData.Type = type;
            if (ComprData.Set.ContainsKey(type))
            {
                comprData = ComprData.Set[type];
                // A cached entry is only valid while all seven context values match the ones
                // stamped on it when it was loaded. For example, changing only Options.Lang makes
                // the entry stale.
                if (Input.MotorID != comprData.DataOfNumber ||
                    Input.MotorDesign != comprData.DataOfDesign ||
                    Input.MotorVoltage != comprData.DataOfOpVolt ||
                    Options.Lang != comprData.DataOfLang ||
                    Options.UnitSystem != comprData.DataOfUnits ||
                    Options.CountryGroup != comprData.DataOfCntryGrp ||
                    Input.Series != comprData.DataOfSeries)
                {
                    // In accessory mode a stale entry is kept and returned as it is; outside that
                    // mode it is dropped and rebuilt.
                    if (!Input.ModeACC)
                    {
                        ComprData.Set.Remove(type);
                        comprData = new ComprDataResult();
                        comprData.Type = type;
                    }
                }
            }
            // This second test is true for valid entries and for stale entries kept in accessory
            // mode. For ACP and HELICOM the tech data list is reloaded even on a cache hit.
            if (ComprData.Set.ContainsKey(type))
            {
                comprData = ComprData.Set[type];
                if (InheritedModule == enModulID.ACP || InheritedModule == enModulID.HELICOM)
                {
                    comprData.TechDataList = GetTechDataList(type, ref comprData);
                }
            }
            else
            {
                // These stamps are what the staleness test above compares against on the next
                // call.
                comprData.DataOfNumber = Input.MotorID;
                comprData.DataOfDesign = Input.MotorDesign;
                comprData.DataOfOpVolt = Input.MotorVoltage;
                comprData.DataOfLang = Options.Lang;
                comprData.DataOfUnits = Options.UnitSystem;
                comprData.DataOfCntryGrp = Options.CountryGroup;
                comprData.DataOfSeries = Input.Series;
                // The edition number filters product rows: a row matches when its edition is null
                // or equal to it, and its notedition is null or not like it.
                int edition = Converter.EditionDLL(Options.CountryGroup, Options.UserGroup, Options.CountryCode);
                string textst = "";
                // Only the LH module adds a series restriction, and only for the two LH series
                // values; for all other cases textst stays empty and adds nothing to the WHERE
                // clause.
                if (Input.ModulID == enModulID.LH)
                {
                    if (Input.Series == enSeries.LH_LH)
                    {
                        textst = " AND  (series like 'LH')  ";
                    }
                    if (Input.Series == enSeries.LH_LHZ)
                    {
                        textst = " AND  (series like 'LHZ')  ";
                    }
                }

                string sql = "";
                sql  = " SELECT * FROM product";
                sql += " WHERE";
                sql += " (";
                sql += "     name0 = @type";
                sql += "     OR name8 = @type";
                sql += "     OR name9 = @type";
                sql += " )";
                sql += " AND ";
                sql += " (";
                sql += "     (edition is null)";
                sql += "     OR (edition = '" + edition.ToString() + "')";
                sql += " )";
                sql += " AND ";
                sql += " (";
                sql += "     (notedition is null)";
                sql += "     OR (notedition not like '" + edition.ToString() + "')";
                sql += " )";
                sql += " " + textst;
                sql += " AND ";
                sql += "     software LIKE '1'";
                sql += " ORDER BY comprid";

                // The compressor name goes in as a bound parameter, while the edition number and
                // series clause are written into the SQL text above.
                var parameters = new Dictionary<string, object>() { { "@type", type ?? "" } };
                SqlDataBase db = new SqlDataBase();
                SqlDBResult res = db.SqlQuery(sql, parameters);
                if (res.Success)
                {
                    // Every matching row is written into the same object in comprid order. Scalar
                    // fields therefore end with the last row's values, while Refr, OpModes and
                    // DimensionalDrawings are added to across rows.
                    foreach (var rec in res.Data)
                    {
                        comprData.Series = GetComprData_Series(rec["series"].s);
                        comprData.ComprKind = GetComprData_ComprKind(rec["comprkind"].s);
                        comprData.OldType = !string.IsNullOrEmpty(rec["old"].s);
                        comprData.LimitClass = rec["limitclass"].s;
                        // "DD" may appear anywhere in the extra column to set the flag.
                        if (rec["extra"].s.Contains("DD"))
                            comprData.DoppelDreieckMotor = true;
                        else
                            comprData.DoppelDreieckMotor = false;
                        comprData.MotorSeries = enMotorSeries.Motor0;
                        // Only mot values 1 to 3 change the motor series; any other value keeps
                        // Motor0.
                        switch (rec["mot"].i)
                        {
                            case 1: comprData.MotorSeries = enMotorSeries.Motor1; break;
                            case 2: comprData.MotorSeries = enMotorSeries.Motor2; break;
                            case 3: comprData.MotorSeries = enMotorSeries.Motor3; break;
                        }
                        // A refrigerant counts as supported when its column is not empty; the
                        // content of the column is not checked further.
                        if (rec["R12"].s != "") comprData.Refr.Add(enRef.R12);
                        if (rec["R448A"].s != "") comprData.Refr.Add(enRef.R448A);
                        if (rec["R449A"].s != "") comprData.Refr.Add(enRef.R449A);
                        if (rec["R450A"].s != "") comprData.Refr.Add(enRef.R450A);
                        if (rec["R513A"].s != "") comprData.Refr.Add(enRef.R513A);
                        if (rec["R22"].s != "") comprData.Refr.Add(enRef.R22);
                        if (rec["R134a"].s != "") comprData.Refr.Add(enRef.R134a);
                        if (rec["R502"].s != "") comprData.Refr.Add(enRef.R502);
                        if (rec["R404A"].s != "") comprData.Refr.Add(enRef.R404A);
                        if (rec["R507A"].s != "") comprData.Refr.Add(enRef.R507A);
                        if (rec["R717"].s != "") comprData.Refr.Add(enRef.R717);
                        if (rec["R407C"].s != "") comprData.Refr.Add(enRef.R407C);
                        if (rec["R410A"].s != "") comprData.Refr.Add(enRef.R410A);
                        if (rec["R744"].s != "") comprData.Refr.Add(enRef.R744);
                        if (rec["R290"].s != "") comprData.Refr.Add(enRef.R290);
                        if (rec["R1270"].s != "") comprData.Refr.Add(enRef.R1270);
                        if (rec["R407A"].s != "") comprData.Refr.Add(enRef.R407A);
                        if (rec["R407F"].s != "") comprData.Refr.Add(enRef.R407F);
                        if (rec["R1234yf"].s != "") comprData.Refr.Add(enRef.R1234yf);
                        if (rec["R1234ze"].s != "") comprData.Refr.Add(enRef.R1234ze);
                        if (rec["R32"].s != "") comprData.Refr.Add(enRef.R32);
                        if (rec["R454B"].s != "") comprData.Refr.Add(enRef.R454B);
                        if (rec["R452B"].s != "") comprData.Refr.Add(enRef.R452B);
                        if (rec["R454C"].s != "") comprData.Refr.Add(enRef.R454C);
                        if (rec["R455A"].s != "") comprData.Refr.Add(enRef.R455A);

                        // Operation modes are found by substring search, so one opmode string can
                        // switch on several modes. For example, "VC,RI" adds both matching modes.
                        string opmode = rec["opmode"].s;
                        if (opmode.IndexOf("B404") >= 0) comprData.OpModes.Add(Tordalio.enOpMode.VELVORA_BoosterR404A);
                        if (opmode.IndexOf("B22") >= 0) comprData.OpModes.Add(Tordalio.enOpMode.VELVORA_BoosterR22);
                        if (opmode.IndexOf("VC") >= 0) comprData.OpModes.Add(Tordalio.enOpMode.VELVORA_VaricSLB);
                        if (opmode.IndexOf("CIC") >= 0) comprData.OpModes.Add(Tordalio.enOpMode.VELVORA_CIC);
                        if (opmode.IndexOf("RI") >= 0) comprData.OpModes.Add(Tordalio.enOpMode.VELVORA_RI);

                        comprData.CRCount = rec["CR"].i;
                        // CRsteplessMin is read as an integer, so any fraction in the database is
                        // lost before it is stored as float.
                        comprData.CRSteplessMin = rec["CRsteplessMin"].i;
                        comprData.FCMin = rec["fcmin"].i;
                        comprData.FCMax = rec["fcmax"].i;
                        // The fan power columns are read as integers and divided by 1000.0, so 750
                        // becomes 0.75.
                        comprData.PowerConsumFan50Hz = rec["PFan50Hz"].i / 1000.0;
                        comprData.PowerConsumFan60Hz = rec["PFan60Hz"].i / 1000.0;
                        comprData.ProductPhoto = rec["foto"].s;

                        // With the IQ module selected, the optional drawing column replaces the
                        // standard one.
                        string dd;
                        if (Input.WithIQModule)
                        {
                            dd = rec["draw_optional"].s;
                        }
                        else
                        {
                            dd = rec["draw"].s;
                        }
                        if (dd != "")
                        {
                            // Drawing names are separated by commas, and empty entries are
                            // dropped. The first name becomes the main drawing, and each name is
                            // added to the list once. For example, "A,,B" gives main drawing "A"
                            // and list [A, B].
                            string[] drawings = dd.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                            string firstDrawing = drawings[0];
                            comprData.DimensionalDrawing = firstDrawing;
                            foreach (var drawing in drawings)
                            {
                                if (!comprData.DimensionalDrawings.Contains(drawing))
                                {
                                    comprData.DimensionalDrawings.Add(drawing);
                                }
                            }
                        }
                        else
                        {
                            comprData.DimensionalDrawing = "";
                        }
                        comprData.CAD2DFiles = rec["cad2d-id"].s;
                        comprData.CAD3DFiles = rec["cad3d-id"].s;
                        comprData.AccOptionsGroups = rec["cmrc02CombiGroupID"].s;

                        // The minitool value is only read when the record has that column, so
                        // records without it leave MiniTool unchanged.
                        if (rec.ContainsKey("minitool"))
                        {
                            comprData.MiniTool = rec["minitool"].s;
                        }
                    }
                }

                // Tech data is loaded after all rows have been read. An entry is cached even when
                // the query failed or found no rows, so it keeps its default fields until the
                // context changes.
                comprData.TechDataList = GetTechDataList(type, ref comprData);
                // Guards against a duplicate key in case the tech data load put this type into the
                // cache.
                if (!ComprData.Set.ContainsKey(type))
                {
                    ComprData.Set.Add(type, comprData);
                }
            }

            // refill comprData.Data after a comprdata prefill for the preselection
            if (comprData.TechDataList.Data.Count == 0)
            {
                // This applies to cache hits and fresh loads alike. If the list is still empty,
                // every later call tries the load again.
                comprData.TechDataList = GetTechDataList(type, ref comprData);
            }

            return comprData;
        }

        /// <summary>
        /// Returns the foto value of the first product whose name0 matches, or an empty string when
        /// the name is empty, the query fails, no row matches or the value is blank.
        /// </summary>
        public virtual string GetAccessoryImg(string productType)
        {
            if (string.IsNullOrEmpty(productType))
            {
                return string.Empty;
            }

            var parameters = new Dictionary<string, object>();
            // LIKE is used instead of equality, so wildcard characters in productType act as
            // patterns.
            string sql = " SELECT [foto]  FROM  product  WHERE name0 LIKE @name0";
            parameters.Add("@name0", productType);
            SqlDataBase db = new SqlDataBase();
            SqlDBResult res = db.SqlQuery(sql, parameters);

            if (res.Success && res.Data.Count > 0)
            {
                var rec = res.Data[0];
                if (rec.ContainsKey("foto") && !string.IsNullOrEmpty(rec["foto"].s))
                {
                    return rec["foto"].s;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Loads the module note, the module training text and the shared style sheet from the info
        /// table, and stores both texts in ModulData instead of returning them. If the module has
        /// no string form, both texts are set to "" with no HTML wrapper.
        /// </summary>
        public virtual void GetModulInfoText(enModulID mod)
        {
            string ModulInfoText = "";
            string TrainingInfoText = "";
            string LayoutInfoText = "";

            var modulStr = Converter.ModulStr(mod);
            var lng = Converter.LangStr(Options.Lang);

            if (modulStr != "") {
                var sql = "";
                // The language column is aliased as LNG so the code below can read it the same way
                // for every language.
                sql  = " SELECT infoID, EN, " + lng + " as LNG ";
                sql += " FROM   info ";
                sql += " WHERE  infoID = 'note_" + modulStr + "' ";
                sql += " OR     infoID = 'training_" + modulStr + "' ";
                sql += " OR     infoID = 'note_styles'";

                SqlDataBase db = new SqlDataBase();
                SqlDBResult res = db.SqlQuery(sql);
                if (res.Success)
                {
                    foreach (var rec in res.Data)
                    {
                        if (rec["infoID"].s == "note_styles")
                        {
                            // The style sheet is always taken from the English column.
                            LayoutInfoText = rec["EN"].s;
                        }
                        else
                        {
                            // Any row that is neither the style row nor a training row is treated
                            // as the module note. Empty localized text falls back to English.
                            if(rec["infoID"].s.StartsWith("training_"))
                            {
                                TrainingInfoText = (!string.IsNullOrEmpty(rec["LNG"].s) ? rec["LNG"].s : rec["EN"].s);
                            }
                            else
                            {
                                ModulInfoText = (!string.IsNullOrEmpty(rec["LNG"].s) ? rec["LNG"].s : rec["EN"].s);
                            }
                        }
                    }
                }

                // Web output gets only a style block and a div, while desktop output gets a full
                // left-to-right HTML document with the same style and div.
                if (!isDesktop)
                {
                    ModulInfoText = "<style type='text/css'>" + LayoutInfoText + "</style>"
                                  + "<div id='htmlinfo'>" + ModulInfoText + "</div>";

                    TrainingInfoText = "<style type='text/css'>" + LayoutInfoText + "</style>"
                                     + "<div id='htmlinfo'>" + TrainingInfoText + "</div>";
                }
                else
                {
                    string dir = "ltr";
                    ModulInfoText = "<html dir='" + dir + @"'>"
                                  + "<head>"
                                  + "<title></title>"
                                  + "<style type='text/css'>" + LayoutInfoText + "</style>"
                                  + "</head>"
                                  + "<body><div id=\"htmlinfo\">" + ModulInfoText + "</div></body></html>";

                    TrainingInfoText = "<html dir='" + dir + @"'>"
                                  + "<head>"
                                  + "<title></title>"
                                  + "<style type='text/css'>" + LayoutInfoText + "</style>"
                                  + "</head>"
                                  + "<body><div id=\"htmlinfo\">" + TrainingInfoText + "</div></body></html>";
                }
            }

            ModulData.ModulInfoText = ModulInfoText;
            ModulData.TrainingInfoText = TrainingInfoText;
        }

        /// <summary>
        /// Returns the localized dimension legend as HTML for the module of the given product.
        /// Accessory mode replaces that module with the accessory's own module. Returns "" when the
        /// product's module cannot be found or parsed.
        /// </summary>
        public virtual string GetDimensionsLegendText(string comprName)
        {
            var db = new SqlDataBase();
            var sql = TordalioDataQueries.GetModuleByProductName();
            // With no matching row FirstOrDefault yields null, the null-conditional passes null to
            // TryParse, and the parse fails, which leads to the empty return.
            var sqlRes = db.SqlQuery(sql, new Dictionary<string, object>() { { "@productName", comprName } }).Data.FirstOrDefault();
            if (!Enum.TryParse(sqlRes?.Values.First().s, out enModulID selectedModul))
            { 
                return string.Empty;
            }

            if (Input.ModeACC == true)
            {
                // This changes Input.Acc_Kind for later use as well, so the last viewed accessory
                // result becomes the current accessory kind.
                if ((LastViewedAccResult != enAccKind.undefined) && (LastViewedAccResult != Input.Acc_Kind))
                {
                    Input.Acc_Kind = LastViewedAccResult;
                }

                // Accessory kinds not listed here keep the module found from the product name.
                if (Input.Acc_Kind == enAccKind.LiqReceiverHoriz || Input.Acc_Kind == enAccKind.LiqReceiverVert) selectedModul = enModulID.ACC_FS;
                if (Input.Acc_Kind == enAccKind.MotorCoupl) selectedModul = enModulID.ACC_CP;
                if (Input.Acc_Kind == enAccKind.OilSepar) selectedModul = enModulID.ACC_OA;
                if (Input.Acc_Kind == enAccKind.OilCoolerAir || Input.Acc_Kind == enAccKind.OilCoolerWater) selectedModul = enModulID.ACC_OC;
                if (Input.Acc_Kind == enAccKind.WaterCooledCondenser) selectedModul = enModulID.ACC_WV;
                if (Input.Acc_Kind == enAccKind.ExtFrequInverter) selectedModul = enModulID.ACC_FI;
                if (Input.Acc_Kind == enAccKind.GeneralOptions) selectedModul = enModulID.ACC_IQ;
            }

            string drawing = string.Empty;

            string module = Converter.ModulStr(selectedModul);
            if (!string.IsNullOrEmpty(module))
            {
                var dimSql = TordalioDataQueries.GetDimensionInformation(Converter.LangStr(Options.Lang), module);

                SqlDBResult res = db.SqlQuery(dimSql, new Dictionary<string, object>() { { "@module", module } });
                if (res.Success)
                {
                    foreach (var rec in res.Data)
                    {
                        // When several rows come back, the last one wins; LNG falls back to EN
                        // when empty.
                        drawing = (!string.IsNullOrEmpty(rec["LNG"].s) ? rec["LNG"].s : rec["EN"].s);
                    }
                }

                // Wrapped the same way as the module info text, but with an empty style block.
                if (!isDesktop)
                {
                    drawing = "<style type='text/css'></style>"
                                  + "<div id='htmlinfo'>" + drawing + "</div>";
                }
                else
                {
                    string dir = "ltr";
                    drawing = "<html dir='" + dir + @"'>"
                                  + "<head>"
                                  + "<title></title>"
                                  + "<style type='text/css'></style>"
                                  + "</head>"
                                  + "<body><div id=\"htmlinfo\">" + drawing + "</div></body></html>";
                }
            }
            return drawing;
        }

        /// <summary>
        /// Builds the dimension and connection tables for the selected type from a data table and a
        /// control table chosen by the module. The water-cooled oil cooler takes precedence over
        /// the SQD module when choosing the table.
        /// </summary>
        public DimensionTablesSQD GetDimensionTables()
        {
            var db = new SqlDataBase();

            var owd = Input.Acc_Kind == enAccKind.OilCoolerWater;
            var sqd = Input.ModulID == enModulID.SQD;
            var selectedType = Input.TechData_SelectedType;
            var selector = owd ? "owd" : sqd ? "sqd" : null;

            // When no type is selected but results exist, the first result type is used.
            if (Output.DiffComprTypes.Any() && string.IsNullOrEmpty(selectedType))
            {
                selectedType = Output.DiffComprTypes.First().Key;
            }

            var parameters = new Dictionary<string, object>()
                {
                    { "@dimensionsSelectedType", selectedType },
                    { "@UnitSystem", Input.CapTab_UnitSystem }
                };

            // Data rows are filtered by legend name and by the unit system of the capacity table
            // input.
            string sqlTableData = $"SELECT * FROM dim_{selector} WHERE Legend = @dimensionsSelectedType AND unit = @UnitSystem";
            SqlDBResult dataResult = db.SqlQuery(sqlTableData, parameters);

            string sqlTableConfig = $"SELECT * FROM dim_{selector}_control";
            SqlDBResult configResult = db.SqlQuery(sqlTableConfig);

            // Ergebnislisten vorbereiten
            var finalResult = new List<List<Dictionary<string, string>>>();
            var dimensions = new List<Dictionary<string, string>>();
            var connections = new List<Dictionary<string, string>>();
            var headerSet = new HashSet<string>();

            // If either query fails, both lists stay empty, but the two empty lists are still
            // returned.
            if (dataResult.Success && configResult.Success)
            {
                // Für jede Zeile in der Config-Tabelle
                foreach (var configLine in configResult.Data)
                {
                    // Each control row names a data column (label), the table it belongs to and a
                    // headline token.
                    var dimLabel = configLine.FirstOrDefault(x => x.Key == "label").Value.s;
                    var tableType = configLine.FirstOrDefault(x => x.Key == "table").Value.s;
                    var headline = configLine.FirstOrDefault(x => x.Key == "headline").Value.s;
                    // Translated headlines are collected in a set, so a headline shared by several
                    // control rows appears once.
                    headerSet.Add(DataBase.Token(headline, Options.Lang));

                    // Each control row adds one single-entry dictionary per data row. With 3
                    // control rows and 2 data rows, the two lists together hold 6 entries.
                    foreach (var dataRow in dataResult.Data)
                    {
                        var keyValuePair = dataRow.FirstOrDefault(y => y.Key == dimLabel);

                        // Only the exact value "dimensions" goes to the first list; any other
                        // table value goes to connections.
                        if (tableType == "dimensions")
                        {
                            dimensions.Add(new Dictionary<string, string>()
                            {
                                { DataBase.Token(keyValuePair.Key, Options.Lang), keyValuePair.Value.s }
                            });
                        }
                        else
                        {
                            connections.Add(new Dictionary<string, string>()
                            {
                                { DataBase.Token(keyValuePair.Key, Options.Lang), keyValuePair.Value.s }
                            });
                        }
                    }
                }
            }
            // The order is fixed: index 0 holds dimensions and index 1 holds connections.
            finalResult.Add(dimensions);
            finalResult.Add(connections);

            return (new DimensionTablesSQD()
            {
                DimensionTables = finalResult,
                DimensionHeaders = headerSet.ToList()
            });
        }

        /// <summary>
        /// Looks up one info entry by token, in the user's language with English fallback, and
        /// always returns a complete XHTML document. An empty token or a missing entry gives a
        /// document with an empty body.
        /// </summary>
        public virtual string GetHelpInfoText(string token)
        {
            string InfoText = "";
            if (token != "")
            {
                var lng = Converter.LangStr(Options.Lang);

                var sql = "";
                sql  = " select infoID, EN, " + lng + " as LNG ";
                sql += " from   info ";
                sql += " where  infoID = @token ";

                var parameters = new Dictionary<string, object>() { { "@token", token ?? "" } };
                SqlDataBase db = new SqlDataBase();
                SqlDBResult res = db.SqlQuery(sql, parameters);
                if (res.Success)
                {
                    // If several rows share the token, the last row wins.
                    foreach (var rec in res.Data)
                    {
                        InfoText = rec["LNG"].s;
                        if (InfoText == "")
                        {
                            InfoText = rec["EN"].s;
                        }
                    }
                }
            }

            InfoText = @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">"
                + "<html>"
                + "<head>"
                + "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />"
                + "<title>Info</title>"
                + "<style type=\"text/css\"><!-- body, p { font-family: Arial; font-size: 13px; }--></style>"
                + "</head>"
                + "<body>"
                + InfoText
                + "</body>"
                + "</html>";
            return InfoText;
        }

        /// <summary>
        /// Returns a product image as a web URL, a bare file name or a full disk path. It tries the
        /// compressor's own photo first and then a generic image for the module, and returns ""
        /// when neither file exists.
        /// </summary>
        public virtual string GetProductImg(bool url, bool getProductImgName = false)
        {
            string fn = "";
            string comprName = "";
            // In capacity preselection mode no specific compressor is chosen, so only the generic
            // module image can be used.
            if (!Input.Flags_PreselCapa)
            {
                if (Input.ModePAR)
                {
                    // In PAR mode a specific photo is only looked up when exactly one compressor
                    // type is in the list; otherwise comprName stays empty.
                    if (Input.DiffComprTypes.Count == 1)
                    {
                        foreach (KeyValuePair<string, string> rec in Input.DiffComprTypes)
                        {
                            comprName = rec.Key;
                        }
                    }
                }
                else
                {
                    comprName = Input.ComprType;
                }
                fn = GetPhotoForCompressor(comprName);
            }

            if (fn != "")
            {
                if (File.Exists(GlobalOptions.PathToImagesDirectory + "products/" + fn))
                {
                    // url takes precedence, so getProductImgName only affects non-URL results.
                    if (url)
                    {
                        return "/websoftware/img/products/" + fn;
                    }
                    else
                    {
                        if (getProductImgName)
                        {
                            return fn;
                        }
                        return GlobalOptions.PathToImagesDirectory + "products/" + fn;
                    }
                }
                // A photo name whose file is missing is discarded so the generic fallback is
                // tried.
                fn = "";
            }

            // Each listed module maps to a shared generic image; modules not listed get no image.
            switch (Input.ModulID)
            {
                case enModulID.VELVORA:
                    fn = "_velvora.png";
                    break;
                case enModulID.OHK:
                    fn = "_velvora.png";
                    break;
                case enModulID.OHF:
                    fn = "_velvora.png";
                    break;
                case enModulID.SHK:
                    fn = "_velvora.png";
                    break;
                case enModulID.ZOK:
                    fn = "_velvora.png";
                    break;
                case enModulID.HSC:
                    fn = "_screw.png";
                    break;
                case enModulID.HS:
                    fn = "_screw.png";
                    break;
                case enModulID.OS:
                    fn = "_screw.png";
                    break;
                case enModulID.CS:
                    fn = "_screw.png";
                    break;
                case enModulID.ESC:
                    fn = "_scroll.png";
                    break;
                case enModulID.LH:
                    fn = "_velvora.png";
                    break;
                case enModulID.LSH:
                    fn = "_velvora.png";
                    break;
                case enModulID.WV:
                    fn = "_press.png";
                    break;
                case enModulID.SQD:
                    fn = "_sqd.png";
                    break;
                default:
                    fn = "";
                    break;
            }
            if (fn != "")
            {
                if (File.Exists(GlobalOptions.PathToImagesDirectory + "products/" + fn))
                {
                    if (url)
                    {
                        return "/websoftware/img/products/" + fn;
                    }
                    else
                    {
                        if (getProductImgName)
                        {
                            return fn;
                        }
                        return GlobalOptions.PathToImagesDirectory + "products/" + fn;
                    }
                }
                fn = "";
            }
            return fn;
        }

        /// <summary>
        /// Returns the main dimension drawing of a compressor as a URL or disk path, with ".jpg"
        /// appended. GetComprData may query the database and fill the cache. Returns "" when no
        /// drawing is set or the file does not exist.
        /// </summary>
        public virtual string GetDimDrawing(string compr, bool url)
        {
            string drawfile = "";
            if (!string.IsNullOrEmpty(compr))
            {
                var comprData = GetComprData(compr);
                if (comprData.DimensionalDrawing != null)
                {
                    drawfile = comprData.DimensionalDrawing;
                }
            }

            if (drawfile != "")
            {
                if (File.Exists(GlobalOptions.PathToImagesDirectory + "drawings/" + drawfile + ".jpg"))
                {
                    if (url)
                    {
                        return "/websoftware/img/drawings/" + drawfile + ".jpg";
                    }
                    else
                    {
                        return GlobalOptions.PathToImagesDirectory + "drawings/" + drawfile + ".jpg";
                    }
                }
                drawfile = "";
            }
            return drawfile;
        }

        /* The key is the path of the drawing. When multiple drawings exist, the value is a drawing specific
         * token text. When there is only one, the value will be the "Default" token for compability reasons.
         */
        public virtual Dictionary<string, string> GetDimDrawings(string compr, bool url, bool getDimDrawingsName = false)
        {
            // With an empty compressor name the list stays empty and an empty dictionary is
            // returned.
            List<string> drawFiles = new List<string>();
            Dictionary<string, string> drawings = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(compr))
            {
                var comprData = GetComprData(compr);
                // This is the cached list object, read here but not changed.
                drawFiles = comprData.DimensionalDrawings;
            }

            foreach (var drawFile in drawFiles)
            {
                if (File.Exists(GlobalOptions.PathToImagesDirectory + "drawings/" + drawFile + ".jpg"))
                {
                    string value = "";
                    if (url)
                    {
                        value = "/websoftware/img/drawings/" + drawFile + ".jpg";
                    }
                    else
                    {
                        // getDimDrawingsName gives a relative path, and only when url is false.
                        if (getDimDrawingsName)
                        {
                            value = "img/drawings/" + drawFile + ".jpg";
                        }
                        else
                        {
                            value = GlobalOptions.PathToImagesDirectory + "drawings/" + drawFile + ".jpg";
                        }
                    }
                    // The count includes listed drawings whose files are missing. If two are
                    // listed but only one exists, that one still gets its DRAW_ token and not the
                    // default one.
                    string token = DataBase.Token(drawFiles.Count > 1 ? "DRAW_" + drawFile : "GLOB_Default", Options.Lang);
                    drawings.Add(value, token);
                }
            }
            return drawings;
        }

        /// <summary>
        /// Strips any directory part split on '/' or '\\' and the ".jpg" text, then looks the
        /// remaining name up in drawlegpool. For example, "img/drawings/X1.jpg" becomes "X1".
        /// Unknown names give a new empty list.
        /// </summary>
        public virtual List<string> GetDimDrawingLegend(string drawfile)
        {
            List<string> rows = new List<string>();
            var splitted = drawfile.Split(new char[] { '/', '\\' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (splitted.Length > 0)
            {
                drawfile = splitted[splitted.Length - 1];
                drawfile = drawfile.Replace(".jpg", "");
            }
            if (drawlegpool.ContainsKey(drawfile))
            {
                rows = drawlegpool[drawfile];
            }
            return rows;
        }

        /// <summary>
        /// Computes the evaporating dew-point temperature through the native wrapper built from
        /// Input. Returns O_T0D when the call reports 0, and -999 for any error code or exception.
        /// </summary>
        public virtual double GetT0Dewpoint()
        {
            int err = 0;
            WBCFG_DewTemp func = new WBCFG_DewTemp(Input);

            try
            {
                // The liquid temperature is only set for external subcooling with dew point as the
                // base temperature; in other cases the wrapper keeps the values it got from Input.
                if (Input.SubcMethod == enSubcMethod.externalSC && Input.BaseTemp == enBaseTemp.DewPoint)
                {
                    if (Input.LiqTempSubcMode == enLiqTempSubcMode.LiquidTempSC)
                    {
                        // Here TempLiquidSubc is used directly as the liquid temperature, and bit
                        // 0x0010 is cleared from the wrapper's flags before the call.
                        func.I_TL = Input.TempLiquidSubc;
                        func.I_Flags &= ~0x0010;
                    }
                    else 
                    {
                        if (Input.LiqTempMode == enLiqTempMode.LiquidTemp)
                        {
                            // Here the liquid temperature is the given liquid temperature plus the
                            // subcooling value.
                            func.I_TL = (Input.TempLiquid + Input.TempLiquidSubc);
                        }
                        else
                        {
                            // Otherwise it is the bubble temperature at the wrapper's condensing
                            // temperature plus the subcooling. If the bubble calculation throws,
                            // the error is ignored and I_TL stays as the constructor set it.
                            var funcBub = new WBCFG_BubbleTemp(Input, func.I_TC);

                            try
                            {
                                funcBub.Invoke();

                                func.I_TL = (Input.TempLiquidSubc + funcBub.O_TCB);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                err = func.Invoke();

            }
            catch (Exception)
            {
                // Any exception only makes err non-zero, so the method returns -999.
                err = -999994;
            }
            return err == 0 ? func.O_T0D : -999;
        }

        /// <summary>
        /// Returns the condensing bubble temperature for tc from the native wrapper, or -999 if the
        /// call reports an error or throws.
        /// </summary>
        public virtual double GetTCBubble(double tc)
        {
            int err = 0;
            WBCFG_BubbleTemp func = new WBCFG_BubbleTemp(Input, tc);
            try
            {
                err = func.Invoke();

            }
            catch (Exception)
            {
                err = -999993;
            }
            return err == 0 ? func.O_TCB : -999;
        }

        /// <summary>
        /// Formats the suction temperature for the schema drawing. In superheat mode it is the dew
        /// point plus the superheat value; otherwise it is the suction temperature itself.
        /// </summary>
        public virtual string GetSchemaDrawing_T1()
        {
            double tt1 = -200;
            if (Input.SucTempMode == enSucTempMode.SuctionSuperheat)
            {
                tt1 = GetT0Dewpoint() + Input.TempSuction;
            }
            else
            {
                tt1 = Input.TempSuction;
            }

            // A failed dew-point call returns -999, so adding 10 K of superheat gives -989, which
            // is not above -200 and shows "n/a".
            if (tt1 > -200)
            {
                return GetSchemaDrawing_Temp(1, tt1, enUnits.T);
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// Returns the hot-gas temperature to show, or -200 when the result has no positive hot-gas
        /// temperature. For the HS, OS and CS modules with positive additional cooling capacity,
        /// the value is capped at the maximum discharge temperature.
        /// </summary>
        public virtual double GetCooledHotGasTemp(OpPointResult res)
        {
            double ret = -200;
            var th = res.TempHotGas;
            var qAdd = res.CapacityAddc;
            if (th > 0)
            {
                ret = th;
                if (Input.ModulID == enModulID.HS || Input.ModulID == enModulID.OS || Input.ModulID == enModulID.CS)
                {
                    double tmax = 0;
                    // Non-default cooling uses the user's maximum discharge temperature; default
                    // cooling uses the default for the current unit system.
                    if (Input.CoolingMethod != enAdditionalCooling.DefaultCooling)
                    {
                        tmax = Input.TempMaxDischrg;
                    }
                    else
                    {
                        if (Options.UnitSystem == enUnitSystem.SI)
                        {
                            tmax = GetMaxDischargeGasTempEdit_DefSI();
                        }
                        else
                        {
                            tmax = GetMaxDischargeGasTempEdit_DefIP();
                        }
                    }

                    // For example, with th 110, tmax 100 and qAdd 5 the result is 100; with qAdd 0
                    // it stays 110.
                    if (qAdd > 0 && th > tmax)
                    {
                        ret = tmax;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Uses only the first calculation result; without results, or when that result gives -200,
        /// it shows "n/a".
        /// </summary>
        public virtual string GetSchemaDrawing_T3()
        {
            double tt3 = -200;
            if (Output.CalcResList.Count > 0)
            {
                tt3 = GetCooledHotGasTemp(Output.CalcResList.First());
            }
            if (tt3 > -200)
            {
                return GetSchemaDrawing_Temp(1, tt3, enUnits.T);
            }
            else
            {
                return "n/a";
            }
        }
    }
}
