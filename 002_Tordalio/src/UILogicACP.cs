/*
 * Builds the ACP input screen and keeps its fields in step with the calculation data. The
 * constructor adds groups and fields to its own list and to the base InputElements list. When a
 * field changes, that field and every field after it are updated, and then a change event is
 * fired. The ChainUpdate overrides link the base class's update steps into one fixed sequence that
 * ends by setting visibility.
 */
using System.Collections.Generic;
using Tordalio.UI;
using Tordalio.UI.ACP;

namespace Tordalio
{
    public class UILogicACP : UILogicBase
    {
        /// <summary>
        /// Order matters: UiInputFieldChanged updates the changed field and every field after it in
        /// this list, so a field must come after the fields it depends on.
        /// </summary>
        readonly List<UiInputField> mMyInputFields = new List<UiInputField>();

        /// <summary>
        /// Nesting count for ChainUpdate_First, used to write a log entry when it reaches 10.
        /// </summary>
        private int updateFirstCounter = 0;

        public UILogicACP(CalculationBase calc) : base(calc)
        {
            #region Head: Basic Configuration
                AddInput_Group(5, "ACP_Head_Config", true, true);

                // The fields follow this pattern: the wrapper goes into mMyInputFields so it
                // receives updates, and its MyElement goes into the base InputElements list.
                UiInputField inputField = new AcpInputFied_AutoManuSwitch(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_CoolingCapacity(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_Refrigerant(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_Application(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_CompressorCount(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_Compressor(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_ModeVSD(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);
            #endregion

            #region Head: Compressor-Configuration     
                AddInput_Group(9, "ACP_Head_Compressor_Config", true, true);

                inputField = new AcpInputField_PowerFrequence(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_CompressorHeader(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_MotorSetting(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_CompressorFrequency(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_MotorSize(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);
            #endregion

            #region Head: Operating Points
                AddInput_Group(15, "ACP_Head_Operating_Points", true, true);

                // This wrapper goes into mMyInputFields only, so it takes part in updates but adds
                // no second element to InputElements.
                inputField = new AcpInputField_PowerFrequence(this);
                mMyInputFields.Add(inputField);

                // Two sets follow, the first created with false and the second with true. Each set
                // has a count field and op point fields for indexes 0 and 1.
                inputField = new Tordalio.UI.ACP.AcpinputField_NoOfOpPoints(this, false);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new Tordalio.UI.ACP.AcpInputField_OpPoint(this, 0, false);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new Tordalio.UI.ACP.AcpInputField_OpPoint(this, 1, false);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new Tordalio.UI.ACP.AcpinputField_NoOfOpPoints(this, true);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new Tordalio.UI.ACP.AcpInputField_OpPoint(this, 0, true);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new Tordalio.UI.ACP.AcpInputField_OpPoint(this, 1, true);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);
            #endregion

            #region Head: Operating Conditions
                AddInput_Group(38, "ACP_Head_Operating_Conditions", true, true);

                inputField = new AcpInputField_SubcoolingMethod(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_SubCoolingOrLiquidTemp(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);
            #endregion

            #region Head: Oil Cooler
                AddInput_Group(53, "ACP_Head_Oil_Cooler", true, true);

                inputField = new AcpInputField_OilCooler(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_OilCoolerCoolant(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);
                
                inputField = new AcpInputField_OilCoolerCoolantInletTemp(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);

                inputField = new AcpInputField_OilCoolerCoolantOutTempOrVol(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);
            #endregion

            #region Head: Oil Separator
                AddInput_Group(113, "ACP_Head_Oil_Separator", true, true);

                inputField = new AcpInputField_OilSeparator(this);
                mMyInputFields.Add(inputField);
                InputElements.Add(inputField.MyElement);
            #endregion
        }

        /// <summary>
        /// If ModePAR is on and ModeEER is off, the calculation method is forced to Points1. In
        /// every case GetOpPointsMatrix(true) runs afterwards.
        /// </summary>
        private void Input_ModePARChanged(object sender, System.EventArgs e)
        {
            if (InputData.ModePAR && !InputData.ModeEER)
            {
                InputData.CalcMethod = enCalcMethod.Points1;
            }
            Calculation.GetOpPointsMatrix(true);
        }

        /// <summary>
        /// Example: with fields A, B and C, and inputID matching B, fields B and C are updated but
        /// A is not. If no element matches, nothing is updated, but InputDataChanged is still
        /// fired.
        /// </summary>
        public override void UiInputFieldChanged(int inputID)
        {
            bool updated = false;
                foreach (var inputField in mMyInputFields)
                {
                    // Once set, updated stays true, so every later field in the list is updated as
                    // well.
                    if (inputField.MyElement.ElementId == inputID) updated = true;

                    if (updated) inputField.Update(UIResetMode.Normal);
                }
            FireLogicChangeEvent(LogicChangeType.InputDataChanged, false);
        }
        /// <summary>
        /// Updates every field once, in list order, using Reset mode when reset is true and Normal
        /// mode otherwise.
        /// </summary>
        protected override void InternalUpdateAll(bool reset = false)
        {
            foreach (UiInputField inputField in mMyInputFields)
            {
                inputField.Update(reset ? UIResetMode.Reset : UIResetMode.Normal);
            }
        }
        /// <summary>
        /// Raises the nesting count and writes a log entry once it reaches 10, then lowers it again
        /// and clamps it at zero. It does not call any next chain step.
        /// </summary>
        protected override void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
        {
            try
            {
                if (++updateFirstCounter >= 10)
                {
                    GlobalOptions.WriteLog("UILogicACP::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
                }

                --updateFirstCounter;

                if(updateFirstCounter < 0)
                {
                    updateFirstCounter = 0;
                }
            }
            catch
            {
                // On an exception the counter goes back to zero before the rethrow, so a failed
                // call does not leave it raised.
                updateFirstCounter = 0;
                throw;
            }
        }
        /// <summary>
        /// Each override below hands on to the next step, in this order: Capacity, ComprType,
        /// UsageType, CompressorCountSelection, ModelSelection, CalcMethod, OpPointsMatrix, then
        /// TempLiquid through MotorVoltage, and finally visibility.
        /// </summary>
        protected override void ChainUpdate_UsesFrequencyConverter(UIChainMode chain, UIResetMode reset)
        {
            Update_Capacity(chain, reset);
        }
        protected override void ChainUpdate_Capacity(UIChainMode chain, UIResetMode reset)
        {
            Update_ComprType(chain, reset);
        }
        protected override void ChainUpdate_ComprType(UIChainMode chain, UIResetMode reset)
        {
            Update_UsageType(chain, reset);
        }
        protected override void ChainUpdate_UsageType(UIChainMode chain, UIResetMode reset)
        {
            Update_CompressorCountSelection(chain, reset);
        }
        protected override void ChainUpdate_CompressorCountSelection(UIChainMode chain, UIResetMode reset)
        {
            Update_ModelSelection(chain, reset);
        }
        protected override void ChainUpdate_ModelSelection(UIChainMode chain, UIResetMode reset)
        {
            Update_CalcMethod(chain, reset);
        }
        protected override void ChainUpdate_CalcMethod(UIChainMode chain, UIResetMode reset)
        {
            Update_OpPointsMatrix(chain, reset);
        }
        /// <summary>
        /// Both the headline step and the line step of the op points matrix continue with
        /// TempLiquid, so either one joins the same remaining chain.
        /// </summary>
        protected override void ChainUpdate_OpPointsMatrix_Hdln(UIChainMode chain, UIResetMode reset)
        {
            Update_TempLiquid(chain, reset);
        }
        protected override void ChainUpdate_OpPointsMatrix_Line(UIChainMode chain, UIResetMode reset)
        {
            Update_TempLiquid(chain, reset);
        }
        protected override void ChainUpdate_TempLiquid(UIChainMode chain, UIResetMode reset)
        {
            Update_SubcMethod(chain, reset);
        }
        protected override void ChainUpdate_SubcMethod(UIChainMode chain, UIResetMode reset)
        {
            Update_TempLiquidSubc(chain, reset);
        }
        protected override void ChainUpdate_TempLiquidSubc(UIChainMode chain, UIResetMode reset)
        {
            Update_TempSuction(chain, reset);
        }
        protected override void ChainUpdate_TempSuction(UIChainMode chain, UIResetMode reset)
        {
            Update_TempUsefulSuperheat(chain, reset);
        }
        protected override void ChainUpdate_TempUsefulSuperheat(UIChainMode chain, UIResetMode reset)
        {
            Update_PowerFrequence(chain, reset);
        }
        protected override void ChainUpdate_PowerFrequence(UIChainMode chain, UIResetMode reset)
        {
            Update_MotorVoltage(chain, reset);
        }
        /// <summary>
        /// This is the last step of the chain; it refreshes visibility instead of making another
        /// Update_ call.
        /// </summary>
        protected override void ChainUpdate_MotorVoltage(UIChainMode chain, UIResetMode reset)
        {
            Update_Visibility();
        }

        /// <summary>
        /// Shows the op points matrix elements, then makes element 50 visible only when
        /// Calculation.Input.SubcMethod is ECO, and assigns the value only when it differs.
        /// </summary>
        private void Update_Visibility()
        {
            ShowOpPointsMatrixElements();

            var p50 = FindElement(50);

            bool vis = Calculation.Input.SubcMethod == enSubcMethod.ECO;
            if(p50.IsVisible != vis)
            {
                p50.IsVisible = vis;
            }
        }
    }
}
