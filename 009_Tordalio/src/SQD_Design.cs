/*
 * Sets up and runs an SQD evaporator calculation through the CLSTDLLWrpr wrapper. The constructor
 * copies the calculation input into CEvapIn, scaling some values by factors that are 1 in IP units
 * and 1000 or 3600 otherwise. ModifyCEvapInputs then writes the NotSet marker into each input that
 * the chosen shell side and refrigerant options leave free. Execute sends CEvapIn, the application
 * version and the SSW version to TordalioDLL under a static lock. It keeps either the result list
 * or the error text and number.
 */
using CLSTDLLWrpr;

using System.Collections.Generic;

namespace Tordalio
{
    public class SQD_Design : TordalioFunction
    {
        /// <summary>
        /// Integer form of input.AppVersion, passed unchanged to the DLL call in Execute.
        /// </summary>
        int AppVersion;
        /// <summary>
        /// Stays "Customer" unless options.Usergroup_SQD is set, in which case the constructor
        /// changes it to "R&amp;D".
        /// </summary>
        private string SSWVersion = "Customer";
        private CEvapIn CEvapIn { get; set; } = new CEvapIn();
        /// <summary>
        /// Starts as an empty list and is replaced only when Execute gets error number 0.
        /// </summary>
        public List<CEvapOutStr> Outputs = new List<CEvapOutStr>();

        /// <summary>
        /// Marker for inputs that are not set
        /// </summary>
        private const double NotSet = -1E+35f;

        #region private fields

        /// <summary>
        /// Unit factors set once in the constructor. With IP units they are 1; otherwise 1000 for
        /// the capacity and pressure drop values, and 3600 as the divisor for the brine flow rate.
        /// </summary>
        private int nomCapacityMultiplier { get; set; }
        private int brineFlowRateDivisor { get; set; }
        private int maxDpShellMultiplier { get; set; }
        private int maxDpRefMultiplier { get; set; }
        private int minDpShellMultiplier { get; set; }
        /// <summary>
        /// Set by Execute. A successful call leaves null and 0, a DLL error leaves the DLL text and
        /// number, and a thrown exception leaves its message with -1.
        /// </summary>
        public string FatalErrorText { get; set; }
        public int FatalErrorNumber { get; set; }
        #endregion

        public SQD_Design(CalculationInput input, GlobalOptions options)
        {
            // Example in SI units: ShellSide1Number 25 gives NomCapacity 25000 and BrineFlowRate
            // 25/3600. ModifyCEvapInputs later keeps only the one of these that ShellSide1
            // selects.
            nomCapacityMultiplier = options.IpUnits ? 1 : 1000;
            brineFlowRateDivisor = options.IpUnits ? 1 : 3600;
            maxDpShellMultiplier = options.IpUnits ? 1 : 1000;
            maxDpRefMultiplier = options.IpUnits ? 1 : 1000;
            minDpShellMultiplier = options.IpUnits ? 1 : 1000;
            AppVersion = (int)input.AppVersion;

            CEvapIn.sCfg = "Evap";
            CEvapIn.Series = input.Series.ToString();
            CEvapIn.RefCode = GetSQDRefrigerantCode(input.Refrigerant.ToString());
            CEvapIn.BrineCode = ((int)input.HeatingFluid);
            CEvapIn.BrineConc = input.Concentration;
            // The same ShellSide1Number feeds capacity, brine flow rate and refrigerant massflow;
            // step 4 of ModifyCEvapInputs blanks two of them.
            CEvapIn.NomCapacity = input.ShellSide1Number * nomCapacityMultiplier;
            CEvapIn.BrineFlowRate = input.ShellSide1Number / brineFlowRateDivisor;
            CEvapIn.RefMassFlowRate = input.ShellSide1Number;
            CEvapIn.BrineSpecHeat = (input.HeatingFluidSpecHeat);
            CEvapIn.BrineTherCond = (input.HeatingFluidThermCond);
            CEvapIn.BrineDens = (input.HeatingFluidDensity);
            CEvapIn.BrineDynVisc = (input.HeatingFluidDynVisc);
            CEvapIn.BrineFreezP = (input.HeatingFluidFreezP);
            CEvapIn.Model = input.EvaporatorModel;
            CEvapIn.BrineInTemp = input.ShellSide2Number;
            CEvapIn.BrineOutTemp = input.ShellSide3Number;
            CEvapIn.FoulingFactorShell = input.Fouling;
            CEvapIn.MaxDpShell = input.MaxPressureDrop * maxDpShellMultiplier;
            // Both condensing temperatures start from TCBub; step 8 of ModifyCEvapInputs decides
            // which one stays and blanks the other.
            CEvapIn.TCbub = input.TCBub;
            CEvapIn.TCdew = input.TCBub;
            CEvapIn.SubC = input.Subcooling;
            CEvapIn.TeDew = input.EvapTempDew;
            CEvapIn.Superheat = input.Superheating;
            CEvapIn.MaxDpRef = input.MaxHEXPressureDrop * maxDpRefMultiplier;
            CEvapIn.FoulingFactorTube = input.FoulingFactor;
            CEvapIn.OilMF = (int)input.OilConcentrationMass;
            CEvapIn.OilDynVisc = input.OilViscosity;
            CEvapIn.FlagFDP = input.FlagFDP ? 1 : 0;
            CEvapIn.TubeMat = input.TubeMaterial.ToString();
            CEvapIn.sNCircuits = ((int)input.NumberOfCircuits).ToString();
            CEvapIn.sNCircuitsON = ((int)input.NumberOfActiveCircuits).ToString();
            CEvapIn.sShell = input.ShellSize;
            CEvapIn.MaxShell = input.MaxShellSizeOp ? 1 : 0;
            CEvapIn.sTLength = input.TubeLength;
            CEvapIn.MaxTLength = input.MaxTubeLengthOp ? 1 : 0;
            CEvapIn.sNRowsC = input.BundleType;
            CEvapIn.sBaffles = input.NumberOfBaffle;
            CEvapIn.sDist = input.Distributor;
            CEvapIn.FlowCnf = ((int)input.FlowType);
            CEvapIn.NPRef = ((int)input.NumberOfRefPasses);
            CEvapIn.RangeTeDEW = input.TeDewRange;
            CEvapIn.MinDpShell = input.ShellRange * minDpShellMultiplier;
            // The margin range is fixed at -30 to 50 for every calculation.
            CEvapIn.MinMargin = -30;
            CEvapIn.MaxMargin = 50;
            CEvapIn.sMUSystem = options.UnitSystem.ToString();

            // SSW version
            if (options.Usergroup_SQD) SSWVersion = "R&D";

            // Must run last, because it overwrites values assigned above.
            ModifyCEvapInputs(input);
        }

        /// <summary>
        /// Steps run in order, and later steps may overwrite earlier ones. With ShellSide1 Cap and
        /// ShellSide2 VFR, step 4 sets BrineFlowRate and RefMassFlowRate to NotSet, then step 5
        /// restores BrineFlowRate from ShellSide2Number and blanks BrineInTemp. After that, step 6
        /// with Tin would set BrineInTemp again from ShellSide3Number.
        /// </summary>
        private void ModifyCEvapInputs(CalculationInput calculationInput)
        {
            // 1.
            if (calculationInput.HeatingFluid != enHeatingFluid.Other)
            {
                // Brine properties are only sent for the Other fluid; for every listed fluid they
                // are blanked.
                CEvapIn.BrineSpecHeat = NotSet;
                CEvapIn.BrineTherCond = NotSet;
                CEvapIn.BrineDens = NotSet;
                CEvapIn.BrineDynVisc = NotSet;
                CEvapIn.BrineFreezP = NotSet;
            }

            // 2.
            CEvapIn.Model = (calculationInput.Flags_PreselCapa) ? "ALL" : calculationInput.EvaporatorModel;

            // 3.
            if (calculationInput.HeatingFluid == enHeatingFluid.Wasser || calculationInput.HeatingFluid == enHeatingFluid.Syltherm800 || calculationInput.HeatingFluid == enHeatingFluid.DowthermJ)
            {
                // Wasser, Syltherm800 and DowthermJ are sent without a concentration.
                CEvapIn.BrineConc = NotSet;
            }

            // 4.
            if (calculationInput.ShellSide1 == enShellSide1.Cap)
            {
                // Exactly one of NomCapacity, BrineFlowRate and RefMassFlowRate keeps its value.
                // Cap keeps capacity, RMFR keeps refrigerant massflow, and any other choice keeps
                // brine flow rate.
                CEvapIn.BrineFlowRate = CEvapIn.RefMassFlowRate = NotSet;
            }
            else if (calculationInput.ShellSide1 == enShellSide1.RMFR)
            {
                CEvapIn.NomCapacity = CEvapIn.BrineFlowRate = NotSet;
            }
            else
            {
                CEvapIn.NomCapacity = CEvapIn.RefMassFlowRate = NotSet;
            }

            // 5.
            if (calculationInput.ShellSide2 == enShellSide2.VFR)
            {
                CEvapIn.BrineFlowRate = calculationInput.ShellSide2Number / brineFlowRateDivisor;
                CEvapIn.BrineInTemp = NotSet;
            }
            else if (calculationInput.ShellSide2 == enShellSide2.Tin)
            {
                CEvapIn.BrineInTemp = calculationInput.ShellSide2Number;
            }

            // 6.
            if (calculationInput.ShellSide3 == enShellSide3.Tout)
            {
                CEvapIn.BrineOutTemp = calculationInput.ShellSide3Number;
            }
            else if (calculationInput.ShellSide3 == enShellSide3.Tin)
            {
                // An inlet choice on ShellSide3 moves its number into the inlet temperature and leaves
                // the outlet temperature free.
                CEvapIn.BrineInTemp = calculationInput.ShellSide3Number;
                CEvapIn.BrineOutTemp = NotSet;
            }

            // 8.
            if (calculationInput.RefrigerantCT == enRefrigerantCT.BUB)
            {
                // With BUB only TCbub is sent. With DEW the value moves to TCdew and TCbub is
                // blanked. Any other choice leaves both holding TCBub.
                CEvapIn.TCdew = NotSet;
            }
            else if (calculationInput.RefrigerantCT == enRefrigerantCT.DEW)
            {
                CEvapIn.TCdew = calculationInput.TCBub;
                CEvapIn.TCbub = NotSet;
            }
        }
        /// <summary>
        /// TryGetValue leaves code at 0 when the name is missing, so an unknown refrigerant name is
        /// sent as code 0.
        /// </summary>
        private int GetSQDRefrigerantCode(string refSQD)
        {
            int code;
            SQDOptions.Refrigerants.TryGetValue(refSQD, out code);
            return code;
        }

        protected override void Execute()
        {
            #region Calculations for SQD Evaporators

            try
            {
                // The lock object is static, so only one SQD_Design instance at a time calls into
                // the DLL.
                lock (locker)
                {
                    var res3 = TordalioDLL.SQD_Design(CEvapIn, AppVersion, SSWVersion);
                    // Item3 is the error number, 0 on success; Item1 is the result list and Item2
                    // the error text. On a nonzero number, Outputs keeps what it held before.
                    if (res3.Item3 == 0)
                    {
                        Outputs = res3.Item1;
                        FatalErrorText = null;
                        FatalErrorNumber = 0;
                    }
                    else
                    {
                        FatalErrorText = res3.Item2;
                        FatalErrorNumber = res3.Item3;
                    }

                }
            }
            catch (System.Exception ex)
            {
                // Any exception from the call is caught and reported as number -1 with its
                // message, so Execute does not pass it on.
                FatalErrorText = ex.Message;
                FatalErrorNumber = -1;
            }

            #endregion
        }

        static object locker = new object();
    }
}
