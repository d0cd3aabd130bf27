/*
 * Builds the input form of a module that starts with a series selection, and drives its refresh
 * through a fixed chain. InternalUpdateAll starts at the series input, and each ChainUpdate_
 * override calls the Update_ of the next input, passing the chain and reset modes on. The chain
 * ends in Update_Visibility. At construction, the user group decides whether capacity regulation
 * or sliding power control is added, and the chain repeats the same test to refresh whichever one
 * exists. Visibility depends on the PAR and EER modes, on calculation results and on whether the
 * refrigerant is R170.
 */
using enInputId = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
using InputId = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
namespace Tordalio
{
    public class UILogicOS : UILogicBase
    {
        /// <summary>
        /// Nesting depth of ChainUpdate_First on this instance.
        /// </summary>
        private int updateFirstCounter = 0;
        public UILogicOS(CalculationBase calc) : base(calc)
        {
            // Reihenfolge der Input-Feldder
            AddInput_Series();       
            AddInput_Refrigerant();  
            AddInput_BaseTemp();     
            // Verdichterauswahl
            AddInput_Group(5, "GROUP_ComprSelection", true, true);
            AddInput_Capacity();     
            AddInput_ComprType();
            AddInput_IncOldTypes();
            // Registers circle compressor list 1 with true, the same flag the chain later passes
            // when refreshing it.
            AddInput_CircleComprList(1, true);  
            // Betriebspunkt
            AddInput_Group(9, "GROUP_OperatingPoint", true, true);
            AddInput_CalcMethod();
            AddInput_Temp0(); 
            AddInput_TempCond();     
            AddInput_OpPointsMatrix();   
            // Betriebsbedingungen
            AddInput_Group(15, "GROUP_OperatingConditions", true, true);
            AddInput_Economizer();
            AddInput_SubcMethod();
            AddInput_TempLiquid(); 
            AddInput_TempLiquidSubc();
            AddInput_TempSuction();
            AddInput_TempUsefulSuperheat();
            AddInput_AdditionalCooling();
            AddInput_TempMaxDischarge();
            // Label shown in place of the cooling inputs when external cooling applies.
            AddInput_Label((int)enInputId.ExternalCoolingLabel, "SEL_CoolingMethod_ExternalCooling", true);
            AddInput_ExternalOilCooling();
            // Only one of the two power inputs is ever added, so later lookups have to allow for
            // the missing one.
            if (calc.Options.UserGroup == enUserGroup.ACP)
            {
                AddInput_CapacityRegulation();
            }
            else
            {
                AddInput_SlidingPowerControl();
            }
            // Antrieb
            AddInput_Group(38, "GROUP_Drive", true, true);
            AddInput_ComprRPM();
        }

        protected override void InternalUpdateAll(bool reset = false)
        {
            // Starts the chain at the series input, the first input of this form, and hands the
            // reset mode to every chained step.
            Update_Series(UIChainMode.Chained, reset ? UIResetMode.Reset : UIResetMode.Normal, null);
        }

        protected override void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
        {
            try
            {
                // Nesting deeper than nine levels skips the restart and logs instead. Example: a
                // restart that keeps triggering itself runs nine levels deep, then the tenth call
                // only logs and the calls unwind.
                updateFirstCounter++;
                if (updateFirstCounter < 10)
                {
                    Update_Series(chain, reset, null);
                }
                else
                {
                    GlobalOptions.WriteLog("UILogicOS::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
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
                // Clears the depth on any exception before rethrowing, so later restarts are not
                // refused.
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
            Update_BaseTemp(chain, reset, null);
        }

        protected override void ChainUpdate_BaseTemp(UIChainMode chain, UIResetMode reset)
        {
            // The calculation method is refreshed before capacity, compressor type and the
            // older-types switch, even though all three come before it on the form.
            Update_CalcMethod(chain, reset, null);
        }

        protected override void ChainUpdate_CalcMethod(UIChainMode chain, UIResetMode reset)
        {
            Update_Capacity(chain, reset, null);
        }

        protected override void ChainUpdate_Capacity(UIChainMode chain, UIResetMode reset)
        {
            Update_ComprType(chain, reset, null);
        }

        protected override void ChainUpdate_ComprType(UIChainMode chain, UIResetMode reset)
        {
            Update_IncOldTypes(chain, reset, null);
        }

        protected override void ChainUpdate_IncOldTypes(UIChainMode chain, UIResetMode reset)
        {
            // Continues through ChainUpdate_CircleComprList1 to the operating-point temperatures.
            Update_CircleComprList(chain, reset, true);
        }

        protected override void ChainUpdate_CircleComprList1(UIChainMode chain, UIResetMode reset)
        {
            Update_Temp0(chain, reset, null);
        }

        protected override void ChainUpdate_Temp0(UIChainMode chain, UIResetMode reset)
        {
            Update_TempCond(chain, reset, null);
        }

        protected override void ChainUpdate_TempCond(UIChainMode chain, UIResetMode reset)
        {
            Update_OpPointsMatrix(chain, reset);
        }

        protected override void ChainUpdate_OpPointsMatrix_Hdln(UIChainMode chain, UIResetMode reset)
        {
            // Both the headline and the line of the matrix hand over to the economizer.
            Update_Economizer(chain, reset, null);
        }

        protected override void ChainUpdate_OpPointsMatrix_Line(UIChainMode chain, UIResetMode reset)
        {
            Update_Economizer(chain, reset, null);
        }

        protected override void ChainUpdate_Economizer(UIChainMode chain, UIResetMode reset)
        {
            Update_SubcMethod(chain, reset, null);
        }
        
        protected override void ChainUpdate_SubcMethod(UIChainMode chain, UIResetMode reset)
        {
            Update_TempLiquid(chain, reset, null);
        }
        
        protected override void ChainUpdate_TempLiquid(UIChainMode chain, UIResetMode reset)
        {
            Update_TempLiquidSubc(chain, reset, null);
        }
        
        protected override void ChainUpdate_TempLiquidSubc(UIChainMode chain, UIResetMode reset)
        {
            Update_TempSuction(chain, reset, null);
        }
        
        protected override void ChainUpdate_TempSuction(UIChainMode chain, UIResetMode reset)
        {
            Update_TempUsefulSuperheat(chain, reset, null);
        }

        protected override void ChainUpdate_TempUsefulSuperheat(UIChainMode chain, UIResetMode reset)
        {
            Update_AdditionalCooling(chain, reset, null);
        }

        protected override void ChainUpdate_AdditionalCooling(UIChainMode chain, UIResetMode reset)
        {
            Update_TempMaxDischarge(chain, reset, null);
        }

        protected override void ChainUpdate_TempMaxDischarge(UIChainMode chain, UIResetMode reset)
        {
            Update_ExternalOilCooling(chain, reset, null);
        }

        protected override void ChainUpdate_ExternalOilCooling(UIChainMode chain, UIResetMode reset)
        {
            // Must pick the same branch as the constructor, so the chain refreshes the input that
            // was actually added.
            if (Calculation.Options.UserGroup == enUserGroup.ACP) 
            {
                Update_CapacityRegulation(chain, reset, null);
            }
            else
            {
                Update_SlidingPowerControl(chain, reset, null);
            }        
        }

        protected override void ChainUpdate_CapacityRegulation(UIChainMode chain, UIResetMode reset)
        {
            // Both power inputs lead to compressor rpm, the last chained input.
            Update_ComprRPM(chain, reset, null);
        }

        protected override void ChainUpdate_SlidingPowerControl(UIChainMode chain, UIResetMode reset)
        {
            Update_ComprRPM(chain, reset, null);
        }
        
        protected override void ChainUpdate_ComprRPM(UIChainMode chain, UIResetMode reset)
        {
            // Visibility is decided only after every chained input has been refreshed.
            Update_Visibility();
        }

        /// <summary>
        /// Each lookup is null-checked because some inputs, such as capacity regulation, exist for
        /// only one user group. A wanted visibility is applied only when it changes, followed by an
        /// unchained Normal refresh of that input alone. Example: with ModePAR false and ModeEER
        /// true, CalcMethod and SubcoolMethod are shown, Economizer, Temp0 and TempCond are hidden,
        /// and IncludeOldTypes stays visible.
        /// </summary>
        private void Update_Visibility()
        {
            // Overwritten in each block that finds its element before it is compared.
            bool vis = false;
            InputElement inpEl = FindElement((int)enInputId.CapaRegulation);
            if (inpEl != null)
            {
                vis = Calculation.GetCapacityRegulationList().Visible;
                if (inpEl.IsVisible != vis)
                {
                    inpEl.IsVisible = vis; 
                    Update_CapacityRegulation(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
                }
            }

            inpEl = FindElement((int)enInputId.CalcMethod);
            if (inpEl != null)
            {
                vis = (InputData.ModePAR || InputData.ModeEER);
                if (inpEl.IsVisible != vis)
                {
                    inpEl.IsVisible = vis;
                    Update_CalcMethod(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
                }
            }

            inpEl = FindElement((int)enInputId.Economizer);
            if (inpEl != null)
            {
                vis = (InputData.ModePAR == false && InputData.ModeEER == false);
                if (inpEl.IsVisible != vis)
                {
                    inpEl.IsVisible = vis;
                    Update_Economizer(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
                }
            }

            inpEl = FindElement((int)enInputId.IncludeOldTypes);
            if (inpEl != null)
            {
                vis = (InputData.ModePAR == false);
                if (inpEl.IsVisible != vis)
                {
                    inpEl.IsVisible = vis;
                    Update_IncOldTypes(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
                }
            }
            
            inpEl = FindElement((int)enInputId.SubcoolMethod);
            if (inpEl != null) 
            {
                vis = (InputData.ModePAR || InputData.ModeEER);
                if (inpEl.IsVisible != vis)
                {
                    inpEl.IsVisible = vis;
                    Update_SubcMethod(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
                }
            }

            // The circle list elements and, below, the matrix decide their own visibility in
            // helpers.
            ShowCircleComprListElements(1);

            inpEl = FindElement((int)enInputId.Temp0);
            if (inpEl != null)
            {
                vis = (InputData.ModePAR == false) && (InputData.ModeEER == false);
                if (inpEl.IsVisible != vis)
                {
                    inpEl.IsVisible = vis;
                    Update_Temp0(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
                }
            }

            inpEl = FindElement((int)enInputId.TempCond);
            if (inpEl != null)
            {
                vis = (InputData.ModePAR == false) && (InputData.ModeEER == false);
                if (inpEl.IsVisible != vis)
                {
                    inpEl.IsVisible = vis;
                    Update_TempCond(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
                }
            }

            ShowOpPointsMatrixElements();

            inpEl = FindElement((int)enInputId.TempLiquidSubc);
            if (inpEl != null)
            {
                // Follows the visibility of the calculation's subcooling mode list, fetched
                // without reset.
                vis = Calculation.GetLiqTempSubcModeList(false).Visible;
                if (inpEl.IsVisible != vis)
                {
                    inpEl.IsVisible = vis;
                    Update_TempLiquidSubc(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
                }
            }

            // R170 switches the form to external cooling: the cooling method and maximum discharge
            // temperature are hidden, while the external-cooling label and the oil-cooling input
            // are shown. These four are set directly on every pass, without a per-input refresh.
            bool ExtCool = (Calculation.Input.Refrigerant == enRef.R170);

            inpEl = FindElement((int)enInputId.CoolingMethod);
            if (inpEl != null)
            {
                inpEl.IsVisible = !ExtCool;
            }

            inpEl = FindElement((int)enInputId.TempMaxDischrg);
            if (inpEl != null)
            {
                inpEl.IsVisible = !ExtCool;
            }

            inpEl = FindElement((int)enInputId.ExternalCoolingLabel);
            if (inpEl != null)
            {
                inpEl.IsVisible = ExtCool;
            }

            inpEl = FindElement((int)enInputId.ExtOilColling);
            if (inpEl != null)
            {
                inpEl.IsVisible = ExtCool;
            }
        }
    }
}
