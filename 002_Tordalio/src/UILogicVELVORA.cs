/*
 * Builds and refreshes an input form for compressor selection, operating point, operating
 * conditions, capacity regulation and power supply. InternalUpdateAll runs one chain:
 * ChainUpdate_First starts at Method, each other ChainUpdate override makes a single call onward,
 * and after MotorVoltage the chain ends in Update_Visibility. A per-instance counter limits
 * re-entry into the chain start. The visibility pass matches UILogicSQD line for line.
 */
using enElemId = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
namespace Tordalio
{
	public class UILogicVELVORA : UILogicBase
	{
		/// <summary>
		/// Nesting depth of ChainUpdate_First. The chain only starts while this is below 10, and it
		/// is zeroed if an update throws.
		/// </summary>
		private int updateFirstCounter = 0;

		public UILogicVELVORA(CalculationBase calc) : base(calc)
		{
			// The chain visits these inputs in this order with one exception: CalcMethod,
			// registered in the operating-point group, is refreshed right after BaseTemp.
			AddInput_Method();
			AddInput_Refrigerant();
			AddInput_BaseTemp();
			AddInput_UsageType();
			AddInput_ComprKind();
			AddInput_Series();
			AddInput_OpModeCO2();
			AddInput_MotorSeries();
			AddInput_Group(5, "GROUP_ComprSelection");
			AddInput_Capacity();
			AddInput_ComprType();
			AddInput_IncOldTypes();
			AddInput_CapacityDropDown();
			// Index 1 here is the same index Update_Visibility passes to
			// ShowCircleComprListElements.
			AddInput_CircleComprList(1, false);
			AddInput_Group(9, "GROUP_OperatingPoint");
			AddInput_CalcMethod();
			AddInput_Temp0();
			AddInput_TempCond();
			AddInput_CondPress();
			AddInput_OpPointsMatrix();
			AddInput_Group(15, "GROUP_OperatingConditions");
			AddInput_SubcMethod();
			AddInput_TempLiquid();
			AddInput_TempLiquidSubc();
			AddInput_TempSuction();
			AddInput_TempUsefulSuperheat();
			AddInput_OpMode();
			AddInput_ExpandedLimits();
			AddInput_Group(38, "td_capreg");
			AddInput_PowerControlNone();
			AddInput_PowerControlVaripack();
			AddInput_PowerControlCR2();
			AddInput_PowerControlStepped();
			AddInput_Motorfrequence();
			AddInput_Group(53, "GROUP_PowerSupply");
			AddInput_PowerFrequence();
			AddInput_MotorVoltage();
		}

		/// <summary>
		/// reset == true becomes Reset and false becomes Normal, and that mode is carried
		/// down the whole chain.
		/// </summary>
		protected override void InternalUpdateAll(bool reset = false)
		{
			ChainUpdate_First(UIChainMode.Chained, reset == true ? UIResetMode.Reset : UIResetMode.Normal);
		}

		#region ChainUpdate
		/// <summary>
		/// Starts the chain at Method unless re-entry has reached depth 10, in which case it only
		/// logs.
		/// </summary>
		protected override void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
		{
			try
			{
				// Example: the first call raises the depth to 1 and runs. A ninth nested re-entry
				// raises it to 10, logs instead of running, and drops it back to 9.
				updateFirstCounter++;
				if (updateFirstCounter < 10)
				{
					Update_Method(chain, reset);
				}
				else
				{
					GlobalOptions.WriteLog("UILogicVELVORA::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
				}
				// Decremented on both branches, then kept from going below 0 if a nested catch
				// already zeroed it.
				updateFirstCounter--;
				if (updateFirstCounter < 0)
				{
					updateFirstCounter = 0;
				}
			}
			catch
			{
				// Zeroes the depth before rethrowing so one failure cannot leave later chain
				// starts blocked.
				updateFirstCounter = 0;
				throw;
			}
		}

		protected override void ChainUpdate_Method(UIChainMode chain, UIResetMode reset)
		{
			Update_Refrigerants(chain, reset);
		}

		protected override void ChainUpdate_Refrigerants(UIChainMode chain, UIResetMode reset)
		{
			// Refrigerants leads to BaseTemp, and BaseTemp jumps to CalcMethod before UsageType,
			// out of registration order.
			Update_BaseTemp(chain, reset);
		}

		protected override void ChainUpdate_BaseTemp(UIChainMode chain, UIResetMode reset)
		{
			Update_CalcMethod(chain, reset);                                            //id=36
		}
		protected override void ChainUpdate_CalcMethod(UIChainMode chain, UIResetMode reset)
		{
			Update_UsageType(chain, reset);                                             //id= 37
		}
		protected override void ChainUpdate_UsageType(UIChainMode chain, UIResetMode reset)
		{
			Update_ComprKind(chain, reset);
		}

		protected override void ChainUpdate_ComprKind(UIChainMode chain, UIResetMode reset)
		{
			Update_Series(chain, reset);
		}
		protected override void ChainUpdate_Series(UIChainMode chain, UIResetMode reset)
		{
			// Series moves on to OpModeCO2 here, whereas in UILogicSQD it returns to Refrigerants.
			Update_OpModeCO2(chain, reset);                                             //id= 21
		}
		protected override void ChainUpdate_OpModeCO2(UIChainMode chain, UIResetMode reset)
		{
			Update_MotorSeries(chain, reset);
		}
		protected override void ChainUpdate_MotorSeries(UIChainMode chain, UIResetMode reset)
		{
			Update_Capacity(chain, reset);
		}
		protected override void ChainUpdate_Capacity(UIChainMode chain, UIResetMode reset)
		{
			Update_ComprType(chain, reset);
		}
		protected override void ChainUpdate_ComprType(UIChainMode chain, UIResetMode reset)
		{
			Update_IncOldTypes(chain, reset);                                           //id= 8
		}
		protected override void ChainUpdate_IncOldTypes(UIChainMode chain, UIResetMode reset)
		{
			// Include-old-types continues to the capacity drop-down, which then refreshes the
			// circle list with false as its last argument.
			Update_CapacityDropDown(chain, reset);
		}
		protected override void ChainUpdate_CapacityDropDown(UIChainMode chain, UIResetMode reset)
		{
			Update_CircleComprList(chain, reset, false);
		}
		/// <summary>
		/// Both circle-list links, 1 and 3, rejoin at Temp0, so the rest of the chain is the same
		/// whichever is raised.
		/// </summary>
		protected override void ChainUpdate_CircleComprList1(UIChainMode chain, UIResetMode reset)
		{
			Update_Temp0(chain, reset);                                                 //id= 10
		}
		protected override void ChainUpdate_CircleComprList3(UIChainMode chain, UIResetMode reset)
		{
			Update_Temp0(chain, reset);                                                 //id= 10
		}
		protected override void ChainUpdate_Temp0(UIChainMode chain, UIResetMode reset)
		{
			Update_TempCond(chain, reset);                                              //id= 11
		}
		protected override void ChainUpdate_TempCond(UIChainMode chain, UIResetMode reset)
		{
			Update_CondPress(chain, reset);                                             //id= 22
		}
		protected override void ChainUpdate_CondPress(UIChainMode chain, UIResetMode reset)
		{
			// The matrix continues through its headline or its line link, and both lead to
			// SubcMethod.
			Update_OpPointsMatrix(chain, reset);
		}
		protected override void ChainUpdate_OpPointsMatrix_Hdln(UIChainMode chain, UIResetMode reset)
		{
			Update_SubcMethod(chain, reset);                                            //id= 35
		}
		protected override void ChainUpdate_OpPointsMatrix_Line(UIChainMode chain, UIResetMode reset)
		{
			Update_SubcMethod(chain, reset);                                            //id= 35
		}
		protected override void ChainUpdate_SubcMethod(UIChainMode chain, UIResetMode reset)
		{
			Update_TempLiquid(chain, reset);
		}
		protected override void ChainUpdate_TempLiquid(UIChainMode chain, UIResetMode reset)
		{
			Update_TempLiquidSubc(chain, reset);                                        //id= 50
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
			Update_OpMode(chain, reset);
		}
		protected override void ChainUpdate_OpMode(UIChainMode chain, UIResetMode reset)
		{
			// Expanded limits hands over to the four power-control options in fixed order: none,
			// Varipack, CR2, stepped.
			Update_ExpandedLimits(chain, reset);
		}
		protected override void ChainUpdate_ExpandedLimits(UIChainMode chain, UIResetMode reset)
		{
			Update_PowerControlNone(chain, reset);
		}
		protected override void ChainUpdate_PowerControlNone(UIChainMode chain, UIResetMode reset)
		{
			Update_PowerControlVaripack(chain, reset);
		}
		protected override void ChainUpdate_PowerControlVaripack(UIChainMode chain, UIResetMode reset)
		{
			Update_PowerControlCR2(chain, reset);
		}
		protected override void ChainUpdate_PowerControlCR2(UIChainMode chain, UIResetMode reset)
		{
			Update_PowerControlStepped(chain, reset);
		}
		protected override void ChainUpdate_PowerControlStepped(UIChainMode chain, UIResetMode reset)
		{
			// After the power-control options come motor frequency, power frequency and motor
			// voltage.
			Update_MotorFrequence(chain, reset);
		}
		protected override void ChainUpdate_MotorFrequence(UIChainMode chain, UIResetMode reset)
		{
			Update_PowerFrequence(chain, reset);
		}
		protected override void ChainUpdate_PowerFrequence(UIChainMode chain, UIResetMode reset)
		{
			Update_MotorVoltage(chain, reset);
		}
		protected override void ChainUpdate_MotorVoltage(UIChainMode chain, UIResetMode reset)
		{
			// Visibility is recomputed last, after every earlier link has run, so it sees all
			// values they left behind.
			Update_Visibility();
		}
		#endregion ChainUpdate

		#region		Visibility
		/// <summary>
		/// Each element's IsVisible is compared with the rule result and changed only if it
		/// differs. Only then is it refreshed, Unchained with Normal reset, for that element alone.
		/// </summary>
		private void Update_Visibility()
		{

			enRef refrigerant = InputData.Refrigerant;
			bool isCalcCO2 = refrigerant == enRef.R744;
			// False for every refrigerant other than R744, even if OpMode holds
			// VELVORA_CO2transcr.
			bool isCO2TransCrit = isCalcCO2 ? InputData.OpMode == enOpMode.VELVORA_CO2transcr : false;

			InputElement element;
			bool visible;

			//ComboBox OpMode: Wird versteckt, falls CO2 (refrigerant == enRef.CO2)
			element = this.FindElement((int)enElemId.OpMode);
			visible = !isCalcCO2;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_OpMode(UIChainMode.Unchained, UIResetMode.Normal, element);
			}

			//ComboBox OpModeCO2: Wird eingeblendet, falls CO2 (refrigerant == enRef.CO2)
			element = this.FindElement((int)enElemId.OpModeCO2);
			visible = isCalcCO2;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_OpModeCO2(UIChainMode.Unchained, UIResetMode.Normal, element);
			}
			//ComboBox CalcMethod: Wird eingeblendet, falls ModePAR / ModeEER
			element = this.FindElement((int)enElemId.CalcMethod);
			// Example: with ModeEER true and ModePAR false, CalcMethod, UsageType and
			// SubcoolMethod are shown, while Temp0 and TempCond are hidden and the old-types box
			// stays visible.
			visible = InputData.ModePAR || InputData.ModeEER;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_CalcMethod(UIChainMode.Unchained, UIResetMode.Normal, element);
			}

			//ComboBox UsageType: Wird eingeblendet, falls ModeEER
			element = this.FindElement((int)enElemId.UsageType);
			visible = InputData.ModeEER;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_UsageType(UIChainMode.Unchained, UIResetMode.Normal, element);
			}

			//ComboBox Inc. Old Types: Wird versteckt, falls ModePAR
			element = this.FindElement((int)enElemId.IncludeOldTypes);
			visible = !InputData.ModePAR;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_IncOldTypes(UIChainMode.Unchained, UIResetMode.Normal, element);
			}

			//Ausgaben: Wird eingeblendet, falls ModePAR
			element = this.FindElement((int)enElemId.OpPointsMatrix_Hdln);
			// Shown only with ModePAR. Like Group4 below, it has no Update call after the toggle.
			visible = InputData.ModePAR;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
			}
			//ComboBox SubCool Method: Wird eingeblendet, falls ModePAR / ModeEER
			element = this.FindElement((int)enElemId.SubcoolMethod);
			visible = InputData.ModePAR || InputData.ModeEER;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_SubcMethod(UIChainMode.Unchained, UIResetMode.Normal, element);
			}

			//GroupBox Capacity regulation: Wird versteckt, falls ModePAR
			visible = !InputData.ModePAR;
			element = this.FindElement((int)enElemId.Group4);
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
			}

			//Checkbox Expanded Limits: Wird versteckt, falls nicht einschaltbar
			element = this.FindElement((int)enElemId.ExpandedLimits);
			// This decision comes from the calculation object rather than from InputData.
			visible = Calculation.GetExpandedLimitsCheck(true).Visible;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_ExpandedLimits(UIChainMode.Unchained, UIResetMode.Normal, element);
			}
			// Toggles the circle list elements for index 1, the index registered in the
			// constructor.
			ShowCircleComprListElements(1);
			//ComboBox Temp0:
			element = this.FindElement((int)enElemId.Temp0);
			visible = !InputData.ModePAR && !InputData.ModeEER;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_Temp0(UIChainMode.Unchained, UIResetMode.Normal, element);
			}

			//ComboBox TempCond:
			element = this.FindElement((int)enElemId.TempCond);
			visible = !InputData.ModePAR && !InputData.ModeEER && !isCO2TransCrit;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_TempCond(UIChainMode.Unchained, UIResetMode.Normal, element);
			}

			//ComboBox Mitteldruck:
			element = this.FindElement((int)enElemId.CondPress);
			// Shown exactly when TempCond's CO2 condition hides it, regardless of ModePAR or
			// ModeEER.
			visible = isCO2TransCrit;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_CondPress(UIChainMode.Unchained, UIResetMode.Normal, element);
			}

			ShowOpPointsMatrixElements();

			//Ausgaben: Unterkühlung nach Innerem WT
			element = this.FindElement((int)enElemId.TempLiquidSubc);
			// Only the Visible flag of the list returned by the calculation decides this element.
			visible = Calculation.GetLiqTempSubcModeList(false).Visible;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_TempLiquidSubc(UIChainMode.Unchained, UIResetMode.Normal, element);
			}
		}
		#endregion
	}
}
