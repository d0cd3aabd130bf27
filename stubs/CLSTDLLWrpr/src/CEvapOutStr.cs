// Stand-in for the CLSTDLLWrpr evaporator calculation wrapper: one result row of CalcEvap,
// every value as text (the members the Tordalio SQD calculation reads).
namespace CLSTDLLWrpr
{
    public class CEvapOutStr
    {
        public string strCFG = "";
        public string strSeries = "";
        public string strModel = "";
        public string strErrLevel = "";
        public string strErrMsg = "";
        public string strDelTime = "";
        public string strNomCapacity = "";
        public string strMargin = "";
        public string strBrineFlowRate = "";
        public string strBrineInTemp = "";
        public string strBrineOutTemp = "";
        public string strBrineDp = "";
        public string strBrineSpecHeat = "";
        public string strBrineTherCond = "";
        public string strBrineDens = "";
        public string strBrineDynVisc = "";
        public string strBrineFreezP = "";
        public string strRefMassFlow = "";
        public string strRefDp = "";
        public string strRefDpNoDist = "";
        public string strRefDpDist = "";
        public string strRefDpCondExpV = "";
        public string strTeDewCalc = "";
        public string strTeDewCalcOHC = "";
        public string strTeStart = "";
        public string strTRefOut = "";
        public string strTRefInDist = "";
        public string strT_ExpV_In = "";
        public string strXRefInDist = "";
        public string strVaporInQuality = "";
        public string strPsat = "";
        public string strLMTD = "";
        public string strMeanHTC = "";
        public string strHF = "";
        public string strHTSExtSmooth = "";
        public string strGRef = "";
        public string strVRefOut = "";
        public string strVRefVapor = "";
        public string strVShellCross = "";
        public string strVShellNozzle = "";
        public string strVShellWindow = "";
        public string strReShellCross = "";
        public string strMinVFRShell = "";
        public string strMaxVFRShell = "";
        public string strMinRMFRCirc = "";
        public string strShellIDE = "";
        public string strTubeLength = "";
        public string strTubeL = "";
        public string strTubeMat = "";
        public string strNTubes = "";
        public string strNRowsC = "";
        public string strBaffles = "";
        public string strDist = "";
    }
}
