/*
 * Builds the input form of a module that starts at the refrigerant, with groups for compressor
 * selection, operating point, operating conditions, capacity control and power supply. It
 * refreshes the form through a chain in which each ChainUpdate_ override calls the next input's
 * Update_ and passes the chain and reset modes on. The chain follows the order in which the inputs
 * were added. Its last step, Update_Visibility, changes nothing, so every input keeps its
 * visibility.
 */
namespace Tordalio
{
    public class UILogicSHK : UILogicBase
    {
        /// <summary>
        /// Nesting depth of ChainUpdate_First on this instance; a restart at depth 10 is logged and
        /// skipped.
        /// </summary>
        private int updateFirstCounter = 0;
        public UILogicSHK(CalculationBase calc) : base(calc)
        {
            //reihenfolge der inputs
            AddInput_Refrigerant();
            AddInput_BaseTemp();
            //Verdichterauswahl
            AddInput_Group(5, "GROUP_ComprSelection", true, true);
            AddInput_Capacity();
            AddInput_ComprType();
            //Betriebspunkt
            AddInput_Group(9, "GROUP_OperatingPoint", true, true);
            AddInput_Temp0();
            AddInput_TempCond();
            //Betriebsbedingungen
            AddInput_Group(15, "GROUP_OperatingConditions", true, true);
            AddInput_LiquidSubCooler();
            AddInput_TempLiquid();
            AddInput_TempSuction();
            AddInput_TempUsefulSuperheat();
            //Leistungsregelung
            AddInput_Group(38, "td_capreg", true, true);
            AddInput_PowerControlNone();
            AddInput_PowerControlVaripack();
            //Netzbedingungen
            AddInput_Group(53, "GROUP_PowerSupply", true, true);
            AddInput_PowerFrequence();
            AddInput_MotorVoltage();
        }

        protected override void InternalUpdateAll(bool reset = false)
        {
            // With no series or method input, both the full update and a restart begin at the
            // refrigerant.
            Update_Refrigerants(UIChainMode.Chained, reset ? UIResetMode.Reset : UIResetMode.Normal, null);
        }

        protected override void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
        {
            try
            {
                // Raising the depth before the check means at most nine nested restarts run the
                // chain.
                updateFirstCounter++;
                if (updateFirstCounter < 10)
                {
                    Update_Refrigerants(chain, reset, null);
                }
                else
                {
                    GlobalOptions.WriteLog("UILogicSHK::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
                }
                updateFirstCounter--;
                // The clamp keeps the depth non-negative after unwinding.
                if (updateFirstCounter < 0)
                {
                    updateFirstCounter = 0;
                }
            }
            catch
            {
                // Reset on failure so a thrown update cannot block later restarts.
                updateFirstCounter = 0;
                throw;
            }
        }

        protected override void ChainUpdate_Refrigerants(UIChainMode chain, UIResetMode reset)
        {
            Update_BaseTemp(chain, reset, null);
        }

        protected override void ChainUpdate_BaseTemp(UIChainMode chain, UIResetMode reset)
        {
            // Base temperature leads straight to capacity, since this form has no
            // calculation-method input.
            Update_Capacity(chain, reset, null);
        }

        protected override void ChainUpdate_Capacity(UIChainMode chain, UIResetMode reset)
        {
            Update_ComprType(chain, reset, null);
        }

        protected override void ChainUpdate_ComprType(UIChainMode chain, UIResetMode reset)
        {
            Update_Temp0(chain, reset, null);
        }

        protected override void ChainUpdate_Temp0(UIChainMode chain, UIResetMode reset)
        {
            Update_TempCond(chain, reset, null);
        }

        protected override void ChainUpdate_TempCond(UIChainMode chain, UIResetMode reset)
        {
            // The liquid subcooler is refreshed before the liquid temperature, matching their
            // order on the form.
            Update_LiquidSubCooler(chain, reset, null);
        }

        protected override void ChainUpdate_LiquidSubCooler(UIChainMode chain, UIResetMode reset)
        {
            Update_TempLiquid(chain, reset, null);
        }

        protected override void ChainUpdate_TempLiquid(UIChainMode chain, UIResetMode reset)
        {
            Update_TempSuction(chain, reset, null);
        }

        protected override void ChainUpdate_TempSuction(UIChainMode chain, UIResetMode reset)
        {
            Update_TempUsefulSuperheat(chain, reset, null);
        }

        protected override void ChainUpdate_TempUsefulSuperheat(UIChainMode chain, UIResetMode reset)
        {
            // The two power-control inputs are refreshed back to back, the plain one before the
            // Varipack one.
            Update_PowerControlNone(chain, reset, null);
        }

        protected override void ChainUpdate_PowerControlNone(UIChainMode chain, UIResetMode reset)
        {
            Update_PowerControlVaripack(chain, reset, null);
        }

        protected override void ChainUpdate_PowerControlVaripack(UIChainMode chain, UIResetMode reset)
        {
            Update_PowerFrequence(chain, reset, null);
        }

        protected override void ChainUpdate_PowerFrequence(UIChainMode chain, UIResetMode reset)
        {
            Update_MotorVoltage(chain, reset, null);
        }
        
        /// <summary>
        /// Motor voltage is the last chained input; after it the chain stops at the empty
        /// visibility step.
        /// </summary>
        protected override void ChainUpdate_MotorVoltage(UIChainMode chain, UIResetMode reset)
        {
            Update_Visibility();
        }

        /// <summary>
        /// Empty, so no input here changes visibility during updates.
        /// </summary>
        private void Update_Visibility()
        {

        }
    }
}
