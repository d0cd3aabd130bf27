using System;
using System.Collections.Generic;
using System.Linq;
using BelraNex;

namespace Tordalio
{
    /// <summary>
    /// State of a numeric input field: its value and shown text, unit, limits and whether it can
    /// be edited. Fields are editable unless a module disables them.
    /// </summary>
    public class EditResult
    {
        public double Value { get; set; }
        public string Text { get; set; } = "";
        public string Unit { get; set; } = "";
        public double Min { get; set; }
        public double Max { get; set; }
        public bool Enabled { get; set; } = true;
        public bool WarningAutoChange { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; } = "";

        public EditResult()
        {
        }

        public EditResult(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    /// <summary>
    /// State of a check box or radio input field.
    /// </summary>
    public class CheckResult
    {
        public bool Value { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public bool WarningAutoChange { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; } = "";
    }

    /// <summary>
    /// Result of a document request; the modules add nothing to it.
    /// </summary>
    public class GetDocResult
    {
    }

    /// <summary>
    /// Currents of a compressor motor as display texts.
    /// </summary>
    public class GetCurrentsResult
    {
        public string MaxContCurr { get; set; } = "";
        public string WorkCurr { get; set; } = "";
        public string StartCurr { get; set; } = "";
        public string RLA14 { get; set; } = "";
        public string RLA15 { get; set; } = "";
        public string WindRel { get; set; } = "";
        public string VoltRange { get; set; } = "";
    }

    /// <summary>
    /// One label/value line of the preset (input summary) table.
    /// </summary>
    public class PresetProperties
    {
        public string Label { get; set; } = "";
        public string Value { get; set; } = "";
        public string Special { get; set; } = "";
    }

    /// <summary>
    /// One cell of a result matrix: Text1 holds the value, Text2 its unit, Style the CSS class;
    /// Image, Link and Special mark pictures, links and cells with a special function (see
    /// ResultProperties). Every text starts empty.
    /// </summary>
    public class ResultMatrixCell
    {
        public string Text1 { get; set; } = "";
        public string Text2 { get; set; } = "";
        public string Style { get; set; } = "";
        public string Image { get; set; } = "";
        public string Link { get; set; } = "";
        public string Special { get; set; } = "";
        public string ButtonIcon { get; set; } = "";

        public ResultMatrixCell()
        {
        }

        public ResultMatrixCell(string text1, string text2, string style)
        {
            Text1 = text1;
            Text2 = text2;
            Style = style;
        }

        /// <summary>
        /// A number cell; decimals -1 picks the decimals from the size of the value.
        /// </summary>
        public ResultMatrixCell(double value, int decimals, enUnits unit, GlobalOptions options, string style)
        {
            Text1 = Converter.DblStr(value, options.DecimalCharMode, false, decimals);
            Text2 = Converter.Units(unit, options.IpUnits);
            Style = style;
        }

        /// <summary>
        /// Fills the cell with text, or with the formatted value when text is empty, and the unit.
        /// strips shows "--" without a unit instead, for values that do not apply.
        /// </summary>
        public void SetTexts(string text, double value, enUnits unit, GlobalOptions options, bool strips = false)
        {
            if (strips)
            {
                Text1 = "--";
                Text2 = "";
            }
            else
            {
                Text1 = string.IsNullOrEmpty(text) ? Converter.DblStr(value, options.DecimalCharMode) : text;
                Text2 = Converter.Units(unit, options.IpUnits);
            }
        }
    }

    /// <summary>
    /// Rows of result cells as shown in the result tables.
    /// </summary>
    public class ResultMatrix
    {
        private List<List<ResultMatrixCell>> mx = new List<List<ResultMatrixCell>>();
        public List<List<ResultMatrixCell>> Mx { get { return mx; } set { mx = value; } }
    }

    /// <summary>
    /// One row of the capacity table: the results for one condensing temperature.
    /// </summary>
    public class CapTabRowResult
    {
        private List<OpPointResult> row = new List<OpPointResult>();
        public List<OpPointResult> Row { get { return row; } set { row = value; } }
    }

    /// <summary>
    /// Result of one operating point, circle, compressor and capacity step.
    /// </summary>
    public class OpPointResult
    {
        public int OppointNo { get; set; }
        public int RecommOppointNo { get; set; }
        public int CircleNo { get; set; }
        public int ComprNo { get; set; }
        public int CRStepNo { get; set; }
        public int CapStepNo { get; set; }
        public string CRStep { get; set; } = "";
        public string CapStep { get; set; } = "";
        public enCO2Step Co2Step { get; set; } = enCO2Step.undefined;
        public string ComprType { get; set; } = "";
        public string ComprTypeInt { get; set; } = "";
        public string ComprTypeMC { get; set; } = "";
        public enOpMode OpMode { get; set; }
        public int ErrorNr { get; set; }
        public string ErrorTxt { get; set; } = "";
        public string ErrLevel { get; set; } = "";
        public int Hint1 { get; set; }
        public int Hint2 { get; set; }
        public int Hint3 { get; set; }
        private List<string> hintTxt = new List<string>();
        public List<string> HintTxt { get { return hintTxt; } set { hintTxt = value; } }
        private List<string> normTxt = new List<string>();
        public List<string> NormTxt { get { return normTxt; } set { normTxt = value; } }
        private List<string> warningMessages = new List<string>();
        public List<string> WarningMessages { get { return warningMessages; } set { warningMessages = value; } }
        public bool ShowAsercomCert { get; set; }
        public bool ShowResultOpened { get; set; }

        public double Capacity { get; set; }
        public double CapacityEvap { get; set; }
        public double CapacityEvapRatio { get; set; }
        public double CapacityCond { get; set; }
        public double CapacityCondH { get; set; }
        public double CapacityAddc { get; set; }
        public double CapacitySubc { get; set; }
        public double CapacityStnd { get; set; }
        public double CapacityMin { get; set; }
        public double CapacityMax { get; set; }
        public double CapacityRatio { get; set; }
        public double CapacityRequ { get; set; }
        public double HeatingCapacity { get; set; }
        public double PowerConsum { get; set; }
        public double PowerConsumFan { get; set; }
        public double CurrentConsum { get; set; }
        public double MaxWorkCurrent { get; set; }
        public double CosinusPhi { get; set; }
        public double COP { get; set; }
        public double COPStnd { get; set; }
        public double COPTotal { get; set; }
        public double EER { get; set; }
        public double MassFlow { get; set; }
        public double MassFlowECO { get; set; }
        public double MassFlowLow { get; set; }
        public double MassFlowFlash { get; set; }
        public double CO2_MCond { get; set; }
        public double CO2_MEvap { get; set; }
        public double DisplaceVol { get; set; }
        public double DisplaceVolHP { get; set; }
        public double CylinderVolume { get; set; }
        public double ComprRPM { get; set; }
        public double DrivingMotor { get; set; }
        public double MotorPulley { get; set; }
        public double Temp0 { get; set; }
        public double TempCond { get; set; }
        public double TempAmb { get; set; }
        public double TempCondAmb { get; set; }
        public double TempHotGas { get; set; }
        public double HGTempCooled { get; set; }
        public double TempLiquid { get; set; }
        public double TempLiquidSubc { get; set; }
        public double TempECO { get; set; }
        public double TempMidPress { get; set; }
        public double TempWaterOut { get; set; }
        public double TotalSuperheat { get; set; }
        public double PressECO { get; set; }
        public double MiddlePress { get; set; }
        public double OptimCondPress { get; set; }
        public double LiqInjectTemp { get; set; }
        public double LiqInjectPress { get; set; }
        public double OilCoolOutlTemp { get; set; }
        public double OilVolFlow { get; set; }
        public double Runtime { get; set; }
        public double VolFlow { get; set; }
        public double VolFlowMin { get; set; }
        public double VolFlowMax { get; set; }
        public double FlowSpeed { get; set; }
        public double FlowSpeedMax { get; set; }
        public double PressDrop { get; set; }
        public int PassCnt { get; set; }
        public int FCFrequence { get; set; }
        public double FCFrequenceMin { get; set; }
        public double FCFrequenceMax { get; set; }
        public int MotorID { get; set; }
        public int MotorVoltage { get; set; }
        public enMotorWindingType MotorDesign { get; set; }
        public string MotorCode { get; set; } = "";
        public string VoltageRange { get; set; } = "";
        public SACP_Design_Output_Data ACPData { get; set; }

        // Evaporator (SQD) values, kept as the texts the calculation delivers.
        public string EvapCapacity { get; set; } = "";
        public string BrineInTemp { get; set; } = "";
        public string BrineOutTemp { get; set; } = "";
        public string BrineFlowRate { get; set; } = "";
        public string BrineDp { get; set; } = "";
        public string RefDp { get; set; } = "";
        public string RefDpDist { get; set; } = "";
        public string RefDpNoDist { get; set; } = "";
        public string RefDpCondExpV { get; set; } = "";
        public string RefMassFlow { get; set; } = "";
        public string RefVaporVel { get; set; } = "";
        public string TRefOut { get; set; } = "";
        public string TRefInDist { get; set; } = "";
        public string xRefInDist { get; set; } = "";
        public string vRefOut { get; set; } = "";
        public string VaporInQuality { get; set; } = "";
        public string TeDewCalc { get; set; } = "";
        public string TeDewCalcOHC { get; set; } = "";
        public string TeStart { get; set; } = "";
        public string Psat { get; set; } = "";
        public string LMTD { get; set; } = "";
        public string MeanHTC { get; set; } = "";
        public string Margin { get; set; } = "";
        public string DelTime { get; set; } = "";
        public string ShellSize { get; set; } = "";
        public string ShellIde { get; set; } = "";
        public string BundelType { get; set; } = "";
        public string Ntubes { get; set; } = "";
        public string NRowsC { get; set; } = "";
        public string TubeL { get; set; } = "";
        public string TubeLength { get; set; } = "";
        public string TubeLengthInput { get; set; } = "";
        public string Baffles { get; set; } = "";
        public string sBaffles { get; set; } = "";
        public string Dist { get; set; } = "";
        public string CFG { get; set; } = "";
        public string GRef { get; set; } = "";
        public string HF { get; set; } = "";
        public string HTSExtSmooth { get; set; } = "";
        public string MinRMFRCirc { get; set; } = "";
        public string MinVFRShell { get; set; } = "";
        public string MaxVFRShell { get; set; } = "";
        public string ReShellCross { get; set; } = "";
        public string vShellCross { get; set; } = "";
        public string vShellNozzle { get; set; } = "";
        public string vWindow { get; set; } = "";

        /// <summary>
        /// Rebuilds HintTxt from the three hint masks, as AccResult does: each set bit i of Hint1,
        /// Hint2 and Hint3 gives the token "Mess_" + i, "Mess2_" + i and "Mess3_" + i.
        /// </summary>
        public void GetHintTxt(enLanguage lang)
        {
            hintTxt.Clear();
            AddHintTxt(Hint1, "Mess_", lang);
            AddHintTxt(Hint2, "Mess2_", lang);
            AddHintTxt(Hint3, "Mess3_", lang);
        }

        private void AddHintTxt(int hint, string prefix, enLanguage lang)
        {
            if (hint > 0)
            {
                for (int i = 1; i > 0; i = i << 1)
                {
                    if ((hint & i) != 0)
                    {
                        hintTxt.Add(DataBase.Token(prefix + i.ToString(), lang, null));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Everything a calculation produces: the results per operating point, the errors and hints,
    /// the tables built from them and the module specific design outputs.
    /// </summary>
    public class CalculationOutput
    {
        /// <summary>
        /// Number of entries of the per operating point error lists.
        /// </summary>
        public const int MaxOpPoints = 6;

        private List<OpPointResult> calcResList = new List<OpPointResult>();
        public List<OpPointResult> CalcResList { get { return calcResList; } set { calcResList = value; } }
        public int FatalErrorNr { get; set; }
        public string FatalErrorTxt { get; set; } = "";
        private List<int> fatalErrorNrOpPoint = new List<int>(new int[MaxOpPoints]);
        public List<int> FatalErrorNrOpPoint { get { return fatalErrorNrOpPoint; } set { fatalErrorNrOpPoint = value; } }
        private List<string> fatalErrorTxtOpPoint = Enumerable.Repeat("", MaxOpPoints).ToList();
        public List<string> FatalErrorTxtOpPoint { get { return fatalErrorTxtOpPoint; } set { fatalErrorTxtOpPoint = value; } }
        public bool NonFatalError { get; set; }
        private List<string> nonFatalErrorTxt = new List<string>();
        public List<string> NonFatalErrorTxt { get { return nonFatalErrorTxt; } set { nonFatalErrorTxt = value; } }
        public int Hint1 { get; set; }
        public int Hint2 { get; set; }
        public int Hint3 { get; set; }
        private List<string> normTxt = new List<string>();
        public List<string> NormTxt { get { return normTxt; } set { normTxt = value; } }

        private List<PresetProperties> presetProperties = new List<PresetProperties>();
        public List<PresetProperties> PresetProperties { get { return presetProperties; } set { presetProperties = value; } }
        private ResultMatrix resMatrix = new ResultMatrix();
        public ResultMatrix ResMatrix { get { return resMatrix; } set { resMatrix = value; } }
        private ResultMatrix resMatrixOvw = new ResultMatrix();
        public ResultMatrix ResMatrixOvw { get { return resMatrixOvw; } set { resMatrixOvw = value; } }
        public string ResultView { get; set; } = "";

        private List<CapTabRowResult> capTab = new List<CapTabRowResult>();
        public List<CapTabRowResult> CapTab { get { return capTab; } set { capTab = value; } }
        private List<List<List<string>>> capTabRes = new List<List<List<string>>>();
        public List<List<List<string>>> CapTabRes { get { return capTabRes; } set { capTabRes = value; } }

        public double EERCoeff { get; set; }
        public string EERCoeff_s { get; set; } = "";
        public double AnnualPowerConsum { get; set; }
        public string AnnualPowerConsum_s { get; set; } = "";
        public double AnnualPowerCost { get; set; }

        private AccResult accRes = new AccResult();
        public AccResult AccRes { get { return accRes; } set { accRes = value; } }
        public CO2CALC_CO2BoosterDesign_Output Co2BoosterDesignRes { get; set; }
        public HeatRecovery_Design_Output Co2HeatRecoveryRes { get; set; }

        public enModulID DiffComprTypes_ModulID { get; set; }
        public enCO2Step DiffComprTypes_CO2Step { get; set; } = enCO2Step.undefined;

        /// <summary>
        /// The different compressor types of the results, built on every read: the internal type
        /// name (the data set's) with the type as shown. For the CO2 module only the types of
        /// DiffComprTypes_CO2Step count, unless that step is undefined.
        /// </summary>
        public SortedDictionary<string, string> DiffComprTypes
        {
            get
            {
                SortedDictionary<string, string> types = new SortedDictionary<string, string>();
                foreach (OpPointResult res in calcResList)
                {
                    string type = string.IsNullOrEmpty(res.ComprTypeInt) ? res.ComprType : res.ComprTypeInt;
                    if (!string.IsNullOrEmpty(type) && !types.ContainsKey(type))
                    {
                        if (DiffComprTypes_ModulID != enModulID.CO2 || DiffComprTypes_CO2Step == enCO2Step.undefined || res.Co2Step == DiffComprTypes_CO2Step)
                        {
                            types.Add(type, res.ComprType);
                        }
                    }
                }
                return types;
            }
        }

        /// <summary>
        /// The different accessory types of AccRes, built on every read.
        /// </summary>
        public SortedDictionary<string, string> DiffAccTypes
        {
            get
            {
                SortedDictionary<string, string> types = new SortedDictionary<string, string>();
                foreach (AccResultList res in accRes.ResList)
                {
                    if (!string.IsNullOrEmpty(res.Type) && !types.ContainsKey(res.Type))
                    {
                        types.Add(res.Type, res.Type);
                    }
                }
                return types;
            }
        }

        /// <summary>
        /// Empties the results, errors and hints before a new calculation. The preset table and
        /// the result matrices are rebuilt by their own methods and stay as they are.
        /// </summary>
        public void Clear()
        {
            calcResList.Clear();
            FatalErrorNr = 0;
            FatalErrorTxt = "";
            for (int i = 0; i < fatalErrorNrOpPoint.Count; i++) fatalErrorNrOpPoint[i] = 0;
            for (int i = 0; i < fatalErrorTxtOpPoint.Count; i++) fatalErrorTxtOpPoint[i] = "";
            NonFatalError = false;
            nonFatalErrorTxt.Clear();
            Hint1 = 0;
            Hint2 = 0;
            Hint3 = 0;
            normTxt.Clear();
            capTab.Clear();
            capTabRes.Clear();
            EERCoeff = 0;
            EERCoeff_s = "";
            AnnualPowerConsum = 0;
            AnnualPowerConsum_s = "";
            AnnualPowerCost = 0;
            accRes = new AccResult();
            Co2HeatRecoveryRes = null;
        }
    }

    /// <summary>
    /// Info and training texts of the current module; ModulID and Lang tell what they were loaded
    /// for.
    /// </summary>
    public class CalculationModulData
    {
        public enModulID ModulID { get; set; }
        public enLanguage Lang { get; set; }
        public string ModulInfoTitle { get; set; } = "";
        public string ModulInfoText { get; set; } = "";
        public string TrainingInfoText { get; set; } = "";
        public string TrainingInfoURL { get; set; } = "";
    }

    /// <summary>
    /// Cache of compressor data, keyed by the internal type name.
    /// </summary>
    public class CalculationComprData
    {
        public Dictionary<string, ComprDataResult> Set = new Dictionary<string, ComprDataResult>();
    }

    /// <summary>
    /// Dimension and connection tables of a product with their headings.
    /// </summary>
    public class DimensionTablesSQD
    {
        private List<List<Dictionary<string, string>>> dimensionTables = new List<List<Dictionary<string, string>>>();
        public List<List<Dictionary<string, string>>> DimensionTables { get { return dimensionTables; } set { dimensionTables = value; } }
        private List<string> dimensionHeaders = new List<string>();
        public List<string> DimensionHeaders { get { return dimensionHeaders; } set { dimensionHeaders = value; } }
    }
}
