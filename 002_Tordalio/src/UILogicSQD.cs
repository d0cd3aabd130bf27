/*
 * Builds and refreshes an input form for a heating fluid, an evaporator, its shell, refrigerant,
 * oil, product model, design ranges and circuits. The constructor registers the inputs, and
 * InternalUpdateAll runs them as one chain: ChainUpdate_First starts at Update_Series, and each
 * other ChainUpdate override makes a single call, mostly to the Update of the next input. The
 * chained path runs from Series to Circuit4 in the order the inputs are registered. A per-instance
 * counter limits re-entry into the chain start. The file also holds compressor and operating-point
 * links, mostly as in UILogicVELVORA, which end in Update_Visibility after MotorVoltage.
 */
using enElemId = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
namespace Tordalio
{
	public class UILogicSQD : UILogicBase
	{
		/// <summary>
		/// Nesting depth of ChainUpdate_First on this instance. It is raised on entry, lowered on
		/// exit and forced to 0 on an exception, and the chain only starts while it is below 10.
		/// </summary>
		private int updateFirstCounter = 0;

		public UILogicSQD(CalculationBase calc) : base(calc)
		{
			// The chain below visits these inputs in exactly this order, from Series through the
			// heating-fluid, evaporator, shell, refrigerant, oil and product-model inputs to
			// Circuit4, so the two lists stay aligned.
			AddInput_Series();
			AddInput_Refrigerant();
			AddInput_HeatingFluid();
			AddInput_HeatingFluidName();
			AddInput_HeatingFluidDensity();
			AddInput_HeatingFluidSpecHeat();
			AddInput_HeatingFluidThermCond();
			AddInput_HeatingFluidDynVisc();
			AddInput_HeatingFluidFreezP();
			AddInput_Concentration();
			AddInput_Group(5, "EvapSelection");
			AddInput_EvaporatorCapacity();
			AddInput_EvaporatorRadioButton();
			AddInput_EvaporatorModel();

			AddInput_Group(9, "ShellGeneral");
			AddInput_ShellSide2();
			AddInput_ShellSide3();
			AddInput_Fouling();
			AddInput_MaxPressureDrop();

			AddInput_Group(15, "labRefParam");
			AddInput_RefrigerantParameter();
			AddInput_Subcooling();
			AddInput_EvapTempDew();
			AddInput_EvapTempStart();
			AddInput_EvapTempMean();
			AddInput_Superheating();
			AddInput_MaxHEXPressureDrop();
			AddInput_FoulingFactor();

			AddInput_Group(38, "labOil");
			AddInput_OilConcentrationMass();
			AddInput_OilViscosity();

			AddInput_Group(53, "labProdModelParam");
			AddInput_FastDeliveryProduct();
			AddInput_TubeMaterial();
			AddInput_NumberOfCircuits();
			AddInput_NumberOfActiveCircuits();
			AddInput_ShellSize();
			AddInput_MaxShellSizeOption();
			AddInput_TubeLength();
			AddInput_MaxTubeLengthOption();
			AddInput_BundleType();
			AddInput_NumberOfBaffle();
			AddInput_Distributor();
			AddInput_FlowType();
			AddInput_NumberOfRefPasses();

			AddInput_Group(113, "labDesRanges");
			AddInput_TeDewRange();
			AddInput_ShellRange();

			AddInput_Group(113, "labOtherS");       //Circuits
			AddInput_Circuit1();
			AddInput_Circuit2();
			AddInput_Circuit3();
			AddInput_Circuit4();
		}

		/// <summary>
		/// Any full refresh enters here. reset == true becomes Reset and false becomes
		/// Normal, and that mode is passed on through every link of the chain.
		/// </summary>
		protected override void InternalUpdateAll(bool reset = false)
		{
			ChainUpdate_First(UIChainMode.Chained, reset == true ? UIResetMode.Reset : UIResetMode.Normal);
		}

		#region ChainUpdate
		/// <summary>
		/// Chain entry point, guarded against deep re-entry: a nested call that pushes the depth to
		/// 10 skips the chain instead of running it.
		/// </summary>
		protected override void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
		{
			try
			{
				// The increment comes before the check. The outermost call sees 1 and runs, and a
				// call that re-enters nine levels deep sees 10 and is skipped.
				updateFirstCounter++;
				if (updateFirstCounter < 10)
				{
					Update_Series(chain, reset);
				}
				else
				{
					// The limit was hit, so only a log line naming this method is written and the
					// call returns normally without updating anything.
					GlobalOptions.WriteLog("UILogicSQD::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
				}
				// Runs after both branches, so the depth goes back to what it was before this
				// entry.
				updateFirstCounter--;
				// Guards against -1, which happens if a nested entry's catch set the counter to 0
				// and its exception was handled before reaching this frame.
				if (updateFirstCounter < 0)
				{
					updateFirstCounter = 0;
				}
			}
			catch
			{
				// Any exception zeroes the depth before rethrowing. Without this, a failed update
				// would leave the counter raised and, after enough failures, block every later
				// chain start.
				updateFirstCounter = 0;
				throw;
			}
		}

		/// <summary>
		/// Method is not registered by this constructor, but its link still leads to Refrigerants,
		/// the same place Series leads.
		/// </summary>
		protected override void ChainUpdate_Method(UIChainMode chain, UIResetMode reset)
		{
			Update_Refrigerants(chain, reset);
		}

		/// <summary>
		/// From here the heating-fluid inputs follow one by one: fluid, name, density, specific
		/// heat, thermal conductivity, dynamic viscosity, freezing point, then concentration.
		/// </summary>
		protected override void ChainUpdate_Refrigerants(UIChainMode chain, UIResetMode reset)
		{
			Update_HeatingFluid(chain, reset);
		}

		protected override void ChainUpdate_HeatingFluid(UIChainMode chain, UIResetMode reset)
		{
			Update_HeatingFluidName(chain, reset);
		}

		protected override void ChainUpdate_HeatingFluidName(UIChainMode chain, UIResetMode reset)
		{
			Update_HeatingFluidDensity(chain, reset);
		}

		protected override void ChainUpdate_HeatingFluidDensity(UIChainMode chain, UIResetMode reset)
		{
			Update_HeatingFluidSpecHeat(chain, reset);
		}

		protected override void ChainUpdate_HeatingFluidSpecHeat(UIChainMode chain, UIResetMode reset)
		{
			Update_HeatingFluidThermCond(chain, reset);
		}

		protected override void ChainUpdate_HeatingFluidThermCond(UIChainMode chain, UIResetMode reset)
		{
			Update_HeatingFluidDynVisc(chain, reset);
		}

		protected override void ChainUpdate_HeatingFluidDynVisc(UIChainMode chain, UIResetMode reset)
		{
			Update_HeatingFluidFreezP(chain, reset);
		}
		protected override void ChainUpdate_HeatingFluidFreezP(UIChainMode chain, UIResetMode reset)
		{
			Update_Concentration(chain, reset);
		}
		/// <summary>
		/// Concentration hands over to the evaporator block, which runs capacity, radio button,
		/// then model.
		/// </summary>
		protected override void ChainUpdate_Concentration(UIChainMode chain, UIResetMode reset)
		{
			Update_EvaporatorCapacity(chain, reset);
		}

		/// <summary>
		/// BaseTemp through ComprType, and CapacityDropDown through MotorVoltage, link inputs this
		/// constructor does not register. They use the same targets as UILogicVELVORA except
		/// Series.
		/// </summary>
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
		/// <summary>
		/// Series continues to Refrigerants here, so a chain started by ChainUpdate_First goes into
		/// the heating-fluid block rather than into OpModeCO2.
		/// </summary>
		protected override void ChainUpdate_Series(UIChainMode chain, UIResetMode reset)
		{
			Update_Refrigerants(chain, reset);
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
		/// <summary>
		/// The evaporator model leads into the shell inputs, then fouling and maximum pressure
		/// drop, and on to the refrigerant parameters.
		/// </summary>
		protected override void ChainUpdate_EvaporatorModel(UIChainMode chain, UIResetMode reset)
		{
			Update_ShellSide2(chain, reset);
		}

		protected override void ChainUpdate_ShellSide2(UIChainMode chain, UIResetMode reset)
		{
			Update_ShellSide3(chain, reset);
		}
		protected override void ChainUpdate_ShellSide3(UIChainMode chain, UIResetMode reset)
		{
			Update_Fouling(chain, reset);
		}
		protected override void ChainUpdate_Fouling(UIChainMode chain, UIResetMode reset)
		{
			Update_MaxPressureDrop(chain, reset);
		}
		protected override void ChainUpdate_MaxPressureDrop(UIChainMode chain, UIResetMode reset)
		{
			Update_RefrigerantParameter(chain, reset);
		}
		/// <summary>
		/// Refrigerant block order: subcooling, the dew, start and mean evaporating temperatures,
		/// superheating, heat-exchanger pressure drop, fouling factor, then the two oil inputs.
		/// </summary>
		protected override void ChainUpdate_RefrigerantParameter(UIChainMode chain, UIResetMode reset)
		{
			Update_Subcooling(chain, reset);
		}
		protected override void ChainUpdate_Subcooling(UIChainMode chain, UIResetMode reset)
		{
			Update_EvapTempDew(chain, reset);
		}
		protected override void ChainUpdate_EvapTempDew(UIChainMode chain, UIResetMode reset)
		{
			Update_EvapTempStart(chain, reset);
		}
		protected override void ChainUpdate_EvapTempStart(UIChainMode chain, UIResetMode reset)
		{
			Update_EvapTempMean(chain, reset);
		}
		protected override void ChainUpdate_EvapTempMean(UIChainMode chain, UIResetMode reset)
		{
			Update_Superheating(chain, reset);
		}
		protected override void ChainUpdate_Superheating(UIChainMode chain, UIResetMode reset)
		{
			Update_MaxHEXPressureDrop(chain, reset);
		}
		protected override void ChainUpdate_MaxHEXPressureDrop(UIChainMode chain, UIResetMode reset)
		{
			Update_FoulingFactor(chain, reset);
		}
		protected override void ChainUpdate_FoulingFactor(UIChainMode chain, UIResetMode reset)
		{
			Update_OilConcentrationMass(chain, reset);
		}
		protected override void ChainUpdate_OilConcentrationMass(UIChainMode chain, UIResetMode reset)
		{
			Update_OilViscosity(chain, reset);
		}
		/// <summary>
		/// Oil viscosity hands over to the product-model block, which runs from fast delivery
		/// through tube, circuit, shell, bundle, baffle, distributor and flow inputs to refrigerant
		/// passes.
		/// </summary>
		protected override void ChainUpdate_OilViscosity(UIChainMode chain, UIResetMode reset)
		{
			Update_FastDeliveryProduct(chain, reset);
		}
		protected override void ChainUpdate_FastDeliveryProduct(UIChainMode chain, UIResetMode reset)
		{
			Update_TubeMaterial(chain, reset);
		}
		protected override void ChainUpdate_TubeMaterial(UIChainMode chain, UIResetMode reset)
		{
			Update_NumberOfCircuits(chain, reset);
		}

		protected override void ChainUpdate_NumberOfCircuits(UIChainMode chain, UIResetMode reset)
		{
			Update_NumberOfActiveCircuits(chain, reset);
		}
		protected override void ChainUpdate_NumberOfActiveCircuits(UIChainMode chain, UIResetMode reset)
		{
			Update_ShellSize(chain, reset);
		}
		protected override void ChainUpdate_ShellSize(UIChainMode chain, UIResetMode reset)
		{
			Update_MaxShellSizeOption(chain, reset);
		}
		protected override void ChainUpdate_MaxShellSizeOption(UIChainMode chain, UIResetMode reset)
		{
			Update_TubeLength(chain, reset);
		}
		protected override void ChainUpdate_TubeLength(UIChainMode chain, UIResetMode reset)
		{
			Update_MaxTubeLengthOption(chain, reset);
		}
		protected override void ChainUpdate_MaxTubeLengthOption(UIChainMode chain, UIResetMode reset)
		{
			Update_BundleType(chain, reset);
		}
		protected override void ChainUpdate_BundleType(UIChainMode chain, UIResetMode reset)
		{
			Update_NumberOfBaffle(chain, reset);
		}
		protected override void ChainUpdate_NumberOfBaffle(UIChainMode chain, UIResetMode reset)
		{
			Update_Distributor(chain, reset);
		}
		protected override void ChainUpdate_Distributor(UIChainMode chain, UIResetMode reset)
		{
			Update_FlowType(chain, reset);
		}
		protected override void ChainUpdate_FlowType(UIChainMode chain, UIResetMode reset)
		{
			Update_NumberOfRefPasses(chain, reset);
		}
		/// <summary>
		/// After the two design ranges the chain visits Circuit1 to Circuit4 in turn.
		/// </summary>
		protected override void ChainUpdate_NumberOfRefPasses(UIChainMode chain, UIResetMode reset)
		{
			Update_TeDewRange(chain, reset);
		}
		protected override void ChainUpdate_TeDewRange(UIChainMode chain, UIResetMode reset)
		{
			Update_ShellRange(chain, reset);
		}
		protected override void ChainUpdate_ShellRange(UIChainMode chain, UIResetMode reset)
		{
			Update_Circuit1(chain, reset);
		}
		protected override void ChainUpdate_Circuit1(UIChainMode chain, UIResetMode reset)
		{
			Update_Circuit2(chain, reset);
		}
		protected override void ChainUpdate_Circuit2(UIChainMode chain, UIResetMode reset)
		{
			Update_Circuit3(chain, reset);
		}
		/// <summary>
		/// This is the last link in the registered SQD order, and ChainUpdate_Circuit4 is not
		/// overridden in this class.
		/// </summary>
		protected override void ChainUpdate_Circuit3(UIChainMode chain, UIResetMode reset)
		{
			Update_Circuit4(chain, reset);
		}
		/// <summary>
		/// The circle list can continue through either CircleComprList1 or CircleComprList3. Both
		/// lead to Temp0, so the path is the same whichever one is raised.
		/// </summary>
		protected override void ChainUpdate_CapacityDropDown(UIChainMode chain, UIResetMode reset)
		{
			Update_CircleComprList(chain, reset, false);
		}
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
			// The operating-point matrix continues through either its headline or its line link,
			// and both go to SubcMethod.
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
		/// <summary>
		/// Visibility is recomputed at the very end of this path, after every earlier link has run,
		/// so it reads the inputs as they were left by them.
		/// </summary>
		protected override void ChainUpdate_MotorVoltage(UIChainMode chain, UIResetMode reset)
		{
			Update_Visibility();
		}
		/// <summary>
		/// The evaporator capacity is followed by the radio button and then the model, which
		/// rejoins the shell part of the chain.
		/// </summary>
		protected override void ChainUpdate_EvaporatorCapacity(UIChainMode chain, UIResetMode reset)
		{
			Update_EvaporatorRadioButton(chain, reset);
		}

		protected override void ChainUpdate_EvaporatorRadioButton(UIChainMode chain, UIResetMode reset)
		{
			Update_EvaporatorModel(chain, reset);
		}
		/// <summary>
		/// A change reported as EvapCapacity is routed into Update_EvaporatorCapacity, so it
		/// continues from the evaporator block down to the circuits.
		/// </summary>
		protected override void ChainUpdate_EvapCapacity(UIChainMode chain, UIResetMode reset)
		{
			Update_EvaporatorCapacity(chain, reset);
		}
		#endregion ChainUpdate

		#region		Visibility
		/// <summary>
		/// Shows or hides each conditional input from InputData and the calculation, and refreshes
		/// only the elements whose visibility changed. Those refreshes are requested Unchained with
		/// Normal reset for that single element, not in the mode the chain was running with.
		/// </summary>
		private void Update_Visibility()
		{

			enRef refrigerant = InputData.Refrigerant;
			bool isCalcCO2 = refrigerant == enRef.R744;
			// Transcritical only when the refrigerant is R744 and OpMode is VELVORA_CO2transcr.
			// For any other refrigerant the flag is false whatever OpMode holds.
			bool isCO2TransCrit = isCalcCO2 ? InputData.OpMode == enOpMode.VELVORA_CO2transcr : false;

			InputElement element;
			bool visible;

			//ComboBox OpMode: Wird versteckt, falls CO2 (refrigerant == enRef.CO2)
			element = this.FindElement((int)enElemId.OpMode);
			visible = !isCalcCO2;
			// IsVisible is set and the element refreshed only on a change, so a repeat pass over
			// unchanged data writes nothing and calls no Update.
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
			// Example: with ModePAR true and ModeEER false, CalcMethod, SubcoolMethod and the
			// matrix headline are shown, while UsageType, the old-types box, Group4, Temp0 and
			// TempCond are hidden.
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
			// The matrix headline and Group4 only have IsVisible toggled, and no Update call
			// follows for either of them.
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
			// The checkbox's visibility comes from the calculation object, not from InputData.
			visible = Calculation.GetExpandedLimitsCheck(true).Visible;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_ExpandedLimits(UIChainMode.Unchained, UIResetMode.Normal, element);
			}
			// A base helper toggles the circle compressor list elements for index 1, between the
			// checkbox and the temperature inputs.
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
			// Example: with neither mode set and R744 transcritical, Temp0 is shown, TempCond is
			// hidden and CondPress is shown. With a non-CO2 refrigerant, TempCond is shown and
			// CondPress is hidden.
			visible = !InputData.ModePAR && !InputData.ModeEER && !isCO2TransCrit;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_TempCond(UIChainMode.Unchained, UIResetMode.Normal, element);
			}

			//ComboBox Mitteldruck:
			element = this.FindElement((int)enElemId.CondPress);
			// Depends only on the transcritical flag, so CondPress can show even when ModePAR or
			// ModeEER is set.
			visible = isCO2TransCrit;
			if (element.IsVisible != visible)
			{
				element.IsVisible = visible;
				Update_CondPress(UIChainMode.Unchained, UIResetMode.Normal, element);
			}

			// The matrix elements are toggled by a helper after the single inputs above.
			ShowOpPointsMatrixElements();

			//Ausgaben: Unterkühlung nach Innerem WT
			element = this.FindElement((int)enElemId.TempLiquidSubc);
			// Only the Visible property of the returned list is used. The argument is false here,
			// where the expanded-limits call passes true.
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
