// Stand-in for the CLSTDLLWrpr evaporator calculation wrapper (CSTDLLWrpr session calls used by
// GalriRio.SQD_Design). CalcEvap rates shell-and-tube evaporators with a plain heat balance:
// brine duty Q = V * rho * cp * (Tin - Tout), LMTD against the dew temperature, and a model's
// capacity U * A * LMTD from its tube count (from the shell diameter) and tube length. Models are
// named "SQD" + shell diameter (mm) + tube length (dm) + bundle + "-" + baffles + "-" + distributor,
// e.g. SQD3503311-09-6037; the first 10 characters name the shell and the tubes; each rated model answers
// the keys of the input lists that its name encodes (shell 350, tube length 3343, bundle 11,
// baffles 9, distributor 6037), so that a model chosen from the results is rated again.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CLSTDLLWrpr
{
    public static class Global
    {
        public static class STGenConst
        {
            /// <summary>Marker the callers send for an input that is not set.</summary>
            public const double NotSet = -1E+35f;
        }
    }

    public class CSTDLLWrpr
    {
        private string swVersion = "";
        private string dbPath = "";
        private int applicationType;

        public void OpenSTCalcSession(string sSWVersion, ref string sProfile, ref long Ax)
        {
            swVersion = sSWVersion ?? "";
            sProfile = swVersion;
            Ax = 0;
        }

        public void OpenSTCalcDB(int isExistingTable, string dbFilePath, ref string sProfile, ref long Ax)
        {
            dbPath = dbFilePath ?? "";
            sProfile = swVersion;
            Ax = 0;
        }

        public void SetApplicationType(int appType, ref string sProfile, ref long Ax)
        {
            applicationType = appType;
            sProfile = swVersion;
            Ax = 0;
        }

        public void CloseSTSession(ref string sReturn, ref long nReturn)
        {
            sReturn = swVersion;
            nReturn = 0;
        }

        private static bool IsSet(double v) => v > -1E+30;

        public void CalcEvap(CEvapIn input, ref List<CEvapOutStr> outputs, ref string sProfile, ref long Ax, ref int nRet)
        {
            outputs = new List<CEvapOutStr>();
            double cp = IsSet(input.BrineSpecHeat) && input.BrineSpecHeat > 0 ? input.BrineSpecHeat : 4.186 - 0.02 * Math.Max(0, input.BrineConc);
            double rho = IsSet(input.BrineDens) && input.BrineDens > 0 ? input.BrineDens : 1000 + 1.5 * Math.Max(0, input.BrineConc);
            double te = IsSet(input.TeDew) ? input.TeDew : 0;

            double tin = input.BrineInTemp, tout = input.BrineOutTemp, flow = input.BrineFlowRate, q = input.NomCapacity;
            // Three of capacity (W), volume flow (m3/s), inlet and outlet temperature give the fourth.
            if (!IsSet(q) && IsSet(flow) && IsSet(tin) && IsSet(tout)) q = flow * rho * cp * 1000 * (tin - tout);
            else if (!IsSet(flow) && IsSet(q) && IsSet(tin) && IsSet(tout) && tin != tout) flow = q / (rho * cp * 1000 * (tin - tout));
            else if (!IsSet(tin) && IsSet(q) && IsSet(flow) && IsSet(tout) && flow > 0) tin = tout + q / (flow * rho * cp * 1000);
            else if (!IsSet(tout) && IsSet(q) && IsSet(flow) && IsSet(tin) && flow > 0) tout = tin - q / (flow * rho * cp * 1000);

            if (!IsSet(q) || !IsSet(flow) || !IsSet(tin) || !IsSet(tout) || tout <= te || tin <= tout || q <= 0)
            {
                nRet = 1;
                Ax = 1;
                sProfile = "Brine side not determined: inlet above outlet above evaporating temperature is required";
                return;
            }

            double lmtd = ((tin - te) - (tout - te)) / Math.Log((tin - te) / (tout - te));
            double fouling = Math.Max(0, IsSet(input.FoulingFactorShell) ? input.FoulingFactorShell : 0) + Math.Max(0, IsSet(input.FoulingFactorTube) ? input.FoulingFactorTube : 0);
            double u = 1.0 / (1.0 / 1500.0 + fouling);
            double circuits = Math.Max(1, ParseOr(input.sNCircuits, 1));
            double refMassFlow = q / 180000.0;
            double dpBrine = 0;

            // Selection ("ALL"): per shell size the shortest tube length that reaches the duty (the
            // longest when none does). A given model is rated as its name says. Tube lengths in mm.
            var models = new List<(string Name, int Tubes, double TubeLength)>();
            if (input.Model == "ALL" || string.IsNullOrEmpty(input.Model))
            {
                string suffix = Digits(input.sNRowsC, "11", 2) + "-" + Digits(input.sBaffles, "9", 2) + "-" + Digits(input.sDist, "6037", 4);
                foreach (int shell in ShellSizes)
                {
                    if (IsNumber(input.sShell) && ParseOr(input.sShell, 0) != shell) continue;
                    int tubes = Tubes(shell);
                    double length = 0;
                    foreach (double mm in TubeLengths)
                    {
                        if (IsNumber(input.sTLength) && ParseOr(input.sTLength, 0) != mm) continue;
                        length = mm;
                        if (u * tubes * Math.PI * 0.016 * length / 1000 * lmtd >= q) break;
                    }
                    if (length > 0) models.Add(("SQD" + shell + Math.Round(length / 100).ToString("00") + suffix, tubes, length));
                }
            }
            else if (input.Model.Length >= 8 && input.Model.StartsWith("SQD") && int.TryParse(input.Model.Substring(3, 3), out int shellSize) && shellSize > 0)
            {
                double code = ParseOr(input.Model.Substring(6, 2), 0);
                double mm = Array.Find(TubeLengths, l => Math.Round(l / 100) == code);
                models.Add((input.Model, Tubes(shellSize), mm > 0 ? mm : ParseOr(input.sTLength, 2400)));
            }
            if (models.Count == 0)
            {
                nRet = 2;
                Ax = nRet;
                sProfile = "Evaporator model not found";
                return;
            }

            foreach (var (model, tubes, tubeLengthMm) in models)
            {
                double tubeLength = tubeLengthMm / 1000;
                // The keys of the input lists (shell, tube length, bundle, baffles, distributor) that the name encodes.
                string[] parts = (model + "--").Split('-');
                double area = tubes * Math.PI * 0.016 * tubeLength;
                double capacity = u * area * lmtd;
                double margin = (capacity / q - 1) * 100;
                if (margin < input.MinMargin || margin > input.MaxMargin)
                {
                    continue;
                }
                double vShell = flow / (0.25 * Math.PI * Math.Pow(0.002 * tubes, 2) + 1e-6);
                dpBrine = 2000 * vShell * vShell;
                outputs.Add(new CEvapOutStr
                {
                    strCFG = input.sCfg,
                    strSeries = input.Series,
                    strModel = model,
                    strErrLevel = "0",
                    strErrMsg = "",
                    strDelTime = "0",
                    strNomCapacity = F(q / 1000),
                    strMargin = F(margin),
                    strBrineFlowRate = F(flow * 3600),
                    strBrineInTemp = F(tin),
                    strBrineOutTemp = F(tout),
                    strBrineDp = F(dpBrine / 1000),
                    strBrineSpecHeat = F(cp),
                    strBrineTherCond = F(IsSet(input.BrineTherCond) ? input.BrineTherCond : 0.58),
                    strBrineDens = F(rho),
                    strBrineDynVisc = F(IsSet(input.BrineDynVisc) ? input.BrineDynVisc : 0.0015),
                    strBrineFreezP = F(IsSet(input.BrineFreezP) ? input.BrineFreezP : -0.5 * Math.Max(0, input.BrineConc)),
                    strRefMassFlow = F(refMassFlow),
                    strRefDp = F(5 * refMassFlow / circuits * tubeLength),
                    strRefDpNoDist = F(4 * refMassFlow / circuits * tubeLength),
                    strRefDpDist = F(1 * refMassFlow / circuits * tubeLength),
                    strRefDpCondExpV = F(0.5 * refMassFlow),
                    strTeDewCalc = F(tout - (tout - te) * capacity / Math.Max(capacity, q)),
                    strTeDewCalcOHC = F(te),
                    strTeStart = F(te - 0.5),
                    strTRefOut = F(te + (IsSet(input.Superheat) ? input.Superheat : 5)),
                    strTRefInDist = F(te + 0.5),
                    strT_ExpV_In = F((IsSet(input.TCbub) ? input.TCbub : 40) - (IsSet(input.SubC) ? input.SubC : 0)),
                    strXRefInDist = F(0.25),
                    strVaporInQuality = F(0.25),
                    strPsat = F(1 + 0.04 * (te + 40)),
                    strLMTD = F(lmtd),
                    strMeanHTC = F(u),
                    strHF = F(q / area),
                    strHTSExtSmooth = F(area),
                    strGRef = F(refMassFlow / (tubes * 0.25 * Math.PI * 0.012 * 0.012)),
                    strVRefOut = F(refMassFlow / 20 / circuits),
                    strVRefVapor = F(refMassFlow / 25 / circuits),
                    strVShellCross = F(vShell),
                    strVShellNozzle = F(vShell * 1.5),
                    strVShellWindow = F(vShell * 1.2),
                    strReShellCross = F(vShell * 0.02 * rho / 0.0015),
                    strMinVFRShell = F(flow * 3600 * 0.5),
                    strMaxVFRShell = F(flow * 3600 * 2),
                    strMinRMFRCirc = F(refMassFlow / circuits * 0.3),
                    strShellIDE = model.Substring(3, 3),
                    strTubeLength = tubeLengthMm.ToString(CultureInfo.InvariantCulture),
                    strTubeL = F(tubeLength),
                    strTubeMat = input.TubeMat,
                    strNTubes = tubes.ToString(CultureInfo.CurrentCulture),
                    strNRowsC = parts[0].Length > 8 ? parts[0].Substring(8) : "",
                    strBaffles = ((int)ParseOr(parts[1], 0)).ToString(CultureInfo.InvariantCulture),
                    strDist = parts[2],
                });
            }

            nRet = outputs.Count > 0 ? 0 : 2;
            Ax = nRet;
            sProfile = nRet == 0 ? swVersion : "No evaporator model within the margin limits";
        }

        private static readonly int[] ShellSizes = { 150, 200, 250, 300, 350, 400, 450, 500 };
        private static readonly double[] TubeLengths = { 1843, 2243, 2543, 2793, 3048, 3343, 3643, 3943 };

        // Tubes of 16 mm that fit a shell of the given inner diameter in mm.
        private static int Tubes(int shell) => (int)Math.Round(0.9 * Math.Pow(shell / 16.0, 2));

        private static bool IsNumber(string text) => ParseOr(text, 0) > 0;

        // A numeric option with leading zeros, or the fallback when the option is "ALL" or empty.
        private static string Digits(string text, string fallback, int width) =>
            ((int)ParseOr(text, ParseOr(fallback, 0))).ToString(new string('0', width), CultureInfo.InvariantCulture);

        private static double ParseOr(string text, double fallback)
        {
            double v;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v) && v > 0 ? v : fallback;
        }

        private static string F(double v) => v.ToString("0.###", CultureInfo.CurrentCulture);
    }
}
