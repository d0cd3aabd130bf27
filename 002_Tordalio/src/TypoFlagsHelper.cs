using System;

namespace Tordalio {
    /// <summary>
    /// Bit values of the packed options word. Values are stored, so existing bits must not be
    /// renumbered; several bits between the named ones have no member here and are dropped when a
    /// word is read in and written back.
    /// </summary>
    [Flags]
    internal enum enFlags : int {
        imperial        = 0x00000001,   // 1:imperial or 0:SI
        preselectPower  = 0x00000002,   // 1:Power or 0:VCD
        gasOverheat     = 0x00000004,   // 1:GasOverheat or  0:
        overheatEnabled = 0x00000008,   // 1:OverheatEnabled or 0:OverheatDisabled
        liquidCooling   = 0x00000010,   // 1:LiquidCooling or  0:LiquidTemperature
        calcPressure    = 0x00000020,   // 1:CalcPressure  or 0:
        calcVolume      = 0x00000040,   // 1:CalcVolume or 0:
        baseAverage     = 0x00000080,   // 1:BaseIsAverageTemp or 0:BaseIsDewPoint
        /// <summary>
        /// Has no backing field in FlagsHelper, so this bit is lost on a read and write round trip.
        /// </summary>
        limitsActive    = 0x00000100,   // not used
        twinConnection  = 0x00000200,   // 1:TwinCompressor or 0:SingleCompressor
        /// <summary>
        /// Also has no backing field, so this bit is cleared whenever Flags is rebuilt from the
        /// properties.
        /// </summary>
        error           = 0x00000400,   // 1:Error or 0:
        perfCalculation = 0x00000800,
        enhancedlimits  = 0x00004000,   // 1:EnhancedLimits or 0:NormalLimits
        inputIsGwp      = 0x00008000,
        piEcoStar       = 0x00020000,
        withOutNormCalc = 0x08000000,   // 1:WithoutNormCalcualtion or 0:WithNormCalcualtion
        oemDenied       = 0x10000000,   // 1:OemDisabled or 0:OemEnabled
        bimEnabled      = 0x40000000,   // 1:BimEnabled or 0:BimDisbled
    }

    /// <summary>
    /// Unpacks the options word into booleans and packs them again. Each option has a pair of
    /// properties that are logical opposites over one field, so setting either side updates both.
    /// </summary>
    public class FlagsHelper {
        private bool imperialUnits;      // 1:imperial or 0:SI
        private bool preselectPower;     // 1:Power or 0:VCD
        private bool gasOverheat;        // 1:GasOverheat or  0:
        private bool overheatEnabled;    // 1:OverheatEnabled or 0:OverheatDisabled
        private bool liquidCooling;      // 1:LiquidCooling or  0:LiquidTemperature
        private bool baseIsAverageTemp;  // 1:BaseIsAverageTemp or 0:BaseIsDewPoint
        private bool twinCompressor;     // 1:TwinCompressor or 0:SingleCompressor
        private bool enhancedLimits;     // 1:EnhancedLimits or 0:NormalLimits
        private bool piEcoStar;
        private bool withoutNormCalcualtion; // false -> WithNormCalcualtion, true-> WithoutNormCalcualtion
        private bool oemDisabled;        // false:OemEnabled, true-> OemDisabled
        private bool bimEnabled;         // 1:BimEnabled or 0:BimDisbled

        /// <summary>
        /// Inverse view of ImperialUnits; setting SIUnits true clears the imperial bit.
        /// </summary>
        public bool SIUnits {
            set { ImperialUnits = !value; }
            get { return !ImperialUnits; }
        }

        public bool ImperialUnits {
            set { imperialUnits = value; }
            get { return imperialUnits; }
        }

        public bool PreselectType {
            set { PreselectPower = !value; }
            get { return !PreselectPower; }
        }

        public bool PreselectPower {
            set { preselectPower = value; }
            get { return preselectPower; }
        }

        public bool GasTemperature {
            set { GasOverheat = !value; }
            get { return !GasOverheat; }
        }

        public bool GasOverheat {
            set { gasOverheat = value; }
            get { return gasOverheat; }
        }

        public bool OverheatDisabled {
            set { OverheatEnabled = !value; }
            get { return !OverheatEnabled; }
        }

        public bool OverheatEnabled {
            set { overheatEnabled = value; }
            get { return overheatEnabled; }
        }

        public bool LiquidTemperature {
            set { LiquidCooling = !value; }
            get { return !LiquidCooling; }
        }

        public bool LiquidCooling {
            set { liquidCooling = value; }
            get { return liquidCooling; }
        }

        public bool BaseIsDewPoint {
            set { BaseIsAverageTemp = !value; }
            get { return !BaseIsAverageTemp; }
        }

        public bool BaseIsAverageTemp {
            set { baseIsAverageTemp = value; }
            get { return baseIsAverageTemp; }
        }

        public bool SingleCompressor {
            set { TwinCompressor = !value; }
            get { return !TwinCompressor; }
        }

        public bool TwinCompressor {
            set { twinCompressor = value; }
            get { return twinCompressor; }
        }

        public bool NormalLimits {
            set { EnhancedLimits = !value; }
            get { return !EnhancedLimits; }
        }

        public bool EnhancedLimits {
            set { enhancedLimits = value; }
            get { return enhancedLimits; }
        }

        public bool WithNormCalcualtion {
            set { WithoutNormCalcualtion = !value; }
            get { return !WithoutNormCalcualtion; }
        }

        public bool WithoutNormCalcualtion {
            set { withoutNormCalcualtion = value; }
            get { return withoutNormCalcualtion; }
        }

        /// <summary>
        /// Unlike the other pairs, this is not inverted: PiNormal and PiEcoStar read and write the
        /// same field with the same sense.
        /// </summary>
        public bool PiNormal {
            set { piEcoStar = value; }
            get { return piEcoStar; }
        }

        public bool PiEcoStar {
            set { piEcoStar = value; }
            get { return piEcoStar; }
        }


        public bool OemDisabled {
            set { oemDisabled = value; }
            get { return oemDisabled; }
        }

        public bool OemEnabled {
            set { OemDisabled = !value; }
            get { return !OemDisabled; }
        }

        public bool BimDisbled {
            set { BimEnabled = !value; }
            get { return !BimEnabled; }
        }

        public bool BimEnabled {
            set { bimEnabled = value; }
            get { return bimEnabled; }
        }

        public FlagsHelper() {
        }

        /// <summary>
        /// Example: new FlagsHelper(0x201) gives imperial units and a twin compressor, with every
        /// other option false.
        /// </summary>
        public FlagsHelper(int f) {
            Flags = f;
        }

        /// <summary>
        /// Only the twelve bits with backing fields survive. Example: setting 0x421 (imperial,
        /// calcPressure, error) and reading back gives 0x001.
        /// </summary>
        public int Flags {
            set {
                imperialUnits   = ( value & (int)enFlags.imperial        ) != 0;
                preselectPower  = ( value & (int)enFlags.preselectPower  ) != 0;
                gasOverheat     = ( value & (int)enFlags.gasOverheat     ) != 0;
                overheatEnabled = ( value & (int)enFlags.overheatEnabled ) != 0;
                liquidCooling   = ( value & (int)enFlags.liquidCooling   ) != 0;
                baseIsAverageTemp = ( value & (int)enFlags.baseAverage  ) != 0;
                twinCompressor  = ( value & (int)enFlags.twinConnection  ) != 0;
                enhancedLimits  = ( value & (int)enFlags.enhancedlimits  ) != 0;
                withoutNormCalcualtion = ( value & (int)enFlags.withOutNormCalc ) != 0;
                piEcoStar       = ( value & (int)enFlags.piEcoStar       ) != 0;
                oemDisabled     = ( value & (int)enFlags.oemDenied       ) != 0;
                bimEnabled      = ( value & (int)enFlags.bimEnabled      ) != 0;
            }
            get {
                enFlags r = 0;
                if( imperialUnits     ) r |= enFlags.imperial       ;
                if( preselectPower    ) r |= enFlags.preselectPower ;
                if( gasOverheat       ) r |= enFlags.gasOverheat    ;
                if( overheatEnabled   ) r |= enFlags.overheatEnabled;
                if( liquidCooling     ) r |= enFlags.liquidCooling  ;
                if( baseIsAverageTemp ) r |= enFlags.baseAverage;
                if( twinCompressor    ) r |= enFlags.twinConnection ;
                if( enhancedLimits    ) r |= enFlags.enhancedlimits ;
                if( withoutNormCalcualtion ) r |= enFlags.withOutNormCalc ;
                if( piEcoStar         ) r |= enFlags.piEcoStar      ;
                if( oemDisabled       ) r |= enFlags.oemDenied      ;
                if( bimEnabled        ) r |= enFlags.bimEnabled     ;
                return (int)r;
            }
        }
    }
}
