/*
 * Turns calculation input and output into text for display, presets and file names, and supplies
 * default hooks that module subclasses override. GetOutputList_Fill appends one label/value pair
 * per entry key to Output.PresetProperties; its values are formatted by ResText and ResDbl, which
 * add unit text through Converter and number text through Dbl2Str. SetCountryAndUnits and
 * SetLanguage change the shared Options that these formatters read, so units and decimal marks
 * follow the latest call. CreatePdfFilename and CreateExcelFilename read Input, Output and a
 * template to build file names. Most other members return empty results until a module overrides
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using System.Linq.Expressions;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using System.Collections.Concurrent;
using TelemetryClient = Microsoft.ApplicationInsights.TelemetryClient;

namespace Tordalio
{
    /// <summary>
    /// Grundklasse für alle Berechnungsmodule
    /// </summary>
    public partial class CalculationBase : IDisposable
    {
        /// <summary>
        /// Read once when the type is initialised; the comparison is exact and case-sensitive, so
        /// only the string "true" sets the flag.
        /// </summary>
        private static readonly bool isDesktop = Environment.GetEnvironmentVariable("IsDesktopAppBuild")=="true";
        /// <summary>
        /// virtuelle Methode zur Erstellung der Text für die Liste der Vorgabewerte, die im Webportal als Vorgabe mit gespeichert werden können.
        /// Für das Excel-Sheet.
        /// </summary>
        /// <param name="entry">Name der Liste</param>
        /// <param name="output">berechnete Ergebnisse</param>
        public virtual void GetOutputList_Fill(string entry, CLSTDLLWrpr.CEvapOutStr output)
        {
            // Every case adds exactly one entry to Output.PresetProperties, except "lab_warnings",
            // which can add none. Keys that are not listed still add one entry, with a blank label
            // and a blank value. Labels are localised through DataBase.Token with Options.Lang,
            // and units come from GetUnitByTokenId for the same key.
            switch (entry)
            {
                // 1. Zeile
                case "GLOB_Serie":
                    // The series text is taken as it is, with no null fallback, unlike the
                    // delay-time and tube-material cases below, which use an empty string in place
                    // of null.
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("GLOB_Serie", Options.Lang), Value = output.strSeries, Special = "EXCEL" });
                    break;
                case "lab_sqd_modelconfig":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_sqd_modelconfig", Options.Lang), Value = output.strModel });
                    break;
                case "labDelTime":
                    // A null strDelTime becomes an empty string, so the entry is still added and
                    // shows nothing.
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("labDelTime", Options.Lang), Value = output.strDelTime ?? string.Empty});
                    break;
                case "TubeMaterial":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("TubeMaterial", Options.Lang), Value = output.strTubeMat ?? string.Empty, Special = "EXCEL" });
                    break;
                case "GLOB_KLeisErf":
                    // ResText shows "--" when strNomCapacity is null or empty; otherwise it shows
                    // the text, a space and the unit for this key.
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("GLOB_KLeisErf", Options.Lang), Value = ResText(output.strNomCapacity, GetUnitByTokenId(entry)), Special = "EXCEL" });
                    break;
                // 2. Zeile
                case "lab_hex_evaptempdewinput":
                    // stripesunderzero is false, so 0 and negative dew temperatures are printed,
                    // for example -10 gives "-10.00", a space and the unit. ResDbl still shows "
                    // -- " when the unit is T and the value is below -200.
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_hex_evaptempdewinput", Options.Lang), Value = ResDbl(Input.EvapTempDew, GetUnitByTokenId(entry), false) });
                    break;
                case "lab_hex_evaptempdewcalc":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_hex_evaptempdewcalc", Options.Lang), Value = ResText(output.strTeDewCalc, GetUnitByTokenId(entry)) });
                    break;
                case "labRGMargin":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("labRGMargin", Options.Lang), Value = ResText(output.strMargin, GetUnitByTokenId(entry)) });
                    break;
                // 3. Zeile
                case "BrineCode":
                    // The label uses the token "lab_hex_heattransferfluid", not "BrineCode". For
                    // enHeatingFluid.Other the free-text HeatingFluidName replaces the lookup
                    // label.
                    string brinename = GetSQDHeatingFluidLabel(Input.HeatingFluid);
                    if (Input.HeatingFluid == enHeatingFluid.Other)
                    {
                        brinename = Input.HeatingFluidName;
                    }
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_hex_heattransferfluid", Options.Lang), Value = brinename, Special = "EXCEL" });
                    break;
                case "labConc":
                    // With the default stripesunderzero, a concentration of 0 or less shows " -- "
                    // and the unit instead of a number.
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("labConc", Options.Lang), Value = ResDbl(Input.Concentration, GetUnitByTokenId(entry)), Special = "EXCEL" });
                    break;
                case "lab_temp_in":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_temp_in", Options.Lang), Value = ResText(output.strBrineInTemp, GetUnitByTokenId(entry)), Special = "EXCEL" });
                    break;
                case "lab_temp_out":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_temp_out", Options.Lang), Value = ResText(output.strBrineOutTemp, GetUnitByTokenId(entry)), Special = "EXCEL" });
                    break;
                case "lab_volumeflowrate":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_volumeflowrate", Options.Lang), Value = ResText(output.strBrineFlowRate, GetUnitByTokenId(entry)), Special = "EXCEL"});
                    break;
                case "FWV_DP":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("FWV_DP", Options.Lang), Value = ResText(output.strBrineDp, GetUnitByTokenId(entry)) });
                    break;
                // 4. Zeile
                case "lab_hex_crossflowvelocity":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_hex_crossflowvelocity", Options.Lang), Value = ResText(output.strVShellCross, GetUnitByTokenId(entry)) });
                    break;
                case "Fouling":
                    // Six fixed decimals keep small fouling factors visible. For example 0.000044
                    // formats as "0.000044", where the automatic format would give "0.00".
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("Fouling", Options.Lang), Value = ResDbl(Input.Fouling, GetUnitByTokenId(entry), true, 6), Special = "EXCEL" });
                    break;
                case "lab_volumeflowrate_min":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_volumeflowrate_min", Options.Lang), Value = ResText(output.strMinVFRShell, GetUnitByTokenId(entry)) });
                    break;
                case "lab_volumeflowrate_max":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_volumeflowrate_max", Options.Lang), Value = ResText(output.strMaxVFRShell, GetUnitByTokenId(entry)) });
                    break;
                // 5. Zeile
                case "GLOB_Ref":
                    // forShow is true, so Converter.Ref is asked for the display form of the
                    // refrigerant.
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("GLOB_Ref", Options.Lang), Value = Ref(Input.Refrigerant, true), Special = "EXCEL" });
                    break;
                case "lab_hex_condtempdew":
                    // The value comes from Input.TCBub with two decimals, for example 45 gives
                    // "45.00". Zero or negative values show " -- ".
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_hex_condtempdew", Options.Lang), Value = ResDbl(Input.TCBub, GetUnitByTokenId(entry), true, 2), Special = "EXCEL" });
                    break;
                case "lab_totalsubcooling":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_totalsubcooling", Options.Lang), Value = ResDbl(Input.Subcooling, GetUnitByTokenId(entry)), Special = "EXCEL" });
                    break;
                case "GLOB_TTn":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("GLOB_TTn", Options.Lang), Value = ResDbl(Input.Superheating, GetUnitByTokenId(entry)), Special = "EXCEL" });
                    break;
                case "DewEvapP":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("DewEvapP", Options.Lang), Value = ResText(output.strPsat, GetUnitByTokenId(entry)) });
                    break;
                // 6. Zeile
                case "lab_hex_dptube":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_hex_dptube", Options.Lang), Value = ResText(output.strRefDpNoDist, GetUnitByTokenId(entry)) });
                    break;
                case "lab_sqd_dpdistplustube":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_sqd_dpdistplustube", Options.Lang), Value = ResText(output.strRefDp, GetUnitByTokenId(entry)) });
                    break;
                case "lab_massflowrate":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_massflowrate", Options.Lang), Value = ResText(output.strRefMassFlow, GetUnitByTokenId(entry)) });
                    break;
                case "lab_hex_minmassflowratecircuit":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_hex_minmassflowratecircuit", Options.Lang), Value = ResText(output.strMinRMFRCirc, GetUnitByTokenId(entry)) });
                    break;
                // 7. Zeile
                case "VaporVelocity":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("VaporVelocity", Options.Lang), Value =  ResText(output.strVRefVapor, GetUnitByTokenId(entry)) });
                    break;
                case "lab_massflux":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_massflux", Options.Lang), Value = ResText(output.strGRef, GetUnitByTokenId(entry)) });
                    break;
                case "lab_hex_heattransferfluid":
                    // Same fluid-name logic as the "BrineCode" case, so both keys produce an
                    // identical entry.
                    string brineName = GetSQDHeatingFluidLabel(Input.HeatingFluid);
                    if (Input.HeatingFluid == enHeatingFluid.Other)
                    {
                        brineName = Input.HeatingFluidName;
                    }
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_hex_heattransferfluid", Options.Lang), Value = brineName, Special = "EXCEL" });
                    break;
                // 8. Zeile
                case "MeanDensity":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("MeanDensity", Options.Lang), Value = ResText(output.strBrineDens, GetUnitByTokenId(entry)) });
                    break;
                case "MeanSpecificHeat":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("MeanSpecificHeat", Options.Lang), Value = ResText(output.strBrineSpecHeat, GetUnitByTokenId(entry)) });
                    break;
                case "MeanConductivity":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("MeanConductivity", Options.Lang), Value = ResText(output.strBrineTherCond, GetUnitByTokenId(entry)) });
                    break;
                case "MeanViscosity":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("MeanViscosity", Options.Lang), Value = ResText(output.strBrineDynVisc, GetUnitByTokenId(entry)) });
                    break;
                case "FreezingPoint":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("FreezingPoint", Options.Lang), Value = ResText(output.strBrineFreezP, GetUnitByTokenId(entry)) });
                    break;
                // 9. Zeile
                case "lab_warnings":
                    // The warnings header is added unless strErrLevel is exactly one space. A null
                    // or empty level still adds it, and its value is always empty.
                    if (output.strErrLevel != " ")
                        Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("lab_warnings", Options.Lang), Value = string.Empty });
                    break;
                case "ShellSide":
                    // Side headers carry only a label and the EXCEL marker, with no value.
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("ShellSide", Options.Lang), Value = string.Empty, Special = "EXCEL" });
                    break;
                case "TubeSide":
                    Output.PresetProperties.Add(new PresetProperties() { Label = DataBase.Token("TubeSide", Options.Lang), Value = string.Empty, Special = "EXCEL" });
                    break;
                default:
                    // The blank entry keeps one row per key, even for keys this switch does not
                    // know.
                    Output.PresetProperties.Add(new PresetProperties() { Label = string.Empty, Value = string.Empty });
                    break;
            }
        }
        /// <summary>
        /// Ergebnisliste manuell verändern, virtuelle Methode, muss ggf. in Vererbung überschrieben werden
        /// </summary>
        /// <param name="outputs">Ergebnisliste</param>
        public virtual void GetPresetList(List<CLSTDLLWrpr.CEvapOutStr> outputs)
        { }
        /// <summary>
        /// Listen zur Vorgabe mit den Anzeigewerten aufbereiten (5 Sets für Verdichter, 2 Sets für Anlage)
        /// </summary>
        public virtual void GetPresetList()
        {
            // create list
            Output.PresetProperties = new List<PresetProperties>();

            // The list was replaced just above, so each call starts empty and never piles onto
            // earlier entries. The eleven keys are passed in this fixed order.
            GetPresetList_Fill("LEIST");
            GetPresetList_Fill("REF");
            GetPresetList_Fill("BEZTEMP");
            GetPresetList_Fill("TEMP0");
            GetPresetList_Fill("TEMPC");
            GetPresetList_Fill("TEMPL");
            GetPresetList_Fill("TEMPS");
            GetPresetList_Fill("OPMODE");
            GetPresetList_Fill("NETFRQ");
            GetPresetList_Fill("NETVOLT");
            GetPresetList_Fill("TEMPN");
        }
        /// <summary>
        /// Motordaten ermitteln
        /// </summary>
        /// <param name="myres">Betriebspunkt mit Ergebnissen der Anfrage</param>
        public virtual void GetMotorData(OpPointResult myres)
        {
            // The helper gets the current Input and Options; MachineType comes from the result's
            // compressor type.
            BNP_Sup myfunc = new BNP_Sup(Input, Options);
            myfunc.MachineType = myres.ComprType;
            int rc;
            try
            {
                // The definition path is set inside the try, so a failure there also ends in the
                // catch.
                myfunc.DefinitionFile = GlobalOptions.PathToNameplateFiles;
                rc = myfunc.Invoke(false);
            }
            catch (Exception)
            {
                // Any exception becomes a nonzero code, so the copy below is skipped.
                rc = -999987;
            }
            // Motor fields are copied only on return code 0. On any other code, myres keeps
            // whatever values it already had.
            if (rc == 0)
            {
                myres.MotorCode = myfunc.MotorCode;
                myres.VoltageRange = myfunc.VoltageRange;
                myres.MotorID = myfunc.OutMotorId;
                myres.MotorDesign = myfunc.OutMotorDesign;
                myres.MotorVoltage = myfunc.OutVoltage;
            }
        }
        /// <summary>
        /// Liste der 50-60Hz Motoren
        /// </summary>
        /// <returns>enWithWithoutOption-Liste; ErrorCode nicht implementiert</returns>
        public virtual GetGenericListResult<enOptWithOrWithout> GetUsesFrequencyConverterList()
        {
            // The base returns a new result that nothing here fills; modules override this to
            // supply the list.
            GetGenericListResult<enOptWithOrWithout> result = new GetGenericListResult<enOptWithOrWithout>();
            return result;
        }
        /// <summary>
        /// Anzahl Verdichter bei Mehrfachverdichtern
        /// </summary>
        /// <param name="i">optionale Parameter, die bei Anlage für die Leistungs-Selektion nötig sind</param>
        /// <returns>Liste: 2-10; keine Error-Codes</returns>
        public virtual GetGenericListResult<int> GetCompressorCountSelectionList(int i = 0)
        {
            // The base ignores i and returns an unfilled result; modules that offer
            // multi-compressor selection override it.
            GetGenericListResult<int> result = new GetGenericListResult<int>();
            return result;
        }
        /// <summary>
        /// Shows " -- " and the unit for values of 0 or less when stripesunderzero is true, and for
        /// temperatures below -200 in every case. Otherwise it shows Dbl2Str output, a space and
        /// the unit. For example 1234.4 with comma -1 gives "1234", a space and the unit. The unit
        /// text here comes from Input.Flags_IPUnits, while ResText uses Options.UnitSystem.
        /// </summary>
        public virtual string ResDbl(double dbl, enUnits unt, bool stripesunderzero = true, int comma = -1)
        {
            string rv = "";
            if (stripesunderzero && dbl <= 0)
                rv = " -- " + Units(unt);
            else if ((unt == enUnits.T) && (dbl < -200))
                rv = " -- " + Units(unt);
            else rv = Dbl2Str(dbl, comma) + " " + Units(unt);
            return rv;
        }
        /// <summary>
        /// The value comes back as given, never reformatted. strips true always gives "--" with no
        /// unit, and so does a null or empty value. enUnits.undefined adds no unit. For example
        /// "12,5" with a defined unit gives "12,5", a space and the unit.
        /// </summary>
        public virtual string ResText(string value, enUnits unit, bool strips = false)
        {
            string val = "--";
            string unitStr = string.Empty;

            if (!strips)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    val = value;
                    if (unit != enUnits.undefined)
                        unitStr = " " + Converter.Units(unit, Options.UnitSystem == enUnitSystem.IP);
                }
            }

            return val + unitStr;
        }
        public string Series(enSeries serie)
        {
            // The series name is localised with the current Options.Lang.
            return Converter.SeriesStr(serie, Options.Lang);
        }
        public string Units(enUnits unt)
        {
            // Follows the input's IP flag, which SetInputDataObject copies from Options.IpUnits.
            return Converter.Units(unt, Input.Flags_IPUnits);
        }
        /// <summary>
        /// comma -1 picks the precision from the magnitude: later ifs overwrite earlier ones.
        /// Examples: -3 gives "-3.00", 0 gives "0", 5 gives "5.00", 25 gives "25.0", 250 gives
        /// "250". ToString uses the current culture, so the decimal mark can be either "." or ","
        /// before the conversion at the end.
        /// </summary>
        public virtual string Dbl2Str(double dbl, int comma = -1, bool deciconv = true)
        {
            string rv = "";
            if (comma == -1)
            {
                if (dbl < 0)
                    rv = dbl.ToString("0.00");
                if (dbl == 0)
                    rv = "0";
                if (dbl > 0)
                    rv = dbl.ToString("0.00");
                if (dbl > 20)
                    rv = dbl.ToString("0.0");
                if (dbl > 200)
                    rv = dbl.ToString("0.");
            }
            else
            {
                // For comma 2 the format is "0.00", so 3.14159 gives "3.14"; comma 0 gives "0.",
                // which prints whole numbers. Values below -1 fall through to plain ToString().
                if (comma >= 0)
                {
                    string formstr = "0.";
                    for (int i = 0; i < comma; i++)
                        formstr += "0";
                    rv = dbl.ToString(formstr);
                }
                else
                    rv = dbl.ToString();
            }
            // Mode "K" turns points into commas and "P" turns commas into points, for example
            // "5.00" becomes "5,00" under K. With deciconv false, or any other mode, the culture's
            // output is kept.
            if (deciconv)
            {
                if (Options.DecimalCharMode == "K")
                    rv = rv.Replace('.', ',');
                if (Options.DecimalCharMode == "P")
                    rv = rv.Replace(',', '.');
            }
            return rv;
        }
        public virtual string OpModeStr(enOpMode opm)
        {
            return Converter.OpModeStr(opm, Options.Lang);
        }
        public virtual enOpMode OpModeFromDLL(int i, string type)
        {
            // Default-Wert ist Kühlen/Leistung
            return enOpMode.Standard;

        }
        public string Ref(enRef refr, bool forShow = false)
        {
            // forShow is passed on unchanged to Converter.Ref.
            return Converter.Ref(refr, forShow);
        }
        /// <summary>
        /// virtuelle Methode, muß in Vererbung überschrieben werden.
        /// Soll dokumentieren in Abhängigkeit von typ dokumentieren
        /// </summary>
        /// <param name="typ">Typ des Dokuments</param>
        /// <returns>Name der temporär angelegten Datei mit Pfad</returns>
        public virtual GetDocResult GetDoc(string typ)
        {
            // The base returns an empty result; modules override this to produce the document for
            // typ.
            GetDocResult resaldoc = new GetDocResult();
            return resaldoc;
        }
        public virtual UILogicBase GetUILogic()
        {
            // The base has no UI logic. SetInputDataObject calls UpdateAll on the result, so a
            // module using it must override this with a non-null object.
            return null;
        }

        public virtual String GetModuleToken()
        {
            // The base returns null; modules override this to give their token.
            return null;
        }

        // Aus CalculationSQD
        public void SetInputDataObject(CalculationInput input)
        {
            // UI logic is created lazily, once, and reused on later calls.
            if (uiLogic == null)
            {
                uiLogic = GetUILogic();
            }

            // The input's IP-unit flag is overwritten from Options, so the flag the caller set on
            // the object is replaced.
            input.Flags_IPUnits = Options.IpUnits;

            // The new input is stored before the UI update, event registration and accessory calls
            // that follow.
            this.input = input;

            uiLogic.UpdateAll(false);
            RegisterInputEvents();

            // Accessories are created first and then updated, in this order.
            CreateAccessories();
            UpdateAccessories();
        }

        /// <summary>
        /// Setzung mit Land und Einheiten
        /// </summary>
        /// <param name="cntr">zweistelliges Kürzel des Landes</param>
        /// <returns>mit Änderung = true</returns>
        public bool SetCountryAndUnits(string cntr)
        {
            // Returns true only when the normalised code differs from Options.CountryCode. In that
            // case the unit system is always set again below.
            bool change = false;

            // Sicherung der zweistelligen (ISO3166) Namen durch "DE" als Defaultwert
            if (!string.IsNullOrEmpty(cntr) && cntr.Length == 2)
            {
                // A two-character code is upper-cased, so "at" and "AT" count as the same country.
                cntr = cntr.ToUpper();
            }
            else
            {
                // Null, empty or wrong-length input falls back to "DE". It can still return true
                // if the current country is different.
                cntr = "DE";
            }

            // Hat sich was geändert
            if (cntr.Length == 2 && Options.CountryCode != cntr) // dann ändern
            {
                // Alle Landeseinstellungen ändern
                Options.CountryCode = cntr;
                change = true;

                // Einheitensystem abfragen
                bool siUnit = true;
                // Single quotes are doubled so the code stays a string literal in the query.
                string sql =
                    " SELECT [DEF_UNIT],[CCODE] "  +
                    " FROM   [countries] " +
                    " WHERE  [CCODE] LIKE '" + cntr.Replace("'", "''") + "' ";

                SqlDataBase database = new SqlDataBase();
                var resultcountry = database.SqlQuery(sql);
                // If the query fails, siUnit stays true and SI is chosen.
                if (resultcountry.Success)
                {
                    // Only the first row is read because of the break. Its CCODE replaces the code
                    // set above, keeping the stored spelling.
                    foreach (Dictionary<string, SqlDBResult.value> row in resultcountry.Data)
                    {
                        // Only a DEF_UNIT of exactly "IP" selects IP; empty or any other text
                        // leaves SI.
                        if (!string.IsNullOrEmpty(row["DEF_UNIT"].s))
                        {
                            if (row["DEF_UNIT"].s == "IP")
                            {
                                siUnit = false;
                            }
                        }
                        Options.CountryCode = row["CCODE"].s;
                        break;
                    }
                }
                // Runs whether or not the query succeeded, so a changed country always resets the
                // unit system.
                Options.UnitSystem = siUnit ? enUnitSystem.SI : enUnitSystem.IP;

            }

            return change;
        }


        /// <summary>
        /// Setzung der Sprache
        /// </summary>
        /// <param name="lang">zweistelliges Kürzel der Sprache</param>
        /// <returns>mit Änderung = true</returns>
        public bool SetLanguage(string lang)
        {
            // Returns true only when the resolved language differs from Options.Lang.
            bool change = false;

            // Sicherung der zweistelligen Namen durch "EN" als Defaultwert
            if (!string.IsNullOrEmpty(lang) && lang.Length == 2)
            {
                // The code is upper-cased and sent through Converter.Lang and back through
                // LangStr, so it becomes the converter's own spelling.
                lang = Converter.LangStr(Converter.Lang(lang.ToUpper()));
            }
            else
            {
                // Null, empty or wrong-length input falls back to "EN".
                lang = "EN";
            }

            // Hat sich was geändert
            if (lang.Length == 2 && Options.Lang != Converter.Lang(lang)) // dann ändern
            {

                // Alle Spracheinstellungen ändern
                Options.Lang = Converter.Lang(lang);
                change = true;
            }
            return change;
        }
        public virtual bool ShowIQModul() { return false; }
        public virtual bool ShowIQIcon() { return false; }

        /// <summary>
        /// Methode zur Ermittlung des Filenamens
        /// </summary>
        /// <param name="lotSheets">ist Lot sheet</param>
        /// <returns>Filename</returns>
        public string CreatePdfFilename(bool lotSheets = false)
        {
            // The lot-sheet or the PDF template is chosen; both return "" in the base class.
            string filename = lotSheets ? GetLotSheetFileNameTemplate() : GetPdfFilenameTemplate();

            if (string.IsNullOrEmpty(filename))
            {
                // An empty template gives the fixed default name, and no placeholder replacement
                // runs.
                filename = "TordalioSelectionSoftware";
            }
            else
            {
                if (filename.Contains("[VERDICHTERNAME]"))
                {
                    // Without preselection the compressor type fills the placeholder. With
                    // preselection, any module other than SQD drops the whole template for the
                    // default name; in SQD the placeholder text stays in the name.
                    if (Input.Flags_PreselCapa == false)
                    {
                        filename = filename.Replace("[VERDICHTERNAME]", Input.ComprType);
                    }
                    else
                    {
                        if (InheritedModule != enModulID.SQD)
                        {
                            filename = "TordalioSelectionSoftware";
                        }
                    }
                }

                // alle Strings im Templatename mit Werten füllen
                if (filename.Contains("[KÄLTEMITTEL]"))
                {
                    // The enum name of the refrigerant is used, not its display form.
                    enRef lastref = Input.Refrigerant;
                    string val = lastref.ToString();
                    filename = filename.Replace("[KÄLTEMITTEL]", val);
                }

                if (filename.Contains("[T0]"))
                {
                    double temp = Input.Temp0;
                    // "#.#" drops zeros: 12.34 gives "12.3", -5 gives "-5", 0.5 gives ".5", and 0
                    // gives an empty string.
                    string val = temp.ToString("#.#");
                    filename = filename.Replace("[T0]", val);
                }

                if (filename.Contains("[T0P1]"))
                {
                    string val = "";
                    // The first row's value2 is used only when ErrorCode is 0; otherwise the
                    // placeholder becomes empty. Data[0] expects at least one row.
                    var resaloppoints = GetOpPointsMatrix(false);
                    if (resaloppoints.ErrorCode == 0)
                    {
                        var x = resaloppoints.Data[0];
                        val = x.value2.ToString("#.#");
                    }
                    filename = filename.Replace("[T0P1]", val);
                }

                if (filename.Contains("[TC]"))
                {
                    double temp = Input.TempCond;
                    string val = temp.ToString("#.#");
                    filename = filename.Replace("[TC]", val);
                }

                if (filename.Contains("[TCP1]"))
                {
                    string val = "";
                    // Same matrix lookup as [T0P1], here reading value3 of the first row.
                    GetOpPointsMatrixResult resaloppoints = GetOpPointsMatrix(false);
                    if (resaloppoints.ErrorCode == 0)
                    {
                        var x = resaloppoints.Data[0];
                        val = x.value3.ToString("#.#");
                    }
                    filename = filename.Replace("[TCP1]", val);
                }

                if (filename.Contains("[HOCHDRUCK]"))
                {
                    // The condensing-pressure edit text is used as it is; a nonzero ErrorCode
                    // leaves the placeholder empty.
                    EditResult resgce = GetCondPressEdit(false);
                    string val = "";
                    if (resgce.ErrorCode == 0)
                    {
                        val = resgce.Text;
                    }
                    filename = filename.Replace("[HOCHDRUCK]", val);
                }

                if (filename.Contains("[TQ0]"))
                {
                    string val = "";
                    // The first result with ComprNo 0 supplies Capacity. If there is no such
                    // result, or no output list, the placeholder becomes empty.
                    if (Output != null && Output.CalcResList != null)
                    {
                        foreach (OpPointResult op in Output.CalcResList)
                        {
                            if (op.ComprNo == 0)
                            {
                                double tq0 = op.Capacity;
                                val = tq0.ToString("#.#");
                                break;
                            }
                        }
                    }
                    filename = filename.Replace("[TQ0]", val);
                }

                if (filename.Contains("[Q0]"))
                {
                    string val = "";
                    // Same lookup and format as [TQ0], so both placeholders get the same text.
                    if (Output != null && Output.CalcResList != null)
                    {
                        foreach (OpPointResult op in Output.CalcResList)
                        {
                            if (op.ComprNo == 0)
                            {
                                double q0 = op.Capacity;
                                val = q0.ToString("#.#");
                                break;
                            }
                        }
                    }
                    filename = filename.Replace("[Q0]", val);
                }

                if (filename.Contains("[Q0MT]"))
                {
                    string val = "";
                    if (Output != null && Output.CalcResList != null)
                    {
                        foreach (OpPointResult op in Output.CalcResList)
                        {
                            // The result must match both the MT step and ComprNo 0, and
                            // CapacityEvap is used instead of Capacity.
                            if (op.Co2Step == enCO2Step.MT && op.ComprNo == 0)
                            {
                                double q0 = op.CapacityEvap;
                                val = q0.ToString("#.#");
                                break;
                            }
                        }
                    }
                    filename = filename.Replace("[Q0MT]", val);
                }

                if (filename.Contains("[Q0LT]"))
                {
                    string val = "";
                    if (Output != null && Output.CalcResList != null)
                    {
                        foreach (OpPointResult op in Output.CalcResList)
                        {
                            // Same as [Q0MT] but for the LT step.
                            if (op.Co2Step == enCO2Step.LT && op.ComprNo == 0)
                            {
                                double q0 = op.CapacityEvap;
                                val = q0.ToString("#.#");
                                break;
                            }
                        }
                    }
                    filename = filename.Replace("[Q0LT]", val);
                }

                if (filename.Contains("[T0LT]"))
                {
                    // Index 0 of Temp0Array fills [T0LT] and index 1 fills [T0MT], so the array
                    // needs at least two elements when [T0MT] is used.
                    double temp = Input.Temp0Array[0];
                    string val = temp.ToString("#.#");
                    filename = filename.Replace("[T0LT]", val);
                }

                if (filename.Contains("[T0MT]"))
                {
                    double temp = Input.Temp0Array[1];
                    string val = temp.ToString("#.#");
                    filename = filename.Replace("[T0MT]", val);
                }

                if (filename.Contains("[T_GC_OUT]"))
                {
                    double temp = Input.TempGasCooler;
                    string val = temp.ToString("#.#");
                    filename = filename.Replace("[T_GC_OUT]", val);
                }

                if (filename.Contains("[VERFLNAME]"))
                {
                    // Unlike [VERDICHTERNAME], preselection here drops the template in every
                    // module, including SQD.
                    if (Input.Flags_PreselCapa == false)
                    {
                        filename = filename.Replace("[VERFLNAME]", Input.ComprType);
                    }
                    else
                    {
                        filename = "TordalioSelectionSoftware";
                    }
                }

                if (filename.Contains("[UMGEBUNGSTEMP]"))
                {
                    double temp = Input.TempAmbient;
                    string val = temp.ToString("#.#");
                    filename = filename.Replace("[UMGEBUNGSTEMP]", val);
                }

                if (filename.Contains("[T_WATER_IN]"))
                {
                    double temp = Input.WaterInTemp;
                    string val = temp.ToString("#.#");
                    filename = filename.Replace("[T_WATER_IN]", val);
                }

                if (filename.Contains("[IN_TEMP]"))
                {
                    // The text before the first comma is kept, so "12,5" gives "12". This expects
                    // Output.CalcResList to hold at least one result.
                    string val = Output.CalcResList.FirstOrDefault().BrineInTemp.Split(',')[0];
                    filename = filename.Replace("[IN_TEMP]", val);
                }

                if (filename.Contains("[OUT_TEMP]"))
                {
                    string val = Output.CalcResList.FirstOrDefault().BrineOutTemp.Split(',')[0];
                    filename = filename.Replace("[OUT_TEMP]", val);
                }

                if (filename.Contains("[EVAP_MODEL]"))
                {
                    // The first result's compressor type fills the model placeholder.
                    string val = Output.CalcResList.FirstOrDefault().ComprType;
                    filename = filename.Replace("[EVAP_MODEL]", val);
                }

                if (filename.Contains("[CT]"))
                {
                    double temp = Input.TCBub;
                    string val = temp.ToString("#.#");
                    filename = filename.Replace("[CT]", val);
                }

                if (filename.Contains("[ETD]"))
                {
                    double temp = Input.EvapTempDew;
                    string val = temp.ToString("#.#");
                    filename = filename.Replace("[ETD]", val);
                }
            }
            // The characters reserved in Windows file names are replaced: slashes become "-", the
            // others a space. For example "R404A 12/5" becomes "R404A 12-5".
            return filename.Replace('/', '-').Replace('\\', '-').Replace(':', ' ').Replace('>', ' ')
                .Replace('<', ' ').Replace('?', ' ').Replace('*', ' ').Replace('"', ' ').Replace('|', ' ');
        }

        public string CreateExcelFilename()
        {
            // Every module other than SQD gets the fixed name "results".
            if (InheritedModule != enModulID.SQD)
            {
                return "results";
            }
            else
            {
                // Capacity and brine temperatures keep only the text before the first comma, so
                // "150,3" gives "150". Refrigerant and temperatures use default ToString(). At
                // least one calculation result is needed.
                return $"SQD; {Output.CalcResList.FirstOrDefault().EvapCapacity.Split(',')[0]}; " +
                    $"{Input.Refrigerant}; to {Input.EvapTempDew}; tc {Input.TCBub}; " +
                    $"tin {Output.CalcResList.FirstOrDefault().BrineInTemp.Split(',')[0]}; " +
                    $"tout {Output.CalcResList.FirstOrDefault().BrineOutTemp.Split(',')[0]}";
            }
        }

        /// <summary>
        /// virtuelle Methode zur Ermittlung des Templates für das Pdf
        /// </summary>
        /// <returns></returns>
        protected virtual string GetPdfFilenameTemplate()
        {
            // An empty template makes CreatePdfFilename use its fixed default name.
            return "";
        }

        /// <summary>
        /// virtuelle Methode zur ermittlung des Templates für den Filenamen des Lot-sheets
        /// </summary>
        /// <returns></returns>
        protected virtual string GetLotSheetFileNameTemplate()
        {
            // An empty template makes CreatePdfFilename use its fixed default name for lot sheets
            // as well.
            return "";
        }

        #region Alle Methoden, die von der Anlage benötigt werden, aber im Modul den Verdichter betreffen

        /// <summary>
        /// reset is ignored; the value is read straight from the input flag.
        /// </summary>
        internal virtual bool GetAcpPreselCapa(bool reset)
        {
            return Input.Flags_PreselCapa;
        }

        internal virtual void SetAcpPreselCapa(bool preselCapa)
        {
            // Writes the same flag that CreatePdfFilename checks for compressor-name placeholders.
            Input.Flags_PreselCapa = preselCapa;
        }

        internal virtual GetGenericListResult<enAcpApplication> GetAcpApplications(bool reset)
        {
            // The reset flag is ignored and a new, unfilled result is returned. The other list and
            // edit getters in this region do the same until a module overrides them.
            return new GetGenericListResult<enAcpApplication>();
        }

        internal virtual GetGenericListResult<int> GetAcpCompressorCount(bool reset)
        {
            return new GetGenericListResult<int>();
        }

        internal virtual GetComprListResult GetAcpCompressorList(bool reset)
        {
            return new GetComprListResult();
        }

        internal virtual GetGenericListResult<enAcpVsdMode> GetAcpVsdModeList(bool reset)
        {
            return new GetGenericListResult<enAcpVsdMode>();
        }

        /// <summary>
        /// compr is ignored in the base, like reset.
        /// </summary>
        internal virtual GetGenericListResult<enAcpMotorSetting> GetAcpMotorSettings(bool reset, int compr)
        {
            return new GetGenericListResult<enAcpMotorSetting>();
        }

        internal virtual GetGenericListResult<double> GetAcpMotorList(bool reset, int compr)
        {
            return new GetGenericListResult<double>();
        }

        internal virtual EditResult GetAcpCompressorFrequency(bool reset, int compr)
        {
            return new EditResult();
        }

        internal virtual GetGenericListResult<int> GetAcpOpPointCount(bool reset, bool tc) // tc for EER-List
        {
            return new GetGenericListResult<int>();
        }

        internal virtual EditResult GetAcpOpPoint(bool reset, int opPointIndex, bool tc) // tc for EER-List
        {
            return new EditResult();
        }

        internal virtual GetGenericListResult<string> GetAcpOilSeparator(bool reset)
        {
            return new GetGenericListResult<string>();
        }

        internal virtual GetGenericListResult<string> GetAcpOilCooler(bool reset)
        {
            return new GetGenericListResult<string>();
        }

        internal virtual GetGenericListResult<enCoolant> GetAcpOilCoolerCoolant(bool reset)
        {
            return new GetGenericListResult<enCoolant>();
        }

        internal virtual GetGenericListResult<enSubcMethod> GetAcpSubcoolingMethod(bool reset)
        {
            return new GetGenericListResult<enSubcMethod>();
        }

        internal virtual GetGenericListResult<enLiqTempMode> AcpGetLiqTempSubcModeList(bool reset)
        {
            return new GetGenericListResult<enLiqTempMode>();
        }

        internal virtual EditResult GetAcpCoolantInletTemp(bool reset)
        {
            return new EditResult();
        }

        internal virtual GetGenericListResult<enAcpOilCoolerFlag> AcpGetOilCoolerCoolantFlag(bool reset)
        {
            return new GetGenericListResult<enAcpOilCoolerFlag>();
        }

        internal virtual EditResult AcpGetOilCoolerCoolantFlagValue(bool reset)
        {
            return new EditResult();
        }

        /// <summary>
        /// The base reports no type with an empty string.
        /// </summary>
        public virtual String GetAcpType()
        {
            return "";
        }

        #endregion Alle Methoden, die von der Anlage benötigt werden, aber im Modul den Verdichter betreffen

        /// <summary>
        /// Event data for a lot sheet: the target path, the sheet data and whether several sheets
        /// are written.
        /// </summary>
        public class LotEventArgs: EventArgs
        {
            public string Path { get; set; }
            public LotSheetData Data { get; set; }
            public bool MultiSheet { get; set; }
            public bool Cancel { get; set; }
            public LotEventArgs(LotSheetData data, string path, bool multi)
            {
                Path = path;
                Data = data;
                MultiSheet = multi;
                // Cancel always starts false. A handler must set it for the caller to see a
                // cancellation.
                Cancel = false;
            }
        }

        /// <summary>
        /// Static and created empty at type initialisation, so a single table is shared by every
        /// CalculationBase instance and subclass.
        /// </summary>
        private static Dictionary<string, string> MiniToolTable { get; } = new Dictionary<string, string>();
    }
}
