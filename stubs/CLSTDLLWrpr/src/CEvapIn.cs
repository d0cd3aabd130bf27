// Stand-in for the CLSTDLLWrpr evaporator calculation wrapper: the input record of CalcEvap,
// with the members GalriRio.SQD_Design and Tordalio.SQD_Design set.
namespace CLSTDLLWrpr
{
    public class CEvapIn
    {
        public string sCfg = "";
        public string Series = "";
        public int RefCode;
        public int BrineCode;
        public double BrineConc;
        public double NomCapacity;
        public double BrineFlowRate;
        public double RefMassFlowRate;
        public double BrineSpecHeat;
        public double BrineTherCond;
        public double BrineDens;
        public double BrineDynVisc;
        public double BrineFreezP;
        public string Model = "";
        public double BrineInTemp;
        public double BrineOutTemp;
        public double FoulingFactorShell;
        public double MaxDpShell;
        public double TCbub;
        public double TCdew;
        public double SubC;
        public double TeDew;
        public double Superheat;
        public double MaxDpRef;
        public double FoulingFactorTube;
        public int OilMF;
        public double OilDynVisc;
        public int FlagFDP;
        public string TubeMat = "";
        public string sNCircuits = "";
        public string sNCircuitsON = "";
        public string sShell = "";
        public int MaxShell;
        public string sTLength = "";
        public int MaxTLength;
        public string sNRowsC = "";
        public string sBaffles = "";
        public string sDist = "";
        public int FlowCnf;
        public int NPRef;
        public double RangeTeDEW;
        public double MinDpShell;
        public double MinMargin;
        public double MaxMargin;
        public string sMUSystem = "";
    }
}
