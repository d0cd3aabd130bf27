/*
 * Builds the capacity-table and polynomial features of CalculationBase. It fills default table
 * ranges, maps result codes to legend text, writes both tables as separator-delimited CSV text,
 * runs the polynomial calculation, dispatches the main Calculate entry point, and assembles the
 * package input for the PAR-style calculation. CSVExportCapTab only reads: it uses the Input
 * ranges (for example those set by GetCapTabRange_Default) and the results already stored in
 * Output. CSVExportPolynom instead runs CalculatePolynom itself before writing. CalculatePolynom
 * calls GetRealStandardMotorID first, so motor IDs 100, 200, 300 or 400 can be replaced before the
 * external polynomial calculation sees Input. Visible text comes from DataBase.Token in
 * Options.Lang.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelraNex;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
    {
        /// <summary>
        /// Fills Input with default capacity-table ranges, chosen by unit system. For SI the start
        /// is 10, the step 5 and the count 8, so CSVExportCapTab's descending columns run 10, 5, 0
        /// … -25. The condensing choice list is 0 to 85 in steps of 5 (18 entries) and the default
        /// selection is 30, 40, 50. Otherwise the start is 50, so the columns run 50 down to 15;
        /// the list is 0 to 185 (38 entries) and the selection is 90, 105, 120.
        /// </summary>
        public virtual void GetCapTabRange_Default()
        {
            if (Options.UnitSystem == Tordalio.enUnitSystem.SI)
            {
                Input.CapTab_Temp0_Start = 10;
                Input.CapTab_Temp0_Step = 5;
                Input.CapTab_Temp0_Count = 8; 
                Input.CapTab_TempCond_List = new List<double>();
                // The loop adds exact multiples of 5.0, so the upper bound 85 is reached exactly
                // and included.
                for (double i = 0; i <= 85.0; i = i + 5.0)
                {
                    Input.CapTab_TempCond_List.Add(i);
                }
                Input.CapTab_TempCond = new List<double>();
                Input.CapTab_TempCond.Add(30.0);
                Input.CapTab_TempCond.Add(40.0);
                Input.CapTab_TempCond.Add(50.0);
            }
            else
            {
                Input.CapTab_Temp0_Start = 50;
                Input.CapTab_Temp0_Step = 5;
                Input.CapTab_Temp0_Count = 8;
                Input.CapTab_TempCond_List = new List<double>();
                // Same construction as the SI branch with a larger bound, so 185 is the last
                // entry.
                for (double i = 0; i <= 185.0; i = i + 5.0)
                {
                    Input.CapTab_TempCond_List.Add(i);
                }
                Input.CapTab_TempCond = new List<double>();
                Input.CapTab_TempCond.Add(90.0);
                Input.CapTab_TempCond.Add(105.0);
                Input.CapTab_TempCond.Add(120.0);
            }
            // Records, by enum name, which unit system the ranges above were built for.
            Input.CapTab_UnitSystem = Options.UnitSystem.ToString();            
        }

        /// <summary>
        /// Overridable hook; the base implementation does nothing and leaves Input unchanged.
        /// </summary>
        public virtual void GetCapTabRange()
        {
            
        }

        /// <summary>
        /// Turns a result code from Input.CapTab_Results into either a short column label (symbol
        /// plus unit in brackets) or, when islong is true, the localized long description. Both
        /// strings are computed for every case and only one is returned. Example: "P" gives "P [" +
        /// Units(enUnits.Pe) + "]" as the short form. Any code without a case is returned unchanged
        /// in both forms.
        /// </summary>
        public virtual string CapTabLeg(string res, bool islong = false)
        {
            string s1 = "";
            string s2 = "";
            switch (res)
            {
                case "Q":
                    {
                        s1 = "Q [" + Units(enUnits.Q) + "]";
                        // Capacity keeps the same short label; only the long text depends on
                        // whether the method is heat pump.
                        if (Input.Method == enMethod.heatpump) s2 = DataBase.Token("GLOB_Heatcap", Options.Lang);
                        else s2 = DataBase.Token("GLOB_KLeis", Options.Lang);
                        break;
                    }
                case "QN":
                    {
                        s1 = "Q* [" + Units(enUnits.Q) + "]";
                        s2 = DataBase.Token("GLOB_KLeisN", Options.Lang);
                        break;
                    }
                case "QU":
                    {
                        s1 = "Qu* [" + Units(enUnits.Q) + "]";
                        s2 = DataBase.Token("GLOB_VdpfL", Options.Lang);
                        break;
                    }
                case "P": 
                    {
                        s1 = "P [" + Units(enUnits.Pe) + "]";
                        s2 = DataBase.Token("GLOB_LAufn", Options.Lang);
                        break;
                    }
                case "I": 
                    {
                        s1 = "I [" + Units(enUnits.I) + "]";
                        s2 = DataBase.Token("GLOB_Strom", Options.Lang);
                        break;
                    }
                case "QH":
                    {
                        // QH and QC share the short label "Qc" and differ only in their long
                        // token.
                        s1 = "Qc [" + Units(enUnits.Q) + "]";
                        s2 = DataBase.Token("GLOB_QH2", Options.Lang);
                        break;
                    }
                case "QC":
                    {
                        s1 = "Qc [" + Units(enUnits.Q) + "]";
                        s2 = DataBase.Token("GLOB_QC2", Options.Lang);
                        break;
                    }
                case "COP":
                    {
                        // The US country group labels the ratio EER, all others COP; the dash
                        // marks it as dimensionless.
                        if (Options.CountryGroup == enCountryGroup.US) s1 = "EER [ - ]";
                        else s1 = "COP [ - ]";
                        if (Input.Method == enMethod.heatpump) s2 = DataBase.Token("GLOB_HCOP", Options.Lang);
                        else s2 = DataBase.Token("GLOB_LZ", Options.Lang);
                        break;
                    }
                case "COPN":
                    {
                        if (Options.CountryGroup == enCountryGroup.US) s1 = "EER* [ - ]";
                        else s1 = "COP* [ - ]";
                        s2 = DataBase.Token("GLOB_LZN", Options.Lang);
                        break;
                    }
                case "M": 
                    {
                        s1 = "m [" + Units(enUnits.m) + "]";
                        s2 = DataBase.Token("GLOB_Mass", Options.Lang);
                        break;
                    }
                case "OP":
                    {
                        // The operating-point row gets no unit.
                        s1 = "Op.";
                        s2 = DataBase.Token("GLOB_Betr", Options.Lang);
                        break;
                    }
                case "TH": 
                    {
                        s1 = "th [" + Units(enUnits.T) + "]";
                        s2 = DataBase.Token("GLOB_HGTemp", Options.Lang);
                        break;
                    }
                case "MLP":
                    {
                        s1 = "mLP [" + Units(enUnits.m) + "]";
                        s2 = DataBase.Token("GLOB_MassN", Options.Lang);
                        break;
                    }
                case "MHP":
                    {
                        s1 = "mHP [" + Units(enUnits.m) + "]";
                        s2 = DataBase.Token("GLOB_MassH", Options.Lang);
                        break;
                    }
                case "QA":
                    {
                        s1 = "Qac [" + Units(enUnits.Q) + "]";
                        s2 = DataBase.Token("HSOS_ZKLeist", Options.Lang);
                        break;
                    }
                case "TL":
                    {
                        s1 = "tcu [" + Units(enUnits.T) + "]";
                        s2 = DataBase.Token("HSOS_TL", Options.Lang);
                        break;
                    }
                case "PE":
                    {
                        // PE and PM share the short label "pm" with the pressure unit and differ
                        // only in their long token.
                        s1 = "pm [" + Units(enUnits.pa) + "]";
                        s2 = DataBase.Token("HSOS_MDrk", Options.Lang);
                        break;
                    }
                case "QS":
                    {
                        s1 = "Qsc [" + Units(enUnits.Q) + "]";
                        s2 = DataBase.Token("HSOS_Tab11", Options.Lang);
                        break;
                    }
                case "SP":
                    {
                        s1 = "n [" + Units(enUnits.rpm) + "]";
                        s2 = DataBase.Token("FOHK_VDreh", Options.Lang);
                        break;
                    }
                case "TC":
                    {
                        s1 = "tc [" + Units(enUnits.T) + "]";
                        s2 = DataBase.Token("GLOB_TTc", Options.Lang);
                        break;
                    }
                case "DTCU":
                    // This case has no braces and behaves the same as the braced cases.
                    s1 = "dtcu [" + Units(enUnits.dT) + "]";
                    s2 = DataBase.Token("FLH_Untk", Options.Lang);
                    break;
                case "PM":
                    {
                        s1 = "pm [" + Units(enUnits.pa) + "]";
                        s2 = DataBase.Token("F2HK_MDrk", Options.Lang);
                        break;
                    }
                default:
                    {
                        // Fallback: an unknown code serves as its own label and description.
                        s1 = res;
                        s2 = res;
                        break;
                    }
            }
            if (islong) return s2;
            return s1;
        }
        /// <summary>
        /// Writes the capacity table as CSV text. The output is a header block, the preset
        /// properties, a row of evaporating-temperature column headings, then one group of rows per
        /// entry in CapTab_TempCond with one row per result code, then the legend and the norm
        /// texts. Values come from Output.CapTabRes indexed as [condition][result][column]. Missing
        /// groups, rows or cells give blank cells instead of index errors. clientDate lets the
        /// caller supply the stamped time; otherwise the local time is used.
        /// </summary>
        public virtual string CSVExportCapTab(DateTime? clientDate = null)
        {
            StringBuilder sb = new StringBuilder();
            // This separator is used for every cell boundary in the export.
            string s = Options.CSVSeparator;
            string sep0 = "------------------------------------------------------------";
            string sep1 = "************************************************************";
            var v = GlobalOptions.ProjectVersion;
            var now = clientDate ?? DateTime.Now;
            sb.AppendLine(sep1);
            sb.AppendLine("TORDALIO Software v" + v.Major.ToString() + "." + v.Minor.ToString() + "." + v.Build.ToString() + " rev" + v.Revision.ToString());
            sb.AppendLine("(c) " + now.Year.ToString("####") + ", TORDALIO, Germany. " + DataBase.Token("Dat_Gew", Options.Lang));
            sb.AppendLine(now.ToLongDateString() + " " + now.ToLongTimeString());
            sb.AppendLine(sep1);
            sb.AppendLine();
            sb.AppendLine(DataBase.Token("Drk_LTab", Options.Lang) + ": " + DataBase.Token(Utils.GetModuleTitle(Input.ModulID), Options.Lang));
            sb.AppendLine(sep0);
            sb.AppendLine(DataBase.Token("Drk_Vorg", Options.Lang) + ":");
            sb.AppendLine();
            for (int i = 0; i < Output.PresetProperties.Count; i++)
            {
                var prop = Output.PresetProperties[i];
                // Three separators put the preset value in the fourth column.
                sb.Append(prop.Label + s + s + s);
                sb.Append(prop.Value);
                sb.AppendLine();
            }
            sb.AppendLine();
            sb.AppendLine(sep0);
            sb.AppendLine(DataBase.Token("PAR_Res", Options.Lang));
            sb.AppendLine();
            // In CO2 transcritical mode the row key is a high pressure rather than a condensing
            // temperature, so the first heading changes to match.
            if (Input.OpMode == enOpMode.VELVORA_CO2transcr) sb.Append("Pc [" + Units(enUnits.pa) + "]" + s);
            else sb.Append("Tc [" + Units(enUnits.T) + "]" + s);
            sb.Append("To [" + Units(enUnits.T) + "]" + s);
            for (int i = 0; i < Input.CapTab_Temp0_Count; i++)
            {
                // Headings descend as start - i*step. With SI defaults: 10 - 0*5 = 10, then 5, …,
                // 10 - 7*5 = -25. The number and the unit are joined without a separator.
                sb.Append((Input.CapTab_Temp0_Start - i * Input.CapTab_Temp0_Step) + Units(enUnits.T) + s);
            }
            sb.AppendLine();
            for (int i = 0; i < Input.CapTab_TempCond.Count; i++)
            {
                List<List<string>> cres = new List<List<string>>();
                // If CapTabRes has fewer groups than conditions, an empty list stands in, so the
                // rows are still printed with blank cells.
                if (Output.CapTabRes.Count > i) cres = Output.CapTabRes[i]; 
                int j = 0;
                foreach (var r in Input.CapTab_Results)
                {
                    List<string> cres1 = new List<string>();
                    if (cres.Count > j) cres1 = cres[j];                    
                    // Only the first row of each group carries the condition value; the following
                    // rows get a blank first cell.
                    if (j == 0)
                    {
                        if (Input.OpMode == enOpMode.VELVORA_CO2transcr) sb.Append(Input.CapTab_TempCond[i] + " " + Units(enUnits.pa) + s);
                        else sb.Append(Input.CapTab_TempCond[i] + Units(enUnits.T) + s);
                    }
                    else sb.Append(" " + s);
                    sb.Append(CapTabLeg(r, false) + s); 
                    // With preselected capacity, the very first data row shows a localized
                    // select-type message instead of values; all other rows print normally.
                    if (i == 0 && j == 0 && Input.Flags_PreselCapa) sb.Append(DataBase.Token("CapTab_SelectType", Options.Lang));
                    else
                    {
                        // Always writes CapTab_Temp0_Count cells and pads with bare separators, so
                        // rows stay aligned with the heading row.
                        for (int p = 0; p < Input.CapTab_Temp0_Count; p++)
                        {
                            if (cres1.Count > p) sb.Append(cres1[p] + s);
                            else sb.Append(s);
                        }
                    }
                    sb.AppendLine();
                    j++;
                }
            }
            sb.AppendLine();
            sb.AppendLine(sep0);
            sb.AppendLine(DataBase.Token("Drk_Leg", Options.Lang));
            // Legend: short label, separator, long description, one line per result code in table
            // order.
            for (int i = 0; i < Input.CapTab_Results.Count; i++)
            {
                var k = Input.CapTab_Results[i];
                sb.Append(CapTabLeg(k, false) + s);
                sb.AppendLine(CapTabLeg(k, true));
            }
            sb.AppendLine(sep0);
            // Norm text lines are appended verbatim after the legend.
            foreach (var t in Output.NormTxt)
            {
                sb.AppendLine(t);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only acts with no power control, a MotorID of 100, 200, 300 or 400, and a non-empty
        /// compressor type. BNP_Standard is then looked up with supply frequency, compressor type
        /// and an edition derived from Options. Motor number, voltage and design are copied into
        /// Input only when the lookup returns 0, so any failure leaves Input unchanged.
        /// </summary>
        public virtual void GetRealStandardMotorID()
        {
            // check if we have to calculate new MotorID for CapTab/Konfigurator with preselection
            if (Input.PowerCtrlType == enPowCtrlType.None) // standard drive motor
            {
                if (input.MotorID == 100 || input.MotorID == 200 || input.MotorID == 300 || input.MotorID == 400)
                {
                    if (!String.IsNullOrEmpty(input.ComprType))
                    {
                        int err = 0;
                        var bnp = new BNP_Standard();
                        bnp.Input_Freq = input.PowerFrequence;
                        bnp.Input_Typ = input.ComprType;
                        bnp.input_Edition = Converter.EditionDLL(Options.CountryGroup, Options.UserGroup, Options.CountryCode);
                        try
                        {
                            err = bnp.Invoke(false);
                        }
                        catch (Exception)
                        {
                            // Any exception becomes a nonzero code, so the copy below is skipped
                            // instead of the error propagating.
                            err = -999989;
                        }
                        if (err == 0)
                        {
                            Input.MotorID = bnp.Output_Number;
                            Input.MotorVoltage = bnp.Output_OpVolt;
                            Input.MotorDesign = bnp.Output_Design;
                        }
                    }
                } 
            }
        }

        /// <summary>
        /// Runs the polynomial calculation and packs its output. Before WBPOLY_PolyCalc is built,
        /// the user-group flags and the subcooler flag are written into Input, and the motor ID is
        /// resolved. A negative return becomes localized text: -12 gives the token "Err_12"
        /// followed by " [12]". An exception becomes -999999 with its message. Coefficients and
        /// ranges are copied only when the code is exactly 0, so a positive code yields neither
        /// error text nor coefficients.
        /// </summary>
        public virtual PolynomResult CalculatePolynom()
        {
            var result = new PolynomResult();

            Input.Flags_BIM = Options.UserGroup == enUserGroup.BIM;
            Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;            
            GetRealStandardMotorID();
            
            var pc = new WBPOLY_PolyCalc(Input, Options);
            result.Error = 0;
            result.ErrorText = "";
            try
            {
                result.Error = pc.Invoke(false);
                if (result.Error < 0)
                {
                    result.ErrorText = DataBase.Token("PAR_error", Options.Lang) + ": ";
                    result.ErrorText += DataBase.Token("Err_" + (result.Error * -1).ToString(), Options.Lang);
                    result.ErrorText += " [" + (result.Error * -1).ToString() + "]";
                }
            }
            catch (Exception ex)
            {
                result.Error = -999999;
                result.ErrorText = "Internal Error [" + ex.Message + "]";
            }
            // Preset list and user history run after the calculation whether it succeeded or
            // failed.
            GetPresetList();
            WriteUserHistory(enLoggingEvents.CALC_POLYNM);
            if (result.Error == 0)
            {
                // Clearing first means each list ends with exactly ten entries. Shorter output
                // arrays are padded with 0.0 and longer ones are cut at ten.
                result.CoefQ.Clear();
                result.CoefP.Clear();
                result.CoefM.Clear();
                result.CoefI.Clear();
                for (int i = 0; i < 10; i++)
                {
                    result.CoefQ.Add(i < pc.Output.o_Coef1.Length ? pc.Output.o_Coef1[i] : 0.0);
                    result.CoefP.Add(i < pc.Output.o_Coef2.Length ? pc.Output.o_Coef2[i] : 0.0);
                    result.CoefM.Add(i < pc.Output.o_Coef3.Length ? pc.Output.o_Coef3[i] : 0.0);
                    result.CoefI.Add(i < pc.Output.o_Coef4.Length ? pc.Output.o_Coef4[i] : 0.0);
                }
                result.TOmin = pc.Output.o_T0min;
                result.TOmax = pc.Output.o_T0max;
                result.TCmin = pc.Output.o_TCmin;
                result.TCmax = pc.Output.o_TCmax;
                result.Spec = pc.Output.o_Spec;
            }
            return result;
        }

        /// <summary>
        /// Writes the polynomial coefficients as CSV text. It calls CalculatePolynom each time, so
        /// every export reruns the calculation and writes another history entry. Four coefficient
        /// rows (Q, P, m, I) of ten values follow the formula text. When the result is negative,
        /// the error text is written in their place. Validity ranges and notes are always written
        /// afterwards.
        /// </summary>
        public virtual string CSVExportPolynom(DateTime? clientDate = null)
        {
            StringBuilder sb = new StringBuilder();
            string s = Options.CSVSeparator;
            string sep0 = "------------------------------------------------------------";
            string sep1 = "************************************************************";

            var b = CalculatePolynom();
            var v = GlobalOptions.ProjectVersion;
            var now = clientDate ?? DateTime.Now;
            sb.AppendLine(sep1);
            sb.AppendLine("TORDALIO Software v" + v.Major.ToString() + "." + v.Minor.ToString() + "." + v.Build.ToString() + " rev" + v.Revision.ToString());
            sb.AppendLine("(c) " + now.Year.ToString("####") + ", TORDALIO, Germany. " + DataBase.Token("Dat_Gew", Options.Lang));
            sb.AppendLine(now.ToLongDateString() + " " + now.ToLongTimeString());
            sb.AppendLine(sep1);
            sb.AppendLine();
            sb.AppendLine(DataBase.Token("Tab_PolyTitel", Options.Lang));
            sb.AppendLine(sep0);
            sb.AppendLine(DataBase.Token("Drk_Vorg", Options.Lang) + ":");
            sb.AppendLine();
            for (int i = 0; i < Output.PresetProperties.Count; i++)
            {
                var prop = Output.PresetProperties[i];
                sb.Append(prop.Label + s + s + s);
                sb.Append(prop.Value);
                sb.AppendLine();
            }
            sb.AppendLine();
            sb.AppendLine(sep0);
            sb.AppendLine(DataBase.Token("Tab_Polynom", Options.Lang));
            // Both R744 and transcritical mode are required for the pressure form of the formula;
            // CSVExportCapTab switches its heading on the operating mode alone.
            if(Input.Refrigerant == enRef.R744 && Input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                sb.AppendLine("y = c1 + c2*to + c3*p_HP + c4*to^2 + c5*to*p_HP + c6*p_HP^2 + c7*to^3 + c8*p_HP*to^2 + c9*to*p_HP^2 + c10*p_HP^3");
            }
            else
            {
                sb.AppendLine("y = c1 + c2*to + c3*tc + c4*to^2 + c5*to*tc + c6*tc^2 + c7*to^3 + c8*tc*to^2 + c9*to*tc^2 + c10*tc^3");
            } 
            sb.AppendLine();
            sb.AppendLine(DataBase.Token("Tab_Koeff", Options.Lang));
            // The leading separator leaves the first cell for the row label, so c1 lines up with
            // the first coefficient.
            sb.AppendLine(s + "c1" + s + "c2" + s + "c3" + s + "c4" + s + "c5" + s + "c6" + s + "c7" + s + "c8" + s + "c9" + s + "c10");
            if (b.Error < 0)
            {
                sb.AppendLine();
                sb.AppendLine(b.ErrorText);
                sb.AppendLine();
            }
            else
            {
                sb.Append("Q [" + Units(enUnits.Q) + "]" + s);
                foreach (var c in b.CoefQ) sb.Append(Converter.DblStr(c, Options.DecimalCharMode, true) + s);
                sb.AppendLine();
                // The power row uses the Pe2 unit, while the capacity table's "P" legend uses Pe.
                sb.Append("P [" + Units(enUnits.Pe2) + "]" + s);
                foreach (var c in b.CoefP) sb.Append(Converter.DblStr(c, Options.DecimalCharMode, true) + s);
                sb.AppendLine();
                sb.Append("m [" + Units(enUnits.m) + "]" + s);
                foreach (var c in b.CoefM) sb.Append(Converter.DblStr(c, Options.DecimalCharMode, true) + s);
                sb.AppendLine();
                sb.Append("I [" + Units(enUnits.I) + "]" + s);
                foreach (var c in b.CoefI) sb.Append(Converter.DblStr(c, Options.DecimalCharMode, true) + s);
                sb.AppendLine();
            }
            sb.AppendLine();
            sb.AppendLine(sep0);
            sb.AppendLine(DataBase.Token("Tab_PolyGueltig", Options.Lang));
            // The range rows are written even after an error, using whatever TOmin and TOmax hold
            // in the result.
            sb.AppendLine(DataBase.Token("GLOB_TTo", Options.Lang) + ":" + 
                s + s + s + Converter.DblStr(b.TOmin, Options.DecimalCharMode) + Units(enUnits.T) + s + "..." + s + Converter.DblStr(b.TOmax, Options.DecimalCharMode) + Units(enUnits.T));

            // In the R744 transcritical case TCmin and TCmax are printed as high pressure with a
            // pressure unit instead of a condensing temperature.
            if (Input.Refrigerant == enRef.R744 && Input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                sb.AppendLine(DataBase.Token("GLOB_Highpressure", Options.Lang) + ":" +
                s + s + s + Converter.DblStr(b.TCmin, Options.DecimalCharMode) + Units(enUnits.pa) + s + "..." + s + Converter.DblStr(b.TCmax, Options.DecimalCharMode) + Units(enUnits.pa));
            }
            else
            {
                sb.AppendLine(DataBase.Token("GLOB_TTc", Options.Lang) + ":" +
                s + s + s + Converter.DblStr(b.TCmin, Options.DecimalCharMode) + Units(enUnits.T) + s + "..." + s + Converter.DblStr(b.TCmax, Options.DecimalCharMode) + Units(enUnits.T));
            }

            // Spec 1 and 2 each add their own note; any other value adds none.
            if (b.Spec == 1)
            {
                sb.AppendLine(DataBase.Token("Tab_PolyNoteEN", Options.Lang));
            }

            if (b.Spec == 2)
            {
                sb.AppendLine(DataBase.Token("Tab_PolyNoteARI", Options.Lang));
            }
            // The closing limits note is written for every Spec value.
            sb.AppendLine(DataBase.Token("TAB_GrzBeachten", Options.Lang));

            sb.AppendLine();
            sb.AppendLine(sep0);
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Main entry point. It clears Output, then takes the first matching branch. In table view
        /// it loads compressor data and computes the capacity table unless capacity is preselected,
        /// in which case nothing is computed. EER mode runs SEPR for the NH and HN modules;
        /// otherwise it runs PAR, then EER. PAR mode runs PAR only. Any other case computes a
        /// single point, but only when GetMiniToolLink yields null or empty for the type.
        /// </summary>
        public virtual void Calculate()
        {
            Output.Clear();
            if (Input.CurrTabView == enTabView.TAB)
            {
                if (!Input.Flags_PreselCapa)
                {
                    GetComprData(Input.ComprType);
                    CalculateCapTab();
                }
            }
            else if (Input.ModeEER)
            {
                if (Input.ModulID == enModulID.ModulNH || Input.ModulID == enModulID.ModulHN)
                {
                    CalculateSEPR();
                    // Returning here skips the PAR and EER path entirely for these modules.
                    return;
                }
                CalculatePAR();
                // EER runs only when PAR left no fatal error number.
                if (Output.FatalErrorNr == 0) CalculateEER();
            }
            else if (Input.ModePAR)
            {
                CalculatePAR();
            }
            else if (string.IsNullOrEmpty(GetMiniToolLink(Input.ComprType)))
            {
                // With preselected capacity the compressor data is not reloaded before the
                // single-point calculation.
                if (!Input.Flags_PreselCapa) GetComprData(Input.ComprType);
                CalculateSingle();
            }
        }
        
        /// <summary>
        /// Reports whether a rerun with the chosen compressor is needed. Capacity must be
        /// preselected, Output must exist with no fatal error, and the mode must be PAR or EER, or
        /// the module the CO2 process cooler with the ejector disabled or the named system design.
        /// Example: ModePAR true, Flags_PreselCapa true, FatalErrorNr 0 gives true; the same with a
        /// nonzero FatalErrorNr gives false.
        /// </summary>
        public virtual bool AutomRecalcWithTypeSelection()
        {
            if ((Input.ModePAR || Input.ModeEER ||
                (Input.ModulID == enModulID.CO2Prozesskuehler && (!Input.CO2EjectorEnabled || Input.SystemDesign == enSystemDesign.CO2GustavLorentzen))
               ) && Input.Flags_PreselCapa && Output != null && Output.FatalErrorNr == 0)
            {
                // Recalc with Compressor Input                
                return true;
            }
            return false;
        }
        /// <summary>
        /// Assembles the package input for one operating point. It starts from Input.Flags with bit
        /// 28 added and the liquid temperatures. Each subcooling method then sets its own method
        /// code (Standard 0, externalSC 1, innerHtEx 2, ECO 0), bit 5 and the TM value. The ifs are
        /// independent, but an enum value matches at most one of them.
        /// </summary>
        public virtual WBCFG_Package_Input CalculatePAR_Input(int circle, int oppoint)
        {
            var pack = new WBCFG_Package_Input();

            pack.i_Flags = Input.Flags;
            pack.i_Flags |= 1 << 28; // korrektur der calor/selecta temperaturanzeige

            pack.i_TL = Input.TempLiquid;
            // This converted TM value stays in place for any subcooling method not handled below,
            // and for ECO modes without a case.
            pack.i_TM = Converter.TMDLLNo(Input);
            pack.i_TLC = Input.TempLiquidSubc;
            if(Input.SubcMethod == enSubcMethod.Standard)
            {
                // Standard clears bit 5 and zeroes the method and TM; TL and TLC keep their Input
                // values.
                pack.i_Flags &= ~(1 << 5);
                pack.i_Method = 0;
                pack.i_TM = 0;
            }

            if (Input.SubcMethod == enSubcMethod.externalSC)
            {
                pack.i_Flags |= 1 << 5;
                pack.i_Method = 1;
                // TM is 0 for LiquidTempSC and 1 for every other liquid-temperature mode.
                pack.i_TM = Input.LiqTempSubcMode != enLiqTempSubcMode.LiquidTempSC ? 1 : 0;
            }

            if (Input.SubcMethod == enSubcMethod.innerHtEx)
            {
                pack.i_Flags |= 1 << 5;
                pack.i_Method = 2;
                pack.i_TM = 0;
                // TLC is zeroed first, so it stays 0 when the interchange calculation returns a
                // negative code or throws.
                pack.i_TLC = 0;

                // The interchange is calculated for the same operating point as this package.
                WBCFG_Interchange ics = new WBCFG_Interchange(input, oppoint);
                try
                {
                    if (ics.Invoke(false) >= 0)
                    {
                        pack.i_TLC = ics.Output.o_TL2; // no min value check because of Hp mode (35kW/25kW restriction)
                    }
                }
                catch // just ignore error here 
                { }

                // Without useful superheat, bit 3 is set and TN fixed at 7.
                if (!Input.Flags_UsefulSuperheat)
                {
                    pack.i_Flags |= 1 << 3;
                    pack.i_TN = 7;
                }
            }

            // ECO sets bit 4, clears bit 5 and uses method 0. The TM value follows the
            // liquid-temperature mode: 0, 1 or 2.
            if (Input.SubcMethod == enSubcMethod.ECO)
            {
                pack.i_Flags |= 1 << 4;
                pack.i_Flags |= 1 << 4;
                pack.i_Flags &= ~(1 << 5);
                pack.i_Method = 0;
                switch (input.LiqTempSubcMode)
                {
                    case enLiqTempSubcMode.LiquidTempSC:
                        pack.i_TM = 0;
                        break;
                    case enLiqTempSubcMode.LiquidSubcSC:
                        pack.i_TM = 1;
                        break;
                    case enLiqTempSubcMode.HSCS_DeltaTEco:
                        pack.i_TM = 2;
                        break;
                }
                // In EER mode TM is forced to 2 whatever the switch chose.
                if (Input.ModeEER) pack.i_TM = 2;
            }
            return pack;
        }

    }
}
