/*
 * Builds data for LOT sheets, exports calculation results as CSV-style text, and fills a capacity
 * table over a grid of operating temperatures. Every method here works through the shared Input
 * and Output objects: it writes settings into Input, runs a calculation, then reads the figures
 * back from Output. CalculateLOT loops over compressor/refrigerant pairs. For each pair it runs
 * CalculateSEPR twice, once at -10 and once at -35 evaporating temperature, and hands the
 * collected sheet data to event subscribers, which do the actual PDF work. CSVExportResult only
 * formats what an earlier calculation left in Output. CalculateCapTab calls an overridable
 * per-point method for each grid cell and then turns the results into string rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
    {
        /// <summary>
        /// Returns an empty string when every pair was processed, or a message otherwise. The
        /// checks run in order and each one overwrites res, so the last failing check decides the
        /// message. For example, an empty fpath together with an empty refrigerant list returns
        /// "Error: no refrigerants found". The Input settings written here are not restored
        /// afterwards.
        /// </summary>
        public string CalculateLOT(bool multi, string fpath)
        {
            string res = "";

            // Forces SEPR mode with five operating points; the five entries Data[0] to Data[4] are
            // filled later from the result matrix. These values stay in Input after the method
            // returns.
            Input.CalcMethod = enCalcMethod.SEPR;
            Input.CapReg = 1000;
            Input.LimitTrigger_CapReg = 1000;
            Input.Flags_PreselCapa = false;
            Input.ModeEER = true;
            Input.NumbOfOpPoints = 5;
            // Only the stepless series gets the external frequency-converter settings; other
            // series keep whatever FC values Input already holds.
            if (Input.Series == enSeries.Stepless_SEMiAB)
            {
                Input.FCMotorFrequence = 87;
                Input.FCPowerFrequence = 50;
                Input.FCType = enFCType.External;
                Input.FCVoltage = 400;
                Input.OpMode = enOpMode.Standard;
            }

            if (string.IsNullOrEmpty(fpath))
            {
                res = "Error: select path";
            }

            List<string> compressorList = new List<string>();
            if (!Input.Flags_PreselCapa)
            {
                // In multi mode every compressor type with a non-empty name is collected;
                // otherwise only the currently selected Input.ComprType is used.
                if (multi)
                {
                    var oCompType = GetComprList();
                    if (oCompType.ErrorCode == 0)
                    {
                        foreach (var td in oCompType.Data)
                        {
                            if (!string.IsNullOrEmpty(td.type))
                            {
                                compressorList.Add(td.type);
                            }
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Input.ComprType))
                    {
                        compressorList.Add(Input.ComprType);
                    }
                }
                if (compressorList.Count < 1)
                {
                    res = "Error: no types found";
                }
            }
            else
            {
                res = "Please select a compressor type";
            }

            List<enRef> refList = new List<enRef>();
            // In multi mode every listed refrigerant except undefined and other is collected;
            // otherwise only the current Input.Refrigerant is used, provided it is defined.
            if (multi)
            {
                var oRef = GetRefrigerantsList(false);
                if (oRef.ErrorCode == 0)
                {
                    foreach (var rd in oRef.Data)
                    {
                        if (rd.type != enRef.undefined && rd.type != enRef.other)
                        {
                            refList.Add(rd.type);
                        }
                    }
                }
            }
            else if (Input.Refrigerant != enRef.undefined)
            {
                refList.Add(Input.Refrigerant);
            }
            if (refList.Count < 1)
            {
                res = "Error: no refrigerants found";
            }

            // Calculation runs only when none of the checks above produced a message.
            if (string.IsNullOrEmpty(res))
            {
                foreach (var compType in compressorList)
                {
                    // In single mode all sheets go to fpath itself. In multi mode each compressor
                    // type gets its own file, and slashes in the type name become underscores so
                    // the name cannot create subfolders. For example, type "A/B" becomes fpath +
                    // "/A_B.pdf".
                    string lotPath = fpath;
                    if (multi)
                    {
                        lotPath = fpath + "/" + compType.Replace("/", "_") + ".pdf";
                        // BeginLotPdfEvent carries no sheet data and marks the start of one file.
                        // If a subscriber sets Cancel, the whole run stops at once.
                        if (BeginLotPdfEvent != null)
                        {
                            LotEventArgs leai = new LotEventArgs(null, lotPath, multi);
                            BeginLotPdfEvent(this, leai);
                            if (leai.Cancel) { return "Error: canceled"; }
                        }
                    }

                    // Refrigerants that this compressor does not list in cdata.Refr are skipped,
                    // so no sheet and no CreateLotPdfEvent are produced for them.
                    ComprDataResult cdata = GetComprData(compType);

                    foreach (var refType in refList)
                    {
                        if (cdata.Refr.Contains(refType))
                        {
                            // CalculateSEPR reads its inputs from Input, so the current pair must
                            // be written there before each run.
                            Input.ModeEER = true;
                            Input.ComprType = compType;
                            Input.Refrigerant = refType;

                            // Hint3 is cleared per pair so that flags from a previous pair do not
                            // leak in; the -35 run later ORs its flags onto this value.
                            Output.Hint3 = 0;

                            // Model starts as the compressor type and is replaced by the matrix
                            // cell at row 3, column 2 whenever a run returns a usable matrix.
                            LotSheetData ldata = new LotSheetData
                            (
                                "LOT sheet",
                                Input.ComprType,
                                Input.Refrigerant.ToString(),
                                Input.Series == enSeries.Stepless_SEMiAB ? DataBase.Token("LOT_stepless", Options.Lang) : DataBase.Token("LOT_fixed", Options.Lang),
                                Converter.DblStr(0.25, Options.DecimalCharMode)
                            )
                            {
                                Model = compType
                            };

                            // for t0 = -10

                            for (int i = 0; i < Input.SelPerOpPoints.Count; i++)
                            {
                                // Each element is copied into a local, changed and stored back, so
                                // the list holds the new Temp0 whether its elements are structs or
                                // classes.
                                var o = Input.SelPerOpPoints[i];
                                o.Temp0 = -10.0;
                                Input.SelPerOpPoints[i] = o;
                            }
                            Input.UsageType = enUsageType.MediumTemp;
                            // For TechnicalModul_Housing the -10 calculation is skipped.
                            // Output.ResMatrix then holds whatever an earlier calculation left in
                            // it.
                            if (Input.ModulID != enModulID.TechnicalModul_Housing)
                            {
                                CalculateSEPR();
                            }

                            ResultMatrix r = Output.ResMatrix;

                            string Capacity_text = DataBase.Token("GLOB_KLeis", Options.Lang);
                            string Power_text = DataBase.Token("GLOB_LAufn", Options.Lang);
                            string COP_text = DataBase.Token("GLOB_LZ", Options.Lang);
                            // These defaults are replaced in both branches below; they only matter
                            // for the declared types.
                            var data5 = ldata.SeprResult[0];
                            var data35 = ldata.SeprResult[1];
                            // A usable result needs at least 10 matrix rows. Rows are found by
                            // comparing column 1 with localized token text, so the labels must be
                            // in the Options.Lang language.
                            if (r != null && r.Mx.Count >= 10)
                            {
                                var r_Capacity = r.Mx.FirstOrDefault(x => x[1].Text1 == Capacity_text);
                                var r_Power = r.Mx.FirstOrDefault(x => x[1].Text1 == Power_text);
                                var r_COP = r.Mx.FirstOrDefault(x => x[1].Text1 == COP_text);
                                // The under-5 kW flag comes from the first result's Capacity of
                                // the medium-temperature run and is not recomputed at -35.
                                ldata.lower5kW = Output.CalcResList[0].Capacity < 5;
                                ldata.series = Input.Series;
                                // Math.Round with no mode rounds halves to even, so an annual
                                // consumption of 1234.5 is shown as "1234".
                                data5 = new SeprData("-10", Math.Round(Output.AnnualPowerConsum).ToString(), Output.EERCoeff_s);
                                ldata.Model = r.Mx[3][2].Text1;
                                // Matrix columns 2, 4, 7, 10 and 13 hold the five operating
                                // points. A short row leaves the later points empty: a row of 8
                                // cells fills points 0 to 2 and leaves points 3 and 4 as "".
                                data5.Data[0].P = r_Capacity.Count > 2 ? r_Capacity[2].Text1 : "";
                                data5.Data[1].P = r_Capacity.Count > 4 ? r_Capacity[4].Text1 : "";
                                data5.Data[2].P = r_Capacity.Count > 7 ? r_Capacity[7].Text1 : "";
                                data5.Data[3].P = r_Capacity.Count > 10 ? r_Capacity[10].Text1 : "";
                                data5.Data[4].P = r_Capacity.Count > 13 ? r_Capacity[13].Text1 : "";
                                data5.Data[0].D = r_Power.Count > 2 ? r_Power[2].Text1 : "";
                                data5.Data[1].D = r_Power.Count > 4 ? r_Power[4].Text1 : "";
                                data5.Data[2].D = r_Power.Count > 7 ? r_Power[7].Text1 : "";
                                data5.Data[3].D = r_Power.Count > 10 ? r_Power[10].Text1 : "";
                                data5.Data[4].D = r_Power.Count > 13 ? r_Power[13].Text1 : "";
                                data5.Data[0].COP = r_COP.Count > 2 ? r_COP[2].Text1 : "";
                                data5.Data[1].COP = r_COP.Count > 4 ? r_COP[4].Text1 : "";
                                data5.Data[2].COP = r_COP.Count > 7 ? r_COP[7].Text1 : "";
                                data5.Data[3].COP = r_COP.Count > 10 ? r_COP[10].Text1 : "";
                                data5.Data[4].COP = r_COP.Count > 13 ? r_COP[13].Text1 : "";
                            }
                            else
                            {
                                // Without a usable matrix all fields are blank, except that a
                                // nonzero FatalErrorNr appears in the first capacity cell. For
                                // example, 12 gives "Error: 12".
                                data5 = new SeprData("-10", "", "");
                                data5.Data[0].P = Output.FatalErrorNr == 0 ? "" : string.Format("Error: {0}", Output.FatalErrorNr);
                                data5.Data[1].P = "";
                                data5.Data[2].P = "";
                                data5.Data[3].P = "";
                                data5.Data[4].P = "";
                                data5.Data[0].D = "";
                                data5.Data[1].D = "";
                                data5.Data[2].D = "";
                                data5.Data[3].D = "";
                                data5.Data[4].D = "";
                                data5.Data[0].COP = "";
                                data5.Data[1].COP = "";
                                data5.Data[2].COP = "";
                                data5.Data[3].COP = "";
                                data5.Data[4].COP = "";
                            }
                            ldata.SeprResult[0] = data5;

                            // for t0 = -35

                            List<double> tamb = new List<double>();
                            for (int i = 0; i < Input.SelPerOpPoints.Count; i++)
                            {
                                var o = Input.SelPerOpPoints[i];
                                o.Temp0 = -35.0;
                                tamb.Add(o.TempCA);
                                Input.SelPerOpPoints[i] = o;
                            }
                            Input.UsageType = enUsageType.LowTemp;

                            // The flags from the -10 run are saved and ORed back after the -35
                            // run, so a bit set in either run is kept. This run happens even for
                            // TechnicalModul_Housing.
                            int hint3 = Output.Hint3;
                            CalculateSEPR();
                            Output.Hint3 |= hint3;

                            // TempCA is only ever raised back to its recorded value. For example,
                            // a recorded 32 that came back as 30 becomes 32 again, while a value
                            // of 35 is left as it is.
                            for (int i = 0; i < Input.SelPerOpPoints.Count; i++)
                            {
                                var o = Input.SelPerOpPoints[i];
                                if (o.TempCA < tamb[i])
                                {
                                    o.TempCA = tamb[i];
                                    Input.SelPerOpPoints[i] = o;
                                }
                            }

                            r = Output.ResMatrix;
                            if (r != null && r.Mx.Count >= 10)
                            {
                                var r_Capacity = r.Mx.FirstOrDefault(x => x[1].Text1 == Capacity_text);
                                var r_Power = r.Mx.FirstOrDefault(x => x[1].Text1 == Power_text);
                                var r_COP = r.Mx.FirstOrDefault(x => x[1].Text1 == COP_text);
                                data35 = new SeprData("-35", Math.Round(Output.AnnualPowerConsum).ToString(), Output.EERCoeff_s);
                                ldata.Model = r.Mx[3][2].Text1;
                                data35.Data[0].P = r_Capacity.Count > 2 ? r_Capacity[2].Text1 : "";
                                data35.Data[1].P = r_Capacity.Count > 4 ? r_Capacity[4].Text1 : "";
                                data35.Data[2].P = r_Capacity.Count > 7 ? r_Capacity[7].Text1 : "";
                                data35.Data[3].P = r_Capacity.Count > 10 ? r_Capacity[10].Text1 : "";
                                data35.Data[4].P = r_Capacity.Count > 13 ? r_Capacity[13].Text1 : "";
                                data35.Data[0].D = r_Power.Count > 2 ? r_Power[2].Text1 : "";
                                data35.Data[1].D = r_Power.Count > 4 ? r_Power[4].Text1 : "";
                                data35.Data[2].D = r_Power.Count > 7 ? r_Power[7].Text1 : "";
                                data35.Data[3].D = r_Power.Count > 10 ? r_Power[10].Text1 : "";
                                data35.Data[4].D = r_Power.Count > 13 ? r_Power[13].Text1 : "";
                                data35.Data[0].COP = r_COP.Count > 2 ? r_COP[2].Text1 : "";
                                data35.Data[1].COP = r_COP.Count > 4 ? r_COP[4].Text1 : "";
                                data35.Data[2].COP = r_COP.Count > 7 ? r_COP[7].Text1 : "";
                                data35.Data[3].COP = r_COP.Count > 10 ? r_COP[10].Text1 : "";
                                data35.Data[4].COP = r_COP.Count > 13 ? r_COP[13].Text1 : "";
                            }
                            else
                            {
                                data35 = new SeprData("-35", "", "");
                                // In this branch only FatalErrorNr -31 leaves the first cell
                                // blank. Any other value, zero included, is shown, so 0 gives
                                // "Error: 0".
                                data35.Data[0].P = Output.FatalErrorNr == -31 ? "" : string.Format("Error: {0}", Output.FatalErrorNr);
                                data35.Data[1].P = "";
                                data35.Data[2].P = "";
                                data35.Data[3].P = "";
                                data35.Data[4].P = "";
                                data35.Data[0].D = "";
                                data35.Data[1].D = "";
                                data35.Data[2].D = "";
                                data35.Data[3].D = "";
                                data35.Data[4].D = "";
                                data35.Data[0].COP = "";
                                data35.Data[1].COP = "";
                                data35.Data[2].COP = "";
                                data35.Data[3].COP = "";
                                data35.Data[4].COP = "";
                            }
                            ldata.SeprResult[1] = data35;

                            // CreateLotPdfEvent fires once per supported pair with the filled
                            // sheet data, in both single and multi mode. Cancel returns at once
                            // and skips EndLotPdfEvent.
                            if (CreateLotPdfEvent != null)
                            {
                                LotEventArgs leai = new LotEventArgs(ldata, lotPath, multi);
                                CreateLotPdfEvent(this, leai);
                                if (leai.Cancel) { return "Error: canceled"; }
                            }
                        }
                    }
                    // EndLotPdfEvent fires once per compressor type in multi mode, after all of
                    // its refrigerants have been handled, and it fires even when the type produced
                    // no sheets.
                    if (multi)
                    {
                        if (EndLotPdfEvent != null)
                        {
                            LotEventArgs leai = new LotEventArgs(null, lotPath, multi);
                            EndLotPdfEvent(this, leai);
                            if (leai.Cancel) { return "Error: canceled"; }
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Raised by CalculateLOT for each compressor/refrigerant pair with the filled
        /// LotSheetData. Setting Cancel in the handler aborts the whole run.
        /// </summary>
        public event EventHandler<LotEventArgs> CreateLotPdfEvent;
        /// <summary>
        /// Raised only in multi mode, before a compressor type's file, with null sheet data.
        /// </summary>
        public event EventHandler<LotEventArgs> BeginLotPdfEvent;
        /// <summary>
        /// Raised only in multi mode, after a compressor type's file, with null sheet data.
        /// </summary>
        public event EventHandler<LotEventArgs> EndLotPdfEvent;

        /// <summary>
        /// Assembles the export text in sections: a header, preset properties, the result table if
        /// tableDownload is set, and the polynomial coefficients if polynomDownload is set. It
        /// reads Output as left by a previous calculation and computes nothing itself except the
        /// polynomial.
        /// </summary>
        public virtual string CSVExportResult(DateTime? clientDate = null, bool tableDownload = false, bool polynomDownload = false)
        {
            StringBuilder bs = new StringBuilder();
            string sep = Options.CSVSeparator;
            
            Version version = GlobalOptions.ProjectVersion;
            // The timestamp uses invariant culture, so weekday and month names are English and the
            // time is on a 12-hour clock with AM/PM, whatever the UI language.
            DateTime dateTime = clientDate ?? DateTime.Now;
            string clientDateString = dateTime.ToString("dddd d. MMMM yyyy h:mm:ss tt", CultureInfo.InvariantCulture);

            string hline1 = "------------------------------------------------------------";
            string hline2 = "************************************************************";
            bs.AppendLine(hline2);
            bs.AppendLine("TORDALIO Software v" + version.Major.ToString() + "." + version.Minor.ToString()
                + "." + version.Build.ToString() + " rev" + version.Revision.ToString());
            bs.AppendLine("(c) " + dateTime.Year.ToString("####") + ", TORDALIO, Germany. " + DataBase.Token("Dat_Gew", Options.Lang));
            bs.AppendLine(clientDateString);

            bs.AppendLine(hline2);
            bs.AppendLine();

            string modulTitle = DataBase.Token(Utils.GetModuleTitle(Input.ModulID), Options.Lang);
            string headerLine = DataBase.Token("GLOB_VrdAus", Options.Lang) + ": " + modulTitle;
            // The CSVExport module prints its title alone, without the leading result-label token.
            if (Input.ModulID == enModulID.CSVExport)
            {
                headerLine = modulTitle;
            }
            bs.AppendLine(headerLine);
            bs.AppendLine(hline1);
            if (Output.PresetProperties.Count > 0)
            {
                bs.AppendLine(DataBase.Token("Drk_Vorg", Options.Lang) + ":");
                bs.AppendLine();
                for (int i = 0; i < Output.PresetProperties.Count; i++)
                {
                    PresetProperties p = Output.PresetProperties[i];
                    // In the CSVExport module, labeled properties are written only when Special is
                    // "EXCEL"; unlabeled ones are always written.
                    if (Input.ModulID == enModulID.CSVExport && p.Special != "EXCEL" && !string.IsNullOrEmpty(p.Label))
                    {
                        continue;
                    }
                    // The label is followed by three separators so that values line up in the
                    // fourth column. Tabs inside the value become separators, so with ";" the
                    // value "a\tb" is written as "a;b".
                    bs.Append(p.Label + sep + sep + sep);
                    bs.Append(p.Value.Replace("\t", sep));
                    bs.AppendLine();
                }
                bs.AppendLine();
                bs.AppendLine(hline1);
            }
            if (tableDownload)
            {
                bs.AppendLine(DataBase.Token("PAR_Res", Options.Lang));
                bs.AppendLine();
                // The seasonal figure is written only in EER mode with a non-empty matrix, labeled
                // by calculation method. For a method not matched here, only blank lines are
                // added.
                if (Input.ModeEER && Output.ResMatrix.Mx.Count > 0)
                {
                    if (Input.CalcMethod == enCalcMethod.ESEER)
                    {
                        bs.Append("ESEER: " + sep + sep + sep + Output.EERCoeff_s);
                    }
                    if (Input.CalcMethod == enCalcMethod.IPLV)
                    {
                        bs.Append("IPLV: " + sep + sep + sep + Output.EERCoeff_s);
                    }
                    if (Input.CalcMethod == enCalcMethod.prEN14825)
                    {
                        bs.Append("ISEER: " + sep + sep + sep + Output.EERCoeff_s);
                    }
                    if (Input.CalcMethod == enCalcMethod.SEPR)
                    {
                        bs.Append("SEPR: " + sep + sep + sep + Output.EERCoeff_s);
                    }
                    bs.AppendLine();
                    if (Input.CalcMethod == enCalcMethod.SEPR)
                    {
                        // The "#" format rounds to a whole number, and for zero it yields an empty
                        // string.
                        bs.Append("P_annual: " + sep + sep + sep + Output.AnnualPowerConsum.ToString("#") + sep + " kW");
                    }
                    bs.AppendLine();
                    bs.AppendLine();
                }

                // Column 0 is never written, and column 1 gets an extra separator after it. Every
                // later cell always ends with a separator, even when its text is omitted, so the
                // columns stay aligned. With ";" and plain cells, a row [a, b, c] becomes
                // "b1;b2;;c1;c2;".
                foreach (List<ResultMatrixCell> row in Output.ResMatrix.Mx)
                {
                    int j = 0;
                    foreach (ResultMatrixCell cell in row)
                    {
                        if (j > 0)
                        {
                            // Text is written only for plain cells (no Special, no Image) or for
                            // the Special tags listed; any other cell contributes just its
                            // separator.
                            if ((cell.Special == string.Empty && cell.Image == string.Empty) || cell.Special == "EXCEL")
                            {
                                bs.Append(cell.Text1 + sep + cell.Text2);
                            }
                            if (cell.Special == "TYPVORG" || cell.Special == "OPNCLS" || cell.Special == "OPNCLS0")
                            {
                                bs.Append(cell.Text1 + sep + cell.Text2);
                            }
                            bs.Append(sep);
                        }
                        if (j == 1)
                        {
                            bs.Append(sep);
                        }
                        j++;
                    }
                    bs.AppendLine();
                }

                bs.AppendLine();
                // Custom heating-fluid properties are listed only for the CSVExport module. Units
                // follow Options.IpUnits.
                if (Input.ModulID == enModulID.CSVExport && Input.HeatingFluid == enHeatingFluid.Other)
                {
                    bs.AppendLine(hline1);
                    bs.AppendLine(DataBase.Token("labHeatFluid", Options.Lang) + " " + DataBase.Token("Drk_Vorg", Options.Lang) + ":");
                    bs.AppendLine();
                    bs.AppendLine(DataBase.Token("labFlName", Options.Lang) + sep + sep + sep + Input.HeatingFluidName);
                    bs.AppendLine(DataBase.Token("labDens", Options.Lang) + sep + sep + sep + Input.HeatingFluidDensity + " " + Converter.Units(GetUnitByTokenId("labDens"), Options.IpUnits));
                    bs.AppendLine(DataBase.Token("labSpecHeat", Options.Lang) + sep + sep + sep + Input.HeatingFluidSpecHeat + " " + Converter.Units(GetUnitByTokenId("labSpecHeat"), Options.IpUnits));
                    bs.AppendLine(DataBase.Token("labThermCond", Options.Lang) + sep + sep + sep + Input.HeatingFluidThermCond + " " + Converter.Units(GetUnitByTokenId("labThermCond"), Options.IpUnits));
                    bs.AppendLine(DataBase.Token("labDynVisc", Options.Lang) + sep + sep + sep + Input.HeatingFluidDynVisc + " " + Converter.Units(GetUnitByTokenId("labDynVisc"), Options.IpUnits));
                    bs.AppendLine(DataBase.Token("labFreezPoint", Options.Lang) + sep + sep + sep + Input.HeatingFluidFreezP + " " + Converter.Units(GetUnitByTokenId("labFreezPoint"), Options.IpUnits));
                    bs.AppendLine();
                }

                bs.AppendLine(hline1);
                // A fatal error replaces all hint and norm text, and it is appended without a line
                // break.
                if (Output.FatalErrorNr != 0)
                {
                    bs.Append(Output.FatalErrorTxt);
                }
                else if (Output.CalcResList.Count > 0)
                {
                    // Hints and norm texts come from the first result only, followed by the global
                    // norm texts and, when flagged, the non-fatal error texts.
                    foreach (string i in Output.CalcResList[0].HintTxt)
                    {
                        bs.AppendLine(i);
                    }
                    foreach (string i in Output.CalcResList[0].NormTxt)
                    {
                        bs.AppendLine(i);
                    }
                    foreach (string i in Output.NormTxt)
                    {
                        bs.AppendLine(i);
                    }
                    if (Output.NonFatalError)
                    {
                        foreach (string i in Output.NonFatalErrorTxt)
                        {
                            bs.AppendLine(i);
                        }
                    }
                }

                bs.AppendLine(hline1);
                bs.AppendLine();

                // For preselected capacity and for the housing and linear modules, the text ends
                // here, so the polynomial section is left out even when polynomDownload is true.
                // This applies only when tableDownload is set.
                if (Input.Flags_PreselCapa ||
                    Input.ModulID == enModulID.Housing ||
                    Input.ModulID == enModulID.HousingTempCond ||
                    Input.ModulID == enModulID.ProductLinearTempCond
                )
                {
                    return bs.ToString();
                }
            }

            if (polynomDownload)
            {
                // The polynomial is computed here, not read from Output. For R744 in
                // VELVORA_CO2transcr mode the second variable is the high pressure instead of the
                // condensing temperature, and the formula text and range line follow that choice.
                PolynomResult pr = CalculatePolynom();

                bs.AppendLine(DataBase.Token("Tab_Polynom", Options.Lang));
                if (Input.Refrigerant == enRef.R744 && Input.OpMode == enOpMode.VELVORA_CO2transcr)
                {
                    bs.AppendLine("y = c1 + c2*to + c3*p_HP + c4*to^2 + c5*to*p_HP + c6*p_HP^2 + c7*to^3 + c8*p_HP*to^2 + c9*to*p_HP^2 + c10*p_HP^3");
                }
                else
                {
                    bs.AppendLine("y = c1 + c2*to + c3*tc + c4*to^2 + c5*to*tc + c6*tc^2 + c7*to^3 + c8*tc*to^2 + c9*to*tc^2 + c10*tc^3");
                }
                bs.AppendLine();
                bs.AppendLine(DataBase.Token("Tab_Koeff", Options.Lang));
                // The header row starts with a separator so that c1 to c10 sit above the
                // coefficient columns, which follow each row label.
                bs.AppendLine(sep + "c1" + sep + "c2" + sep + "c3" + sep + "c4" + sep + "c5" + sep + "c6" + sep + "c7" + sep + "c8" + sep + "c9" + sep + "c10");
                // A negative Error replaces all four coefficient rows with the error text.
                if (pr.Error < 0)
                {
                    bs.AppendLine();
                    bs.AppendLine(pr.ErrorText);
                    bs.AppendLine();
                }
                else
                {
                    // Each row is the label with its unit, then every coefficient followed by a
                    // separator. Converter.DblStr follows Options.DecimalCharMode.
                    bs.Append("Q [" + Units(enUnits.W) + "]" + sep);
                    foreach (var x in pr.CoefQ)
                    {
                        bs.Append(Converter.DblStr(x, Options.DecimalCharMode, true) + sep);
                    }
                    bs.AppendLine();
                    bs.Append("P [" + Units(enUnits.Pe2) + "]" + sep);
                    foreach (var x in pr.CoefP)
                    {
                        bs.Append(Converter.DblStr(x, Options.DecimalCharMode, true) + sep);
                    }
                    bs.AppendLine();
                    bs.Append("m [" + Units(enUnits.m) + "]" + sep);
                    foreach (var x in pr.CoefM)
                    {
                        bs.Append(Converter.DblStr(x, Options.DecimalCharMode, true) + sep);
                    }
                    bs.AppendLine();
                    bs.Append("I [" + Units(enUnits.I) + "]" + sep);
                    foreach (var x in pr.CoefI)
                    {
                        bs.Append(Converter.DblStr(x, Options.DecimalCharMode, true) + sep);
                    }
                    bs.AppendLine();
                }
                bs.AppendLine();
                bs.AppendLine(hline1);

                bs.AppendLine(DataBase.Token("Tab_PolyGueltig", Options.Lang));
                bs.AppendLine(GetRangeOfPolynomials("GLOB_TTo", pr.TOmin, pr.TOmax, sep, enUnits.T));
                if (Input.Refrigerant == enRef.R744 && Input.OpMode == enOpMode.VELVORA_CO2transcr)
                {
                    bs.AppendLine(GetRangeOfPolynomials("GLOB_Highpressure", pr.TCmin, pr.TCmax, sep, enUnits.pa));
                }
                else
                {
                    bs.AppendLine(GetRangeOfPolynomials("GLOB_TTc", pr.TCmin, pr.TCmax, sep, enUnits.T));
                }

                // Spec 1 and Spec 2 each add their own note token; any other Spec adds none. The
                // limits token is always appended.
                if (pr.Spec == 1)
                {
                    bs.AppendLine(DataBase.Token("Tab_PolyNoteEN", Options.Lang));
                }
                if (pr.Spec == 2)
                {
                    bs.AppendLine(DataBase.Token("Tab_PolyNoteARI", Options.Lang));
                }
                bs.AppendLine(DataBase.Token("TAB_GrzBeachten", Options.Lang));
                bs.AppendLine();
                bs.AppendLine(hline1);
                bs.AppendLine();
            }

            return bs.ToString();
        }

        /// <summary>
        /// Builds one validity-range line: the localized label and a colon, three separators, the
        /// lower value with its unit, a separator, "...", a separator, and the upper value with its
        /// unit. No space separates a number from its unit.
        /// </summary>
        private string GetRangeOfPolynomials(string token, double fromValue, double toValue, string sep, enUnits unit)
        {
            return DataBase.Token(token, Options.Lang) + ":" + sep + sep + sep + Converter.DblStr(fromValue, Options.DecimalCharMode) + Units(unit)
                + sep + "..." + sep + Converter.DblStr(toValue, Options.DecimalCharMode) + Units(unit);
        }
        /// <summary>
        /// CalculateCapTab calls this once per grid point, after setting Input.Temp0 and
        /// Input.TempCond. This base version returns a new, empty result.
        /// </summary>
        public virtual OpPointResult CalculateCapTab_myres()
        {
            return new OpPointResult();
        }
        /// <summary>
        /// Fills Output.CapTab with one row per condensing temperature and one result per
        /// evaporating temperature. It then converts them into Output.CapTabRes, indexed as
        /// [condensing row][requested result key][evaporating point].
        /// </summary>
        public virtual void CalculateCapTab()
        { 
            // Clearing Output first means the CapTab and CapTabRes lists below are filled from
            // empty rather than appended to old tables.
            Output.Clear();
            Input.Flags_BIM = Options.UserGroup == enUserGroup.BIM;
            Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;
            // The three operating temperatures are saved and restored after the grid. TempAmbient
            // is restored too, so a change made by the per-point calculation does not persist.
            double oldTemp0 = Input.Temp0;
            double oldTempCond = Input.TempCond;
            double oldTempAmbient = Input.TempAmbient;
            foreach (double t in Input.CapTab_TempCond)
            {
                CapTabRowResult crr = new CapTabRowResult();
                crr.Row.Clear();
                for (int i = 0; i < Input.CapTab_Temp0_Count; i++)
                {
                    // Evaporating temperatures go downward from the start value. With start 10,
                    // step 5 and count 4, the points are 10, 5, 0 and -5; a count of 0 gives empty
                    // rows.
                    double t0 = Input.CapTab_Temp0_Start - i * Input.CapTab_Temp0_Step;
                    Input.Temp0 = t0;
                    Input.TempCond = t;
                    OpPointResult cr = new OpPointResult();
                    // With a preselected capacity, an empty result is stored so that each row
                    // still has CapTab_Temp0_Count entries.
                    if (!Input.Flags_PreselCapa)
                    {
                        cr = CalculateCapTab_myres();
                    }
                    crr.Row.Add(cr);
                }
                Output.CapTab.Add(crr);
            }
            // Norm texts are gathered while Input still holds the last grid point, before the
            // saved temperatures are put back.
            Output.NormTxt = GetNormen();
            Input.Temp0 = oldTemp0;
            Input.TempCond = oldTempCond;
            Input.TempAmbient = oldTempAmbient;

            // Each requested result key becomes one row of strings holding one entry per
            // evaporating point.
            foreach (CapTabRowResult crr in Output.CapTab)
            {
                List<List<string>> rows = new List<List<string>>();
                foreach (string s in Input.CapTab_Results)
                {
                    List<string> row = new List<string>();
                    foreach (OpPointResult cr in crr.Row)
                    {
                        if (cr.ErrorNr == 0)
                        {
                            switch (s)
                            {
                                // Q, QN, QU, QH and QC are multiplied by 1000 before formatting;
                                // QA, QS and the other values are passed unchanged. TH and TL pass
                                // false as the third argument to ResDbl.
                                case "Q":
                                    row.Add(ResDbl(cr.Capacity * 1000, enUnits.undefined, true));
                                    break;
                                case "QN":
                                    row.Add(ResDbl(cr.CapacityStnd * 1000, enUnits.undefined, true));
                                    break;
                                case "QU":
                                    row.Add(ResDbl(cr.CapacityEvap * 1000, enUnits.undefined, true));
                                    break;
                                case "P":
                                    row.Add(ResDbl(cr.PowerConsum, enUnits.undefined, true));
                                    break;
                                case "I":
                                    row.Add(ResDbl(cr.CurrentConsum, enUnits.undefined, true));
                                    break;
                                case "QH":
                                    row.Add(ResDbl(cr.CapacityCondH * 1000, enUnits.undefined, true));
                                    break;
                                case "QC":
                                    row.Add(ResDbl(cr.CapacityCond * 1000, enUnits.undefined, true));
                                    break;
                                case "COP":
                                    row.Add(ResDbl(cr.COP, enUnits.undefined, true));
                                    break;
                                case "COPN":
                                    row.Add(ResDbl(cr.COPStnd, enUnits.undefined, true));
                                    break;
                                case "M":
                                    row.Add(ResDbl(cr.MassFlow, enUnits.undefined, true));
                                    break;
                                case "OP":
                                    row.Add(Converter.OpModeStr(cr.OpMode, Options.Lang));
                                    break;
                                case "TH":
                                    row.Add(ResDbl(cr.TempHotGas, enUnits.undefined, false));
                                    break;
                                case "MLP":
                                    row.Add(ResDbl(cr.MassFlowLow, enUnits.undefined, true));
                                    break;
                                // MHP and M both show MassFlow, while MLP shows MassFlowLow.
                                case "MHP":
                                    row.Add(ResDbl(cr.MassFlow, enUnits.undefined, true));
                                    break;
                                case "QA":
                                    row.Add(ResDbl(cr.CapacityAddc, enUnits.undefined, true));
                                    break;
                                case "TL":
                                    row.Add(ResDbl(cr.TempLiquid, enUnits.undefined, false));
                                    break;
                                case "PE":
                                    row.Add(ResDbl(cr.PressECO, enUnits.undefined, true));
                                    break;
                                case "QS":
                                    row.Add(ResDbl(cr.CapacitySubc, enUnits.undefined, true));
                                    break;
                                case "SP":
                                    row.Add(ResDbl(cr.ComprRPM, enUnits.undefined, true));
                                    break;
                                case "TC":
                                    row.Add(ResDbl(cr.TempCond, enUnits.undefined, true));
                                    break;
                                case "DTCU":
                                    row.Add(ResDbl(cr.TempLiquidSubc, enUnits.undefined, true));
                                    break;
                                case "PM":
                                    row.Add(ResDbl(cr.MiddlePress, enUnits.undefined, true));
                                    break;
                                // An unknown key adds nothing for successful points but a blank
                                // for failed ones, so such a row can be shorter than the others.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // For a failed point, the Q row shows " -- " and every other key shows
                            // a single space, which keeps the columns aligned.
                            if (s == "Q") row.Add(" -- "); else row.Add(" ");
                        }
                    }
                    rows.Add(row);
                }
                Output.CapTabRes.Add(rows);
            }

            // After the tables are built, the preset list is gathered and a CALC_CAPTAB entry is
            // written to the user history.
            GetPresetList();

            WriteUserHistory(enLoggingEvents.CALC_CAPTAB);
        }
    }
}
