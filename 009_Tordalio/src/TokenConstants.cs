/*
 * Holds string keys as const fields, most in the outer class and the rest in the nested classes
 * ACP, GLOB, Output, PAR, Tooltip and WEB, whose member names mostly drop the prefix their values
 * carry. Several members share one value, so two different names can stand for the same key and ==
 * between them is true. Because every field is const, a referencing assembly copies each value in
 * when it is compiled, so a changed value reaches that assembly only after it is rebuilt. Many
 * member names differ from their values, so any lookup matches the value shown here, not the
 * identifier.
 */
using System.Diagnostics.Eventing.Reader;

namespace Tordalio
{
    public static class TokenConstants
    {
        /// <summary>
        /// Prefix casing differs between Opt_ and OPT_; under ordinal comparison "Opt_Language" and
        /// "OPT_Language" would be different strings, so the casing of each value is significant.
        /// </summary>
        public const string CountryCode = "Opt_Country";
        public const string Language = "OPT_Language";
        public const string UnitSystem = "Opt_Einh";
        public const string UserGroup = "OPT_UserMode";
        /// <summary>
        /// OutputHeadLine1 to OutputHeadLine3 hold the same values as Opt_Kz1 to Opt_Kz3 further
        /// down, so either name yields an equal string.
        /// </summary>
        public const string OutputHeadLine1 = "Opt_Kz1";
        public const string OutputHeadLine2 = "Opt_Kz2";
        public const string OutputHeadLine3 = "Opt_Kz3";
        /// <summary>
        /// HeatLoss and IncludeSubcooler use the OPT_ prefix, while DecimalCharMode and
        /// CSVSeparator next to them use Opt_.
        /// </summary>
        public const string HeatLoss = "OPT_HeatLoss";
        public const string IncludeSubcooler = "OPT_CoolCapInclExtSubcool";
        public const string DecimalCharMode = "Opt_DecimalChar";
        public const string CSVSeparator = "Opt_CSVSep";
        /// <summary>
        /// Version holds "PARPRT_verstit", which differs from its name; the three PARPRT_ members
        /// that follow keep their values as their names.
        /// </summary>
        public const string Version = "PARPRT_verstit";
        public const string PARPRT_OvCompr = "PARPRT_OvCompr";
        public const string PARPRT_OvEvap = "PARPRT_OvEvap";
        public const string PARPRT_OvCond = "PARPRT_OvCond";
        public const string Acc_Acc = "Acc_Acc";
        /// <summary>
        /// Modtitle_ACC_IQ and iqAccessoryTitle both hold "modtitle_ACC_IQ".
        /// </summary>
        public const string Modtitle_ACC_IQ = "modtitle_ACC_IQ";
        public const string Acc_WaterTemp = "Acc_WaterTemp";
        public const string FWV_Ri = "FWV_Ri";
        public const string Acc_AmbTemp = "Acc_AmbTemp";
        public const string Acc_SeaHeight = "Acc_SeaHeight";
        public const string FHHK_AllTypes = "FHHK_AllTypes";
        public const string ToolTippAcc_Error = "ToolTippAcc_Error";
        public const string ToolTippAcc_Hint = "ToolTippAcc_Hint";
        public const string ToolTippAcc_Ok = "ToolTippAcc_Ok";
        public const string Err_49 = "Err_49";
        /// <summary>
        /// IQmoduleLabel maps to the cb_ key "cb_OptionalDrawing", whose text shares nothing with
        /// the member name.
        /// </summary>
        public const string IQmoduleLabel = "cb_OptionalDrawing";

        /// <summary>
        /// RecipCompressors, ScrewCompressors, ScrollCompressors and CondensingUnit hold
        /// Technology_ keys and sit between the label_ design keys.
        /// </summary>
        public const string RecipCompressors = "Technology_ReciprocatingCompressor";
        /// <summary>
        /// Several design labels share one key, for example label_VELVORA and label_HS both resolve to
        /// "Design_SemiHermetic".
        /// </summary>
        public const string label_VELVORA = "Design_SemiHermetic";
        /// <summary>
        /// The label_ members pair short names with Design_ or Technology_ keys; label_OHK and
        /// label_OS both hold "Design_OpenDrive", a second shared value besides the semi-hermetic
        /// pair.
        /// </summary>
        public const string label_SHK = "Design_SemiHermetic2Stage";
        public const string label_OHK = "Design_OpenDrive";
        public const string label_OHF = "Design_OpenDriveTransport";
        public const string ScrewCompressors = "Technology_ScrewCompressor";
        public const string ScrollCompressors = "Technology_ScrollCompressor";
        public const string label_HS = "Design_SemiHermetic";
        public const string label_OS = "Design_OpenDrive";
        public const string label_CS = "Design_Compact";
        public const string label_HELICOM = "Design_Helicom";
        public const string label_ESC = "Design_Hermetic";
        public const string CondensingUnit = "Technology_CondensingUnit";
        public const string label_LSH = "Design_2Stage";
        public const string label_WV = "Technology_WaterCooledCondenser";
        public const string label_SQD = "Technology_ST_Evaporator";
        public const string label_CO2 = "Technology_CO2System";
        public const string label_ACP = "Technology_ACP";
        /// <summary>
        /// label_REPORT and label_SMARTUBE break the Design_/Technology_ pattern of the other
        /// label_ members: the first has neither prefix, and the second is a modtitle_ key.
        /// </summary>
        public const string label_REPORT = "RefrReport";
        public const string label_SMARTUBE = "modtitle_HEX_SmarTube";
        public const string modtitle_AWA = "modtitle_AWA";
        public const string modtitle_CO2GasCooler = "modtitle_CO2GasCooler";

        /// <summary>
        /// From here through Tab_Koeff each member name equals its value exactly, case included.
        /// </summary>
        public const string Dat_TDat = "Dat_TDat";
        public const string Drk_OutputPDF = "Drk_OutputPDF";
        public const string Menu_Tables = "Menu_Tables";

        public const string LOT_Sheet = "LOT_Sheet";
        public const string PARACC_Overv = "PARACC_Overv";
        public const string FCO2_EjectorStage = "FCO2_EjectorStage";
        public const string FCO2_EvapSuperheat = "FCO2_EvapSuperheat";
        public const string FCO2_SubCoolExt = "FCO2_SubCoolExt";
        public const string FCO2_SuperhSuctLine = "FCO2_SuperhSuctLine";
        public const string FCO2_IWTTK = "FCO2_IWTTK";
        public const string FCO2_ParallelSideload = "FCO2_ParallelSideload";
        public const string FCO2_IHX = "FCO2_IHX";
        public const string FCO2_IHXParallel = "FCO2_IHXParallel";
        public const string F2HK_MDrk = "F2HK_MDrk";
        public const string VELVORA_GasCoolingOutlet = "VELVORA_GasCoolingOutlet";
        public const string cadnote_desuperheater = "cadnote_desuperheater";

        public const string modtitle_ACP = "modtitle_ACP";
        public const string Dat_Mass = "Dat_Mass";
        public const string Dat_Err2 = "Dat_Err2";
        public const string Dat_Grz = "Dat_Grz";
        public const string Drk_Leg = "Drk_Leg";
        public const string Tab_PolyGueltig = "Tab_PolyGueltig";
        public const string Tab_PolyNoteEN = "Tab_PolyNoteEN";
        public const string Tab_PolyNoteARI = "Tab_PolyNoteARI";
        public const string TAB_GrzBeachten = "TAB_GrzBeachten";
        public const string SEL_Serie_All = "SEL_Serie_All";
        public const string SEL_CoolMedium = "SEL_CoolMedium";
        public const string Tab_Polynom = "Tab_Polynom";
        public const string Tab_Koeff = "Tab_Koeff";
        /// <summary>
        /// The Cbo members map to lowercase cbo keys, so CboApp holds "cboApp"; cboSG1 is the only
        /// one whose name is also lowercase.
        /// </summary>
        public const string CboApp = "cboApp";
        public const string CboHF = "cboHF";
        public const string cboSG1 = "cboSG1";
        public const string CboSG2Sh = "cboSG2Sh";
        public const string CboSG3Sh = "cboSG3Sh";
        public const string CboTCond = "cboTCond";
        /// <summary>
        /// From here the member names are descriptive while the values carry lab, chk or other
        /// prefixes; for example, MaxShell holds "chkMaxShell" and EvaporatorModel holds
        /// "EvapModel".
        /// </summary>
        public const string Automode = "lab_automode";
        public const string EvaporatorModel = "EvapModel";
        public const string FLH_Typ = "FLH_Typ";
        public const string FWV_Typ = "FWV_Typ";
        public const string ACP_Typ = "ACP_Typ";
        public const string MaxShell = "chkMaxShell";
        public const string TubeLengthChk = "chkTubeLength";
        public const string DTSubC = "labDTSubC";
        public const string TeDew = "labTeDew";
        public const string TeStart = "labTeStart";
        public const string TeMean = "labTeMean";
        public const string DTSuperH = "labDTSuperH";
        public const string DpRMax = "labDpRMax";
        /// <summary>
        /// FoulR holds "LabFoulR" with a capital L, as LabFoulSh does later, unlike the lowercase
        /// lab keys around it; ordinal comparison treats that case as significant.
        /// </summary>
        public const string FoulR = "LabFoulR";
        public const string OilVisc = "labOilVisc";
        public const string FastDelivery = "lab_shortleadtimeonly";
        public const string TubeMat = "labTubeMat";
        public const string NCircR = "labNCircR";
        public const string NCircROn = "labNCircROn";
        public const string Shell = "labShell";
        public const string TubeLength = "labTubeLength";
        public const string RowsTC = "labRowsTC";
        public const string BaffN = "labBaffN";
        public const string BaffOpt = "labBaffOpt";
        public const string Distr = "labDistr";
        public const string FlowType = "labFlowType";
        public const string NPassesR = "labNPassesR";
        /// <summary>
        /// DesRanges holds "labTeDewRange", a name that does not appear in its value.
        /// </summary>
        public const string DesRanges = "labTeDewRange";
        public const string DpShRange = "labDpShRange";
        /// <summary>
        /// Circui1 to Circui4 map in order to labC1 to labC4.
        /// </summary>
        public const string Circui1 = "labC1";
        public const string Circui2 = "labC2";
        public const string Circui3 = "labC3";
        public const string Circui4 = "labC4";
        public const string DpMax = "labDpMax";
        /// <summary>
        /// Conc holds "labConc", the same value as the labConc member further down.
        /// </summary>
        public const string Conc = "labConc";
        public const string OilConc = "labOilConc";
        public const string FreezPoint = "labFreezPoint";
        public const string DynVisc = "labDynVisc";
        public const string ThermCond = "labThermCond";
        public const string SpecHeat = "labSpecHeat";
        public const string Dens = "labDens";
        public const string FlName = "labFlName";
        public const string HeatFluid = "labHeatFluid";
        /// <summary>
        /// The FLH_, FWV_ and HKLH_ members here keep values equal to their names.
        /// </summary>
        public const string FLH_ComprFreq = "FLH_ComprFreq";
        public const string FWV_Pass = "FWV_Pass";
        public const string FLH_Tamb = "FLH_Tamb";
        public const string FWV_TWE = "FWV_TWE";
        public const string FWV_QC = "FWV_QC";
        public const string HKLH_Bauart = "HKLH_Bauart";

        public const string PAR_EvaporatorCapacityHR = "PAR_EvaporatorCapacityHR";
        /// <summary>
        /// Most values from Model through LMTD share the labRG prefix; DelTime, holding
        /// "labDelTime", and Capacity, holding "EvapCapacity", do not.
        /// </summary>
        public const string Model = "labRGModel";
        public const string ErrLevel = "labRGWarn";
        public const string DelTime = "labDelTime";
        public const string TeDewCalc = "labRGTeDEWcalcSL";
        public const string Capacity = "EvapCapacity";
        public const string Margin = "labRGMargin";
        public const string BrineFlowRate = "labRGXSh";
        public const string BrineInTemp = "labRGTinSh";
        public const string BrineOutTemp = "labRGToutSh";
        public const string BrineDp = "labRGDpSh";
        public const string MinVFRShell = "labRGvfrShMin";
        public const string MaxVFRShell = "labRGvfrShMax";
        public const string RefDpNoDist = "labRGDpRefExDist";
        public const string RefDp = "labRGDpRTOT";
        public const string RefDpCondExpV = "labRGDpRExV";
        public const string RefVaporVel = "labRGvelRefTubes";
        public const string RefMassFlow = "labRGRMFR";
        public const string MinRMFRCirc = "labRGRMFRminC";
        /// <summary>
        /// HF holds "labRGHF", which is distinct from CboHF's "cboHF".
        /// </summary>
        public const string HF = "labRGHF";
        /// <summary>
        /// CFG and Configuration both hold "labRGConf".
        /// </summary>
        public const string CFG = "labRGConf";
        public const string HTSExtSmooth = "labRGSext";
        public const string GRef = "labRGGRef";
        public const string MeanHTC = "labRGHTCmean";
        public const string LMTD = "labRGLMTD";

        /// <summary>
        /// TeDewCalcOHC ends in calcHC, while TeDewCalc above ends in calcSL; every member from
        /// here through sBaffles keeps the labRG prefix.
        /// </summary>
        public const string TeDewCalcOHC = "labRGTeDEWcalcHC";
        public const string TRefOut = "labRGTReoSL";
        public const string TeStartSQDRes = "labRGTRti";
        public const string VaporInQuality = "labRGxRti";
        public const string RefDpDist = "labRGDpRefDist";
        public const string TRefInDist = "labRGTRdi";
        public const string xRefInDist = "labRGxRdi";
        public const string vRefOut = "labRGvelRefOC";
        public const string vShellCross = "labRGvelShCross";
        public const string ReShellCross = "labRGReSh";
        public const string vWindow = "labRGvelShWin";
        public const string vShellNozzle = "labRGvelShNoz";
        public const string Ntubes = "labRGNT";
        public const string TubeL = "labRGTLEff";
        public const string sBaffles = "labRGBafN";

        public const string lab_sqd_pdfprint_headline = "lab_sqd_pdfprint_headline";
        /// <summary>
        /// modtitle holds only "modtitle_", the text that modtitle_AWA, modtitle_ACP and the
        /// accessory title values begin with.
        /// </summary>
        public const string modtitle = "modtitle_";
        public const string Drk_Vorg = "Drk_Vorg";

        /// <summary>
        /// Each name from here through LabFoulSh repeats its value; labDelTime and labConc repeat
        /// values already held by DelTime and Conc.
        /// </summary>
        public const string lab_sqd_modelconfig = "lab_sqd_modelconfig";
        public const string labDelTime = "labDelTime";
        public const string Ncircuit = "Ncircuit";
        public const string TubeMaterial = "TubeMaterial";
        public const string lab_hex_evaptempdewinput = "lab_hex_evaptempdewinput";
        public const string lab_hex_evaptempdewcalc = "lab_hex_evaptempdewcalc";
        /// <summary>
        /// lab_hex_heattransferfluid is also the value of Medium.
        /// </summary>
        public const string lab_hex_heattransferfluid = "lab_hex_heattransferfluid";
        public const string labConc = "labConc";
        public const string lab_temp_in = "lab_temp_in";
        public const string lab_temp_out = "lab_temp_out";
        public const string lab_volumeflowrate = "lab_volumeflowrate";
        public const string FWV_DP = "FWV_DP";
        public const string lab_hex_crossflowvelocity = "lab_hex_crossflowvelocity";
        public const string Fouling = "Fouling";
        public const string lab_volumeflowrate_min = "lab_volumeflowrate_min";
        public const string lab_volumeflowrate_max = "lab_volumeflowrate_max";
        public const string lab_hex_condtempdew = "lab_hex_condtempdew";
        public const string lab_totalsubcooling = "lab_totalsubcooling";
        public const string DewEvapP = "DewEvapP";
        public const string lab_hex_dptube = "lab_hex_dptube";
        public const string lab_sqd_dpdistplustube = "lab_sqd_dpdistplustube";
        public const string lab_massflowrate = "lab_massflowrate";
        public const string lab_hex_minmassflowratecircuit = "lab_hex_minmassflowratecircuit";
        public const string VaporVelocity = "VaporVelocity";
        public const string lab_massflux = "lab_massflux";
        public const string MeanDensity = "MeanDensity";
        public const string MeanSpecificHeat = "MeanSpecificHeat";
        public const string MeanConductivity = "MeanConductivity";
        public const string MeanViscosity = "MeanViscosity";
        public const string FreezingPoint = "FreezingPoint";
        public const string lab_warnings = "lab_warnings";
        public const string BrineCode = "BrineCode";
        public const string ShellSide = "ShellSide";
        public const string TubeSide = "TubeSide";
        public const string lab_dim_dimensionstabhead = "lab_dim_dimensionstabhead";
        public const string lab_dim_connectionstabhead = "lab_dim_connectionstabhead";
        public const string LabFoulSh = "LabFoulSh";
        /// <summary>
        /// The accessory title keys are modtitle_ACC_ followed by the member's lowercase prefix in
        /// capitals, so cpAccessoryTitle holds "modtitle_ACC_CP".
        /// </summary>
        public const string cpAccessoryTitle = "modtitle_ACC_CP";
        public const string ocAccessoryTitle = "modtitle_ACC_OC";
        public const string oaAccessoryTitle = "modtitle_ACC_OA";
        public const string fsAccessoryTitle = "modtitle_ACC_FS";
        public const string fiAccessoryTitle = "modtitle_ACC_FI";
        public const string wvAccessoryTitle = "modtitle_ACC_WV";
        public const string iqAccessoryTitle = "modtitle_ACC_IQ";
        public const string ProdSelection = "GROUP_ProdSelection";

        /// <summary>
        /// Configuration repeats CFG's value and Compressor repeats PAR.outCompr's, so each pair
        /// compares equal as strings.
        /// </summary>
        public const string Configuration = "labRGConf";
        public const string Compressor = "PAR_outCompr";
        public const string Design = "PAR_Design";
        /// <summary>
        /// Auto holds "SEL_OpMode_Auto", a SEL_ key, although it sits among PAR_ and GLOB_ values.
        /// </summary>
        public const string Auto = "SEL_OpMode_Auto";
        public const string Horizontal = "PAR_Horizontal";
        public const string Vertical = "PAR_Vertical";
        public const string Motor = "GLOB_Motor";

        /// <summary>
        /// Mode holds "GLOB_Betr2", which differs from both GLOB.Mode ("GLOB_Mode") and GLOB.Betr
        /// ("GLOB_Betr"), so the qualified name decides which key a reference gets.
        /// </summary>
        public const string Mode = "GLOB_Betr2";
        public const string CoolingCapacity = "Acc_CalcCap";
        public const string RefrigerantVolume = "Acc_CalcRefVol";
        /// <summary>
        /// Condenser holds "FWV_Ausg1" and Concentration holds "FWV_Conc", while Medium reuses the
        /// value of lab_hex_heattransferfluid.
        /// </summary>
        public const string Condenser = "FWV_Ausg1";
        public const string Medium = "lab_hex_heattransferfluid";
        public const string Concentration = "FWV_Conc";
        public const string AirCooled = "PAR_aircooled";
        public const string CoolantCooled = "PAR_coolantcooled";
        
        public const string timeOutError = "timeOutError";
        /// <summary>
        /// Opt_Kz1 to Opt_Kz3 equal OutputHeadLine1 to OutputHeadLine3.
        /// </summary>
        public const string Opt_Kz1 = "Opt_Kz1";
        public const string Opt_Kz2 = "Opt_Kz2";
        public const string Opt_Kz3 = "Opt_Kz3";
        public const string Acc_AccSelection      = "Acc_AccSelection";
        public const string Acc_AddToSysConfig      = "Acc_AddToSysConfig";

        /// <summary>
        /// ShowInfo holds "Show Info" with a space, the only value in this class that contains one.
        /// </summary>
        public const string ShowInfo = "Show Info";
        public const string HSOS_TTh = "HSOS_TTh";

        /// <summary>
        /// Acc_Count through FWV_Volmax keep their names equal to their values; the wide spacing
        /// only aligns the columns.
        /// </summary>
        public const string Acc_Count       = "Acc_Count";
        public const string Acc_NPass       = "Acc_NPass";
        public const string Acc_OCCap       = "Acc_OCCap";
        public const string labOil       = "labOil";
        public const string Acc_OVolMax     = "Acc_OVolMax";
        public const string Acc_OVolPrct    = "Acc_OVolPrct";
        public const string OutletTemp      = "OutletTemp";
        public const string FluidDP         = "FluidDP";
        public const string FWV_Wasser      = "FWV_Wasser";
        public const string FWV_Vol         = "FWV_Vol";
        public const string FWV_Volmin      = "FWV_Volmin";
        public const string FWV_Volmax      = "FWV_Volmax";

        /// <summary>
        /// Inside TokenConstants the simple name ACP refers to this nested class, while ACP_Typ,
        /// label_ACP and modtitle_ACP are separate string members of the outer class.
        /// </summary>
        public static class ACP
        {
            public const string Sel_Condensing = "ACP_Sel_Condensing";
            public const string Sel_SetPoint   = "ACP_Sel_SetPoint";
        };

        /// <summary>
        /// GLOB members omit the GLOB_ prefix their values carry, so Typ holds "GLOB_Typ";
        /// GLOB.Mode is a different string from TokenConstants.Mode.
        /// </summary>
        public static class GLOB
        {
            public const string Together = "GLOB_Together";
            public const string Training = "GLOB_Training";
            public const string Detail = "GLOB_Detail";
            public const string COP_total = "GLOB_COP_total";
            public const string Default         = "GLOB_Default";
            public const string TTo             = "GLOB_TTo";
            public const string Highpressure    = "GLOB_Highpressure";
            public const string TTc             = "GLOB_TTc";
            public const string ModuleSelection = "GLOB_ModuleSelection";
            public const string NumOpPoints     = "GLOB_NumOpPoints";
            public const string KLeis           = "GLOB_KLeis";
            public const string LAufn           = "GLOB_LAufn";
            public const string LZ              = "GLOB_LZ";
            public const string Typ             = "GLOB_Typ";
            public const string Ausl            = "GLOB_Ausl";
            public const string Serie           = "GLOB_Serie";
            public const string KLeisErf        = "GLOB_KLeisErf";
            public const string Ref             = "GLOB_Ref";
            public const string TTn             = "GLOB_TTn";
            public const string Close           = "GLOB_Close";
            public const string Mess_EnableAccessories = "GLOB_Mess_EnableAccessories";
            public const string AddInfo         = "GLOB_AddInfo";
            public const string Heatcap         = "GLOB_Heatcap";
            public const string Mode            = "GLOB_Mode";
            public const string Betr            = "GLOB_Betr";
            public const string NetFreq         = "GLOB_NetFreq";
            public const string NetVolt         = "GLOB_NetVolt";
            public const string VrdAus          = "GLOB_VrdAus";
        };
        
        /// <summary>
        /// Output members gain the Output_ prefix in their values, so Titlepage holds
        /// "Output_Titlepage".
        /// </summary>
        public static class Output
        {
            public const string Titlepage       = "Output_Titlepage";
            public const string Surveypage      = "Output_Surveypage";
            public const string Resultpages     = "Output_Resultpages";
            public const string Datapages       = "Output_Datapages";
        };

        /// <summary>
        /// PAR.outCompr equals TokenConstants.Compressor. Inside PAR the simple name System
        /// resolves to the PAR.System string, so code written in this class would need
        /// global::System to reach the namespace.
        /// </summary>
        public static class PAR
        {
            public const string error           = "PAR_error";
            public const string Res             = "PAR_Res";
            public const string InfoTitle       = "PAR_InfoTitle";
            public const string Doku            = "PAR_Doku";
            public const string mProjNew        = "PAR_mProjNew";
            public const string mProjSave       = "PAR_mProjSave";
            public const string mProjOpen       = "PAR_mProjOpen";
            public const string Title           = "PAR_Title";
            public const string CapStepsOS      = "PAR_CapStepsOS";
            public const string CapSteps        = "PAR_CapSteps";
            public const string outCompr        = "PAR_outCompr";
            public const string System          = "PAR_System";
            public const string CntCompr        = "PAR_CntCompr";
            public const string TLCrel          = "PAR_TLCrel";
            public const string CalcType        = "PAR_CalcType";
            public const string TLrel           = "PAR_TLrel";
        };
        
        /// <summary>
        /// Tooltip member names do not follow their values: AvailableAccessory holds
        /// "Acc_TabToolTip1" and NotAvailableAccessory holds "Acc_TabToolTip2".
        /// </summary>
        public static class Tooltip
        {
            public const string AvailableAccessory      = "Acc_TabToolTip1";
            public const string NotAvailableAccessory   = "Acc_TabToolTip2";
        };

        public static class WEB
        {
            public const string ProjSuccfySaved         = "WEB_ProjSuccfySaved";
            public const string Limits                  = "WEB_Limits";
            public const string Dimensions              = "WEB_Dimensions";
            public const string Calculate               = "WEB_Calculate";
            public const string SeasonalIcon            = "WEB_SeasonalIcon";
            public const string LegendEERCoeff          = "WEB_LegendEERCoeff";
            public const string LegendWAnnual           = "WEB_LegendWAnnual";
            public const string CADDownloadTitle        = "WEB_CADDownloadTitle";
            public const string CADDownloadFormat       = "WEB_CADDownloadFormat";
            /// <summary>
            /// CADDownloadLink holds a GLOB_ key, "GLOB_File", the only value in WEB without the
            /// WEB_ prefix.
            /// </summary>
            public const string CADDownloadLink         = "GLOB_File";
            public const string CADDownloadSize         = "WEB_CADDownloadSize";
            public const string CADDownloadDate         = "WEB_CADDownloadDate";
            public const string CADDownloadTypes        = "WEB_CADDownloadTypes";
        };
    };
}
