/*
 * Builds the HS input form from the base class's input elements and keeps its values consistent
 * through a fixed update chain. The constructor adds the elements group by group and then adjusts
 * the stepped power-control element. Each ChainUpdate override hands the same chain and reset
 * modes to the Update of the next element, so a chained update runs from Series through the
 * operating conditions and power control down to motor voltage. Update_Visibility closes the
 * chain. ChainUpdate_First restarts the chain at Series and caps how deeply it can nest.
 */
using InputElid = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
namespace Tordalio;


#region class UILogicHS

/// <summary>
/// User-Interface Logic für Prozessrechner (HS)
/// </summary>
public class UILogicHS : UILogicBase
  {
  #region Fields

  /// <summary>
  /// Nesting depth of ChainUpdate_First calls that are still running. It goes up on entry, down on
  /// exit, and back to zero if the chain throws.
  /// </summary>
  private int updateFirstCounter = 0;

  #endregion

  #region Construction

  /// <summary>Initialisiert die Elemente-Instanzen und deren Verknüpfungen untereinander.</summary>
  public UILogicHS(CalculationBase calc) : base(calc)
    {
    AddInput_Series();
    AddInput_Refrigerant();
    AddInput_BaseTemp();

    AddInput_Group(InputElid.Group1, "GROUP_ComprSelection");
    AddInput_Capacity();
    AddInput_ComprType();
    // The 1 selects the first compressor list. ChainUpdate_CircleComprList1 and
    // ShowCircleComprListElements(1) below use the same number.
    AddInput_CircleComprList(1);


    AddInput_Group(InputElid.Group2, "GROUP_OperatingPoint");
    AddInput_CalcMethod();
    AddInput_Temp0();
    AddInput_TempCond();
    AddInput_OpPointsMatrix();

    AddInput_Group(InputElid.Group3, "GROUP_OperatingConditions");
    AddInput_Economizer();
    AddInput_SubcMethod();
    AddInput_TempLiquid();
    AddInput_TempLiquidSubc();
    AddInput_TempSuction();
    AddInput_TempUsefulSuperheat();
    AddInput_AdditionalCooling();
    AddInput_TempMaxDischarge();

    AddInput_Group(InputElid.Group4, "td_capreg");
    AddInput_PowerControlNone();
    AddInput_PowerControlCR2();
    AddInput_PowerControlVaripack();
    AddInput_PowerControlStepped();

    AddInput_Group(InputElid.Group4, "GROUP_PowerSupply");
    AddInput_PowerFrequence();
    AddInput_MotorVoltage();

    // Once all elements exist, the stepped power-control element gets a different label text and
    // loses its first action button. If FindElement returns null for that id, the null check skips
    // this.
    InputElement? elem = FindElement(InputElid.SteppedPowerControl);
    if (elem != null)
      {
      ((InputLabel)elem.Fields[0]).UpdateText("GLOB_LeistRegl", true);
      elem.ActionButton1 = null;
      }
    }

  #endregion

  #region Calculations

  /// <summary>
  /// A full update starts the chain at Series. A reset of true becomes UIResetMode.Reset, which
  /// each link passes on unchanged.
  /// </summary>
  protected override void InternalUpdateAll(bool reset = false)
    {
    Update_Series(UIChainMode.Chained, reset ? UIResetMode.Reset : UIResetMode.Normal);
    }

  #endregion

  #region Chained Updates

  /// <summary>
  /// Aktualisiert die Abhängigkeiten 
  /// </summary>
  protected override void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
    {
    try
      {
      // With the counter raised first, levels 1 to 9 run the chain. A tenth nested call sees 10,
      // only writes the recursion log entry and returns without updating.
      updateFirstCounter++;
      if (updateFirstCounter < 10)
        {
        Update_Series(chain, reset);
        }
      else
        {
        GlobalOptions.WriteLog("UILogicVELVORA::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
        }
      // The counter is lowered on the logged path as well. The clamp keeps it from going below
      // zero.
      updateFirstCounter--;
      if (updateFirstCounter < 0) { updateFirstCounter = 0; }
      }
    catch
      {
      // An exception clears the whole depth, not just this level, so the next call starts from
      // zero. The exception is then rethrown with its original stack.
      updateFirstCounter = 0;
      throw;
      }
    }

  protected override void ChainUpdate_Series(UIChainMode chain, UIResetMode reset)
    {
    Update_Refrigerants(chain, reset);
    }

  protected override void ChainUpdate_Refrigerants(UIChainMode chain, UIResetMode reset)
    {
    Update_BaseTemp(chain, reset);
    }

  protected override void ChainUpdate_BaseTemp(UIChainMode chain, UIResetMode reset)
    {
    Update_CalcMethod(chain, reset);
    }

  protected override void ChainUpdate_CalcMethod(UIChainMode chain, UIResetMode reset)
    {
    Update_Capacity(chain, reset);
    }

  protected override void ChainUpdate_Capacity(UIChainMode chain, UIResetMode reset)
    {
    Update_ComprType(chain, reset);
    }

  protected override void ChainUpdate_ComprType(UIChainMode chain, UIResetMode reset)
    {
    // The true argument goes to the base's compressor-list update. In this class the chain carries
    // on from ChainUpdate_CircleComprList1.
    Update_CircleComprList(chain, reset, true);
    }

  protected override void ChainUpdate_CircleComprList1(UIChainMode chain, UIResetMode reset)
    {
    Update_Temp0(chain, reset);
    }

  protected override void ChainUpdate_Temp0(UIChainMode chain, UIResetMode reset)
    {
    Update_TempCond(chain, reset);
    }

  protected override void ChainUpdate_TempCond(UIChainMode chain, UIResetMode reset)
    {
    Update_OpPointsMatrix(chain, reset);
    }

  /// <summary>
  /// Both the headline and the line overrides of the operating-point matrix continue with the
  /// economizer.
  /// </summary>
  protected override void ChainUpdate_OpPointsMatrix_Hdln(UIChainMode chain, UIResetMode reset)
    {
    Update_Economizer(chain, reset);
    }

  protected override void ChainUpdate_OpPointsMatrix_Line(UIChainMode chain, UIResetMode reset)
    {
    Update_Economizer(chain, reset);
    }

  protected override void ChainUpdate_Economizer(UIChainMode chain, UIResetMode reset)
    {
    Update_SubcMethod(chain, reset);
    }

  protected override void ChainUpdate_SubcMethod(UIChainMode chain, UIResetMode reset)
    {
    Update_TempLiquid(chain, reset);
    }

  protected override void ChainUpdate_TempLiquid(UIChainMode chain, UIResetMode reset)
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
    Update_AdditionalCooling(chain, reset);
    }

  protected override void ChainUpdate_AdditionalCooling(UIChainMode chain, UIResetMode reset)
    {
    Update_TempMaxDischarge(chain, reset);
    }

  protected override void ChainUpdate_TempMaxDischarge(UIChainMode chain, UIResetMode reset)
    {
    Update_PowerControlNone(chain, reset);
    }

  protected override void ChainUpdate_PowerControlNone(UIChainMode chain, UIResetMode reset)
    {
    // If the calculation does not offer None but the input still holds it, the type moves to
    // stepless with CapReg 100.0, or to stepped if stepless is not offered either. Example: None
    // hidden, stepless visible, gives CRStepless and CapReg 100.
    if (Calculation.IsPowerControlTypeVisible(enPowCtrlType.None) == false)
      {
      if (InputData.PowerCtrlType == enPowCtrlType.None)
        {
        if (Calculation.IsPowerControlTypeVisible(enPowCtrlType.CRStepless) == true)
          {
          InputData.PowerCtrlType = enPowCtrlType.CRStepless;
          InputData.CapReg = 100.0f;
          }
        else
          {
          InputData.PowerCtrlType = enPowCtrlType.CRSteps;
          }
        }
      }
    else
      {
      // If None is offered but stepless is not, a stepless selection falls back to None and CapReg
      // returns to 100.0. Stepped selections are kept.
      if ((InputData.PowerCtrlType == enPowCtrlType.CRStepless) && (InputData.PowerCtrlType == enPowCtrlType.CRStepless) && (!Calculation.IsPowerControlTypeVisible(enPowCtrlType.CRStepless)))
        {
        InputData.PowerCtrlType = enPowCtrlType.None;
        InputData.CapReg = 100.0f;
        }
      }

    // The corrected type is in place before the remaining power-control elements update.
    Update_PowerControlCR2(chain, reset);
    }

  protected override void ChainUpdate_PowerControlCR2(UIChainMode chain, UIResetMode reset)
    {
    Update_PowerControlVaripack(chain, reset);
    }

  protected override void ChainUpdate_PowerControlVaripack(UIChainMode chain, UIResetMode reset)
    {
    Update_PowerControlStepped(chain, reset);
    }

  protected override void ChainUpdate_PowerControlStepped(UIChainMode chain, UIResetMode reset)
    {
    Update_PowerFrequence(chain, reset);
    }

  protected override void ChainUpdate_PowerFrequence(UIChainMode chain, UIResetMode reset)
    {
    Update_MotorVoltage(chain, reset);
    }

  protected override void ChainUpdate_MotorVoltage(UIChainMode chain, UIResetMode reset)
    {
    Update_Visibility();
    }

  #endregion

  #region Private helper methods

  /// <summary>
  /// Calculation method and subcooling method show when PAR or EER mode is on. Economizer, Temp0
  /// and TempCond show only when both modes are off. An element gets an unchained, normal update
  /// only when its visibility really changes, so these refreshes do not restart the chain.
  /// </summary>
  private void Update_Visibility()
    {
    InputElement? elem = FindElement(InputElid.CalcMethod);
    bool b = InputData.ModePAR || InputData.ModeEER;
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_CalcMethod(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }

    elem = FindElement(InputElid.Economizer);
    b = !InputData.ModePAR && !InputData.ModeEER;
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_Economizer(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }

    elem = FindElement(InputElid.SubcoolMethod);
    b = InputData.ModePAR || InputData.ModeEER;
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_SubcMethod(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }

    // The compressor list and the operating-point matrix set their sub-elements through base
    // helpers, without the change check used here.
    ShowCircleComprListElements(1);

    elem = FindElement(InputElid.Temp0);
    b = !InputData.ModePAR && !InputData.ModeEER;
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_Temp0(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }

    elem = FindElement(InputElid.TempCond);
    b = !InputData.ModePAR && !InputData.ModeEER;
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_TempCond(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }

    ShowOpPointsMatrixElements();

    elem = FindElement(InputElid.TempLiquidSubc);
    // Liquid subcooling temperature follows the Visible flag of the calculation's subcooling mode
    // list, queried with false.
    b = Calculation.GetLiqTempSubcModeList(false).Visible;
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_TempLiquidSubc(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }
    }

  #endregion
  }

#endregion
