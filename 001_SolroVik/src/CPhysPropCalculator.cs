// Define namespace for use by application
namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        // Constant Definitions
        private const long lngErrCodeBase = -1000000; /* Base for all package's error codes */
        /// <summary>
        /// Add to a Celsius value to get kelvin, so 25 C becomes 298.15 K.
        /// </summary>
        private const double CtoK = 273.15;
        private const double FtoR = 459.67;
        /// <summary>
        /// Multiplies rankine into kelvin; with FtoR, 32 F gives 491.67 R, then 491.67 × 5/9 =
        /// 273.15 K.
        /// </summary>
        private const double RtoK = 5.0 / 9;
        private const double HtoS = 60 * 60;
        private const double ATMtoMPa = 0.101325;
        private const double BARtoMPA = 0.1;
        private const double KGFtoN = 9.806650000000001;
        private const double INtoM = 0.0254;
        private const double FTtoM = 12 * INtoM;
        private const double LBMtoKG = 0.45359237;
        private const double CALtoJ = 4.184;
        private const double MMHGtoMPA = 0.00013332236842105263;
        private const double INH2OtoMPA = 0.000249082;
        /// <summary>
        /// Heat for one pound by one Fahrenheit degree: 4.184 J/g·K × 453.59 g × 5/9 K ≈ 1.0544 kJ.
        /// </summary>
        private const double BTUtoKJ = CALtoJ * LBMtoKG * RtoK;
        private const double LBFtoN = 4.4482216152605005;
        private const double IN3toM3 = INtoM * INtoM * INtoM;
        private const double FT3toM3 = FTtoM * FTtoM * FTtoM;
        private const double GALLONtoM3 = IN3toM3 * 231.0;
        /// <summary>
        /// 4.4482 N over 0.00064516 m² is about 6894.76 Pa; the extra 1e6 scales this to MPa,
        /// giving about 0.0068948.
        /// </summary>
        private const double PSIAtoMPA = LBFtoN / (INtoM * INtoM * 1000000.0);
        private const double FTLBFtoJ = LBFtoN * FTtoM;
        /// <summary>
        /// Uses 550 foot-pounds-force per second per horsepower, about 745.7 W.
        /// </summary>
        private const double HPtoW = FTLBFtoJ * 550;
        private const double BTUtoW = BTUtoKJ * 1000;
        /// <summary>
        /// Dividing by the foot length gives pounds-force per foot into newtons per metre, about
        /// 14.59.
        /// </summary>
        private const double LBFTtoNM = LBFtoN / FTtoM;
      
        // Variable Definitions
        private long phase, molmass, ierr;
        private const string psUnit = "SI with C";
        private string herr;
        string[] tUnits, taUnits, pUnits, dUnits, vUnits, hUnits, sUnits, wUnits, visUnits, tcxUnits,stUnits;
        string tUnits2, taUnits2, pUnits2, dUnits2, vUnits2, hUnits2, sUnits2, wUnits2, visUnits2, tcxUnits2, stUnits2;
    }
}
