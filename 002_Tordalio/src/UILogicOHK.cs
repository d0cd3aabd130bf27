/*
 * Sets up the input form of one calculation module and drives its refresh. The constructor adds
 * inputs and group headers in display order, and InternalUpdateAll starts a chained update at the
 * method input. Each ChainUpdate_ override then calls the Update_ of the next input, passing the
 * chain and reset modes on. The chain ends in Update_Visibility, which shows or hides inputs
 * according to the PAR and EER modes and the calculation's results. It refreshes an input on its
 * own only when that input's visibility flips. A depth counter guards ChainUpdate_First against
 * runaway nesting.
 */
using enInputId = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
using InputId = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
namespace Tordalio
{
    public class UILogicOHK : UILogicBase
    {
        /// <summary>
        /// Depth of nested ChainUpdate_First calls, shared by every call on this instance.
        /// </summary>
        private int updateFirstCounter = 0;
        public UILogicOHK(CalculationBase calc) : base(calc)
        {
            //reihenfolge der inputs
            AddInput_Method();
            AddInput_Refrigerant();
            AddInput_BaseTemp();
            //Verdichterauswahl
            AddInput_Group(5, "GROUP_ComprSelection", true, true);
            AddInput_Capacity();
            AddInput_ComprType();
            // Registers circle compressor list 1; the chain passes the same false flag when it
            // refreshes this list.
            AddInput_CircleComprList(1, false);
            //Betriebspunkt
            AddInput_Group(9, "GROUP_OperatingPoint", true, true);
            AddInput_CalcMethod();
            AddInput_Temp0();
            AddInput_TempCond();
            AddInput_OpPointsMatrix();
            //Betriebsbedingungen
            AddInput_Group(15, "GROUP_OperatingConditions", true, true);
            AddInput_SubcMethod();
            AddInput_TempLiquid();
            AddInput_TempLiquidSubc();
            AddInput_TempSuction();
            AddInput_TempUsefulSuperheat();
            AddInput_CapacityRegulation();
            AddInput_ExpandedLimits();
            //Antrieb
            AddInput_Group(38, "GROUP_Drive", true, true);
            AddInput_ComprRPM();
            AddInput_MotorRPM();
            AddInput_DriveType();
            AddInput_ComprRPM2(true);
        }

        protected override void InternalUpdateAll(bool reset = false)
        {
            // The chosen reset mode travels down every chained step, so a single call resets the
            // whole form.
            Update_Method(UIChainMode.Chained, reset ? UIResetMode.Reset : UIResetMode.Normal, null);
        }

        protected override void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
        {
            try
            {
                // Each entry raises the depth, and at depth 10 the restart is skipped and logged
                // instead. Example: nine nested restarts still run, and the tenth only writes the
                // log line.
                updateFirstCounter++;
                if (updateFirstCounter < 10)
                {
                    // Restarts from the method input, the same starting point as
                    // InternalUpdateAll.
                    Update_Method(chain, reset, null);
                }
                else
                {
                    GlobalOptions.WriteLog("UILogicOHK::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
                }
                // Decrementing and clamping keep the counter at zero or above once the call
                // returns.
                updateFirstCounter--;
                if (updateFirstCounter < 0)
                {
                    updateFirstCounter = 0;
                }
            }
            catch
            {
                // An exception clears the depth before it is rethrown, so a failed pass cannot
                // leave the guard stuck near its limit.
                updateFirstCounter = 0;
                throw;
            }
        }

        protected override void ChainUpdate_Method(UIChainMode chain, UIResetMode reset)
        {
            Update_Refrigerants(chain, reset, null);
        }

        protected override void ChainUpdate_Refrigerants(UIChainMode chain, UIResetMode reset)
        {
            Update_BaseTemp(chain, reset, null);
        }

        protected override void ChainUpdate_BaseTemp(UIChainMode chain, UIResetMode reset)
        {
            // Update order differs from display order: the calculation method is refreshed before
            // capacity and compressor type, although it appears after them on the form.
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
            // The chain continues from this list through ChainUpdate_CircleComprList1.
            Update_CircleComprList(chain, reset, false);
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
            // The matrix update continues through either its headline override or its line
            // override, and both lead to the subcooling method.
            Update_OpPointsMatrix(chain, reset);
        }

        protected override void ChainUpdate_OpPointsMatrix_Hdln(UIChainMode chain, UIResetMode reset)
        {
            Update_SubcMethod(chain, reset, null);
        }

        protected override void ChainUpdate_OpPointsMatrix_Line(UIChainMode chain, UIResetMode reset)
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
            Update_CapacityRegulation(chain, reset, null);
        }

        protected override void ChainUpdate_CapacityRegulation(UIChainMode chain, UIResetMode reset)
        {
            Update_ExpandedLimits(chain, reset, null);
        }

        protected override void ChainUpdate_ExpandedLimits(UIChainMode chain, UIResetMode reset)
        {
            // Expanded limits hand over to the drive inputs, which close the chain.
            Update_ComprRPM(chain, reset, null);
        }
        
        protected override void ChainUpdate_ComprRPM(UIChainMode chain, UIResetMode reset)
        {
            Update_MotorRPM(chain, reset, null);
        }

        protected override void ChainUpdate_MotorRPM(UIChainMode chain, UIResetMode reset)
        {
            Update_DriveType(chain, reset, null);
        }

        protected override void ChainUpdate_DriveType(UIChainMode chain, UIResetMode reset)
        {
            Update_ComprRPM2(chain, reset, null);
        }

        protected override void ChainUpdate_ComprRPM2(UIChainMode chain, UIResetMode reset)
        {
            // Last step of the chain, so visibility is decided only after every input has its
            // fresh values.
            Update_Visibility();
        }

        /// <summary>
        /// Each block compares the wanted visibility with the current one. Only on a change does it
        /// set the new value and refresh that single input, unchained and with Normal reset, so
        /// toggling one input does not restart the whole chain. Example: with ModePAR true and
        /// ModeEER false, CalcMethod, SubcoolMethod and ComprRPM are shown, while Temp0, TempCond,
        /// MotorRPM, DriveType and ComprRPM2 are hidden.
        /// </summary>
        private void Update_Visibility()
        {
            bool vis;
            InputElement inpEl = FindElement((int)enInputId.CapaRegulation);
            // Visibility of capacity regulation comes from the calculation's list result rather
            // than from the modes.
            GetCapacityRegulationListResult capReg = Calculation.GetCapacityRegulationList();
            if (inpEl.IsVisible != capReg.Visible)
            {
                inpEl.IsVisible = capReg.Visible;
                Update_CapacityRegulation(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }

            inpEl = FindElement((int)enInputId.ExpandedLimits);
            // Only the Visible flag of this check result is used.
            CheckResult expLmCk = Calculation.GetExpandedLimitsCheck(true);
            if (inpEl.IsVisible != expLmCk.Visible)
            {
                inpEl.IsVisible = expLmCk.Visible;
                Update_ExpandedLimits(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }

            inpEl = FindElement((int)enInputId.CalcMethod);
            vis = (InputData.ModePAR || InputData.ModeEER);
            if (inpEl.IsVisible != vis)
            {
                inpEl.IsVisible = vis;
                Update_CalcMethod(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }

            inpEl = FindElement((int)enInputId.SubcoolMethod);
            vis = (InputData.ModePAR || InputData.ModeEER);
            if (inpEl.IsVisible != vis)
            {
                inpEl.IsVisible = vis;
                Update_SubcMethod(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }

            // The circle compressor list elements and, further down, the operating-point matrix
            // set their own visibility through helpers.
            ShowCircleComprListElements(1);

            inpEl = FindElement((int)enInputId.Temp0);
            vis = (InputData.ModePAR == false) && (InputData.ModeEER == false);
            if (inpEl.IsVisible != vis)
            {
                inpEl.IsVisible = vis;
                Update_Temp0(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }

            inpEl = FindElement((int)enInputId.TempCond);
            vis = (InputData.ModePAR == false) && (InputData.ModeEER == false);
            if (inpEl.IsVisible != vis)
            {
                inpEl.IsVisible = vis;
                Update_TempCond(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }

            ShowOpPointsMatrixElements();

            inpEl = FindElement((int)enInputId.ComprRPM);
            vis = InputData.ModePAR;
            // The PAR rpm trigger is cleared on every visibility pass, whether or not the
            // element's visibility changes.
            InputData.Rpmtrigger_par = false;
            if (inpEl.IsVisible != vis)
            {
                inpEl.IsVisible = vis;
                Update_ComprRPM(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }

            inpEl = FindElement((int)enInputId.MotorRPM);
            vis = InputData.ModePAR == false;
            if (inpEl.IsVisible != vis)
            {
                inpEl.IsVisible = vis;
                Update_MotorRPM(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }

            inpEl = FindElement((int)enInputId.DriveType);
            vis = InputData.ModePAR == false;
            if (inpEl.IsVisible != vis)
            {
                inpEl.IsVisible = vis;
                Update_DriveType(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }

            inpEl = FindElement((int)enInputId.ComprRPM2); 
            vis = InputData.ModePAR == false;
            // Likewise, the standard rpm trigger is cleared on every pass.
            InputData.Rpmtrigger_std = false;
            if (inpEl.IsVisible != vis)
            {
                inpEl.IsVisible = vis;
                Update_ComprRPM2(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }

            inpEl = FindElement((int)enInputId.TempLiquidSubc);
            // Liquid subcooling temperature follows the visibility of the calculation's mode list,
            // fetched without reset.
            vis = Calculation.GetLiqTempSubcModeList(false).Visible;
            if (inpEl.IsVisible != vis)
            {
                inpEl.IsVisible = vis;
                Update_TempLiquidSubc(UIChainMode.Unchained, UIResetMode.Normal, inpEl);
            }
        }
    }
}
