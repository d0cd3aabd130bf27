/*
 * Stores twelve calculation options as booleans and converts them to and from one integer bit mask
 * through Flags, which tests or sets one enFlags member per field. Each option can be read or set
 * through two public properties that are logical opposites over the same private field, so setting
 * either one changes both readings. The parameterless constructor leaves every field false, which
 * Flags reads back as 0. The int constructor decodes a stored mask at once.
 */
using System;

namespace Tordalio {

    public class FlagsHelper {
        private bool imperialUnits;      // 1:imperial or 0:SI
        private bool preselectPower;     // 1:Power or 0:VCD
        private bool gasOverheat;        // 1:GasOverheat or  0:
        private bool overheatEnabled;    // 1:OverheatEnabled or 0:OverheatDisabled
        private bool liquidCooling;      // 1:LiquidCooling or  0:LiquidTemperature
        private bool baseIsAverageTemp;  // 1:BaseIsAverageTemp or 0:BaseIsDewPoint
        private bool twinCompressor;     // 1:TwinCompressor or 0:SingleCompressor
        private bool enhancedLimits;     // 1:EnhancedLimits or 0:NormalLimits
        /// <summary>
        /// True when the CalcWithEcoStar bit is present. PiEcoStar reads this field directly and
        /// PiNormal reads its negation.
        /// </summary>
        private bool piEcoStar;
        private bool withoutNormCalcualtion; // false -> WithNormCalcualtion, true-> WithoutNormCalcualtion
        /// <summary>
        /// Flags maps CalcWithOEM onto this field. A mask with that bit therefore reads as
        /// OemDisabled true and OemEnabled false.
        /// </summary>
        private bool oemDisabled;        // false:OemEnabled, true-> OemDisabled
        private bool bimEnabled;         // 1:BimEnabled or 0:BimDisbled

        /// <summary>
        /// Inverse view of ImperialUnits. Setting SIUnits to true stores imperialUnits as false, so
        /// the two getters always disagree.
        /// </summary>
        public bool SIUnits {
            set { ImperialUnits = !value; }
            get { return !ImperialUnits; }
        }

        public bool ImperialUnits {
            set { imperialUnits = value; }
            get { return imperialUnits; }
        }

        /// <summary>
        /// PreselectType is true exactly when PreselectPower is false. Assigning either one
        /// overwrites the same field.
        /// </summary>
        public bool PreselectType {
            set { PreselectPower = !value; }
            get { return !PreselectPower; }
        }

        public bool PreselectPower {
            set { preselectPower = value; }
            get { return preselectPower; }
        }

        /// <summary>
        /// GasTemperature reads true whenever gasOverheat is false, so a mask without
        /// CalcWithSuperheat reads as GasTemperature.
        /// </summary>
        public bool GasTemperature {
            set { GasOverheat = !value; }
            get { return !GasOverheat; }
        }

        public bool GasOverheat {
            set { gasOverheat = value; }
            get { return gasOverheat; }
        }

        /// <summary>
        /// OverheatDisabled reads true only while overheatEnabled is false, which is the state
        /// after the parameterless constructor.
        /// </summary>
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

        /// <summary>
        /// WithNormCalcualtion is the reading on a fresh object, because withoutNormCalcualtion
        /// starts false.
        /// </summary>
        public bool WithNormCalcualtion {
            set { WithoutNormCalcualtion = !value; }
            get { return !WithoutNormCalcualtion; }
        }

        public bool WithoutNormCalcualtion {
            set { withoutNormCalcualtion = value; }
            get { return withoutNormCalcualtion; }
        }

        /// <summary>
        /// Like the other pairs, this is inverted: PiNormal is the logical opposite of PiEcoStar
        /// over the same field.
        /// </summary>
        public bool PiNormal {
            set { PiEcoStar = !value; }
            get { return !PiEcoStar; }
        }

        public bool PiEcoStar {
            set { piEcoStar = value; }
            get { return piEcoStar; }
        }


        /// <summary>
        /// Unlike most pairs, here the stored field is the negative form, and OemEnabled below is
        /// derived from it.
        /// </summary>
        public bool OemDisabled {
            set { oemDisabled = value; }
            get { return oemDisabled; }
        }

        public bool OemEnabled {
            set { OemDisabled = !value; }
            get { return !OemDisabled; }
        }

        /// <summary>
        /// Reads true whenever bimEnabled is false, so it is true for a mask without CalcWithBIM.
        /// </summary>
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
        /// Decodes f through the Flags setter, so every one of the twelve fields is set from f and
        /// none keeps its default.
        /// </summary>
        public FlagsHelper(int f) {
            Flags = f;
        }

        /// <summary>
        /// The setter makes each field true when its bit is present in value, independent of the
        /// other bits. The getter starts from 0 and ORs in the bit of every true field. Only the
        /// twelve fields feed the getter, so other bits in an assigned mask are not kept. The mask
        /// always holds the positive field form: a set CalcWithSubcooling bit means LiquidCooling
        /// true and LiquidTemperature false.
        /// </summary>
        public int Flags {
            set {
                imperialUnits   = ( value & (int)enFlags.CalcWithIPUnits        ) != 0;
                preselectPower  = ( value & (int)enFlags.CalcWithCapacity  ) != 0;
                gasOverheat     = ( value & (int)enFlags.CalcWithSuperheat     ) != 0;
                overheatEnabled = ( value & (int)enFlags.CalcWithUsefulSuperheat ) != 0;
                liquidCooling   = ( value & (int)enFlags.CalcWithSubcooling   ) != 0;
                baseIsAverageTemp = ( value & (int)enFlags.CalcWithMiddleTemp  ) != 0;
                twinCompressor  = ( value & (int)enFlags.CalcWithTandem  ) != 0;
                enhancedLimits  = ( value & (int)enFlags.CalcWithExpansion  ) != 0;
                withoutNormCalcualtion = ( value & (int)enFlags.SkipNormCalc ) != 0;
                piEcoStar       = ( value & (int)enFlags.CalcWithEcoStar       ) != 0;
                oemDisabled     = ( value & (int)enFlags.CalcWithOEM       ) != 0;
                bimEnabled      = ( value & (int)enFlags.CalcWithBIM      ) != 0;
            }
            get {
                // Literal 0 converts to any enum type, so r starts with no members set. The final
                // cast turns the combined members back into the int.
                enFlags r = 0;
                if( imperialUnits     ) r |= enFlags.CalcWithIPUnits       ;
                if( preselectPower    ) r |= enFlags.CalcWithCapacity ;
                if( gasOverheat       ) r |= enFlags.CalcWithSuperheat    ;
                if( overheatEnabled   ) r |= enFlags.CalcWithUsefulSuperheat;
                if( liquidCooling     ) r |= enFlags.CalcWithSubcooling  ;
                if( baseIsAverageTemp ) r |= enFlags.CalcWithMiddleTemp;
                if( twinCompressor    ) r |= enFlags.CalcWithTandem ;
                if( enhancedLimits    ) r |= enFlags.CalcWithExpansion ;
                if( withoutNormCalcualtion ) r |= enFlags.SkipNormCalc ;
                if( piEcoStar         ) r |= enFlags.CalcWithEcoStar      ;
                if( oemDisabled       ) r |= enFlags.CalcWithOEM      ;
                if( bimEnabled        ) r |= enFlags.CalcWithBIM     ;
                return (int)r;
            }
        }
    }
}
