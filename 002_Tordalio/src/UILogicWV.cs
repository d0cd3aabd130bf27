/*
 * Builds the input form of a module with series, refrigerant, cooling medium, pass count, water
 * temperatures and fouling inputs. It refreshes the form through a chain in which every
 * ChainUpdate_ override calls the Update_ of the next input, in the same order the inputs were
 * added. The chain's final step, Update_Visibility, does nothing, so every input keeps the
 * visibility it already has.
 */
namespace Tordalio
{
    public class UILogicWV : UILogicBase
    {
        /// <summary>
        /// Depth of nested ChainUpdate_First calls on this instance.
        /// </summary>
        private int updateFirstCounter = 0;
        public UILogicWV(CalculationBase calc) : base(calc)
        {
            AddInput_Series();          // Serie
            AddInput_Refrigerant();     // Kältemittel
            AddInput_CoolingMedium();   // Kühlmedium
            AddInput_WaterConc();       // Wasser/Luft
            // Verdichterauswahl
            AddInput_Group(5, "GROUP_CondSelection", true, true);
            AddInput_Capacity();        // Kühlleistung
            AddInput_ComprType();       // Verdichter
            AddInput_PassCount();       // Anzahl Wärmetauscherpassagen
            // Betriebspunkt
            AddInput_Group(9, "GROUP_OperatingPoint", true, true);
            AddInput_CondTempCap();     // Verflüssigungstemperatur/kapazität
            AddInput_DischargeGasTemp();// Verdampfungs/sattdampftemp.
            AddInput_WaterInTemp();     // Eintrittstemperatur Wasser/Luft
            AddInput_WaterOutTempVol(); // AustrittstemperaturWasser/Volumenstrom Luft
            // Betriebsbedingungen
            AddInput_Group(15, "GROUP_OperatingConditions", true, true);
            AddInput_TempLiquid();      // Flüssigkeitstemeratur
            AddInput_Fouling();         // Fouling
        }

        protected override void InternalUpdateAll(bool reset = false)
        {
            // A reset passes UIResetMode.Reset down every chained step, starting at the series.
            Update_Series(UIChainMode.Chained, reset ? UIResetMode.Reset : UIResetMode.Normal, null);
        }

        protected override void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
        {
            try
            {
                updateFirstCounter++;
                // Up to nine nested restarts run the chain; at depth 10 the call only writes the
                // log line.
                if (updateFirstCounter < 10)
                {
                    Update_Series(chain, reset, null);
                }
                else
                {
                    GlobalOptions.WriteLog("UILogicWV::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
                }
                updateFirstCounter--;
                // The clamp keeps the depth at zero or above after returning.
                if (updateFirstCounter < 0)
                {
                    updateFirstCounter = 0;
                }
            }
            catch
            {
                // Zeroed on exception so the guard does not stay raised for later calls.
                updateFirstCounter = 0;
                throw;
            }
        }

        protected override void ChainUpdate_Series(UIChainMode chain, UIResetMode reset)
        {
            Update_Refrigerants(chain, reset, null);
        }

        protected override void ChainUpdate_Refrigerants(UIChainMode chain, UIResetMode reset)
        {
            // Cooling medium follows the refrigerant directly, before water concentration and
            // capacity.
            Update_CoolingMedium(chain, reset, null);
        }

        protected override void ChainUpdate_CoolingMedium(UIChainMode chain, UIResetMode reset)
        {
            Update_WaterConc(chain, reset, null);
        }

        protected override void ChainUpdate_WaterConc(UIChainMode chain, UIResetMode reset)
        {
            Update_Capacity(chain, reset, null);
        }

        protected override void ChainUpdate_Capacity(UIChainMode chain, UIResetMode reset)
        {
            Update_ComprType(chain, reset, null);
        }

        protected override void ChainUpdate_ComprType(UIChainMode chain, UIResetMode reset)
        {
            Update_PassCount(chain, reset, null);
        }

        protected override void ChainUpdate_PassCount(UIChainMode chain, UIResetMode reset)
        {
            // Pass count is refreshed before the operating-point inputs that follow it on the
            // form.
            Update_CondTempCap(chain, reset, null);
        }

        protected override void ChainUpdate_CondTempCap(UIChainMode chain, UIResetMode reset)
        {
            Update_DischargeGasTemp(chain, reset, null);
        }

        protected override void ChainUpdate_DischargeGasTemp(UIChainMode chain, UIResetMode reset)
        {
            Update_WaterInTemp(chain, reset, null);
        }

        protected override void ChainUpdate_WaterInTemp(UIChainMode chain, UIResetMode reset)
        {
            Update_WaterOutTempVol(chain, reset, null);
        }

        protected override void ChainUpdate_WaterOutTempVol(UIChainMode chain, UIResetMode reset)
        {
            // Leaving the operating-point group, the chain moves on to the liquid temperature in
            // the conditions group.
            Update_TempLiquid(chain, reset, null);
        }
        
        protected override void ChainUpdate_TempLiquid(UIChainMode chain, UIResetMode reset)
        {
            Update_Fouling(chain, reset, null);
        }

        protected override void ChainUpdate_Fouling(UIChainMode chain, UIResetMode reset)
        {
            // Fouling is the last chained input, so the chain ends here.
            Update_Visibility();
        }

        /// <summary>
        /// Empty: this form defines no visibility rules.
        /// </summary>
        private void Update_Visibility()
        {
            
        }
    }
}
