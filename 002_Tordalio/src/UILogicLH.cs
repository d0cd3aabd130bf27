/*
 * Builds the LH input form and runs its update chain in the same scheme as the HS form: the
 * constructor adds grouped elements, each ChainUpdate override calls the next Update, and
 * Update_Visibility closes the chain. The chain runs from Series through refrigerants, base
 * temperature, calculation method, usage type, compressor kind, capacity, compressor type,
 * IncOldTypes, Temp0, ambient temperature and the operating-point matrix. It then continues with
 * suction, superheat, operating mode, capacity regulation, power frequency, motor voltage and
 * motor frequency. ChainUpdate_First restarts at Series under a nesting limit.
 */
using InputElid = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
namespace Tordalio;

using System;

#region class UILogicLH

/// <summary>
/// User-Interface Logic für Selection LH
/// </summary>
public class UILogicLH : UILogicBase
  {
  #region Fields

  /// <summary>
  /// Nesting depth of running ChainUpdate_First calls, reset to zero when a chain throws.
  /// </summary>
  private int updateFirstCounter = 0;

  #endregion

  #region Construction

  /// <summary>Initialisiert die Elemente-Instanzen und deren Verknüpfungen untereinander.</summary>
  public UILogicLH(CalculationBase calc) : base(calc)
    {
    AddInput_Series();
    AddInput_Refrigerant();
    AddInput_BaseTemp();
    // Calculation method, usage type and compressor kind are added before the first group heading.
    AddInput_CalcMethod();
    AddInput_UsageType();
    AddInput_ComprKind();

    AddInput_Group(InputElid.Group1, "GROUP_ComprSelection");
    AddInput_Capacity();
    AddInput_ComprType();
    AddInput_IncOldTypes();

    AddInput_Group(InputElid.Group2, "GROUP_OperatingPoint");
    AddInput_Temp0();
    AddInput_TempAmbient();
    AddInput_OpPointsMatrix();

    AddInput_Group(InputElid.Group3, "GROUP_OperatingConditions");
    AddInput_TempSuction();
    AddInput_TempUsefulSuperheat();
    AddInput_OpMode();
    AddInput_CapacityRegulation();

    AddInput_Group(InputElid.Group4, "GROUP_PowerSupply");
    AddInput_PowerFrequence();
    AddInput_MotorVoltage();
    AddInput_Motorfrequence();
    }

  #endregion

  #region Calculations

  protected override void InternalUpdateAll(bool reset = false)
    {
    // Full updates enter at Series. A reset flag of true becomes UIResetMode.Reset for every link.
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
      // Depths 1 to 9 run the chain. The call that brings the counter to 10 only logs and skips
      // the update.
      updateFirstCounter++;
      if (updateFirstCounter < 10)
        {
        Update_Series(chain, reset);
        }
      else
        {
        GlobalOptions.WriteLog("UILogicVELVORA::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
        }
      updateFirstCounter--;
      // The counter is decremented on both paths and clamped at zero.
      if (updateFirstCounter < 0) { updateFirstCounter = 0; }
      }
    catch
      {
      // Any exception clears the depth completely before it is rethrown.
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
    Update_UsageType(chain, reset);
    }

  protected override void ChainUpdate_UsageType(UIChainMode chain, UIResetMode reset)
    {
    Update_ComprKind(chain, reset);
    }

  protected override void ChainUpdate_ComprKind(UIChainMode chain, UIResetMode reset)
    {
    Update_Capacity(chain, reset);
    }

  protected override void ChainUpdate_Capacity(UIChainMode chain, UIResetMode reset)
    {
    Update_ComprType(chain, reset);
    }

  protected override void ChainUpdate_ComprType(UIChainMode chain, UIResetMode reset)
    {
    // IncOldTypes sits between compressor type and Temp0, so a change there also reaches the
    // operating point.
    Update_IncOldTypes(chain, reset);
    }

  protected override void ChainUpdate_IncOldTypes(UIChainMode chain, UIResetMode reset)
    {
    Update_Temp0(chain, reset);
    }

  protected override void ChainUpdate_Temp0(UIChainMode chain, UIResetMode reset)
    {
    Update_TempAmbient(chain, reset);
    }

  protected override void ChainUpdate_TempAmbient(UIChainMode chain, UIResetMode reset)
    {
    Update_OpPointsMatrix(chain, reset);
    }

  /// <summary>
  /// Headline and line updates of the matrix both continue with suction temperature.
  /// </summary>
  protected override void ChainUpdate_OpPointsMatrix_Hdln(UIChainMode chain, UIResetMode reset)
    {
    Update_TempSuction(chain, reset);
    }

  protected override void ChainUpdate_OpPointsMatrix_Line(UIChainMode chain, UIResetMode reset)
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
    Update_CapacityRegulation(chain, reset);
    }

  protected override void ChainUpdate_CapacityRegulation(UIChainMode chain, UIResetMode reset)
    {
    Update_PowerFrequence(chain, reset);
    }

  protected override void ChainUpdate_PowerFrequence(UIChainMode chain, UIResetMode reset)
    {
    Update_MotorVoltage(chain, reset);
    }

  protected override void ChainUpdate_MotorVoltage(UIChainMode chain, UIResetMode reset)
    {
    // Motor frequency is the last value in this chain. Only the visibility pass follows it.
    Update_MotorFrequence(chain, reset);
    }

  protected override void ChainUpdate_MotorFrequence(UIChainMode chain, UIResetMode reset)
    {
    Update_Visibility();
    }

  #endregion

  #region Private helper methods

  /// <summary>
  /// Capacity regulation follows the Visible flag of the calculation's regulation list. Calculation
  /// method and usage type show in EER mode, while Temp0 and ambient temperature show only outside
  /// it. Each element that changes gets an unchained, normal refresh.
  /// </summary>
  private void Update_Visibility()
    {
    InputElement? elem;
    bool b;

    elem = FindElement(InputElid.CapaRegulation);
    b = Calculation.GetCapacityRegulationList().Visible;
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_CapacityRegulation(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }

    elem = FindElement(InputElid.CalcMethod);
    // !bool.Equals(ModeEER, false) is true exactly when ModeEER is true, so it yields ModeEER
    // itself.
    b = !bool.Equals(InputData.ModeEER, false);
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_CalcMethod(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }

    elem = FindElement(InputElid.UsageType);
    b = !bool.Equals(InputData.ModeEER, false);
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_UsageType(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }

    elem = FindElement(InputElid.Temp0);
    b = !InputData.ModeEER;
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_Temp0(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }

    elem = FindElement(InputElid.TempAmbient);
    b = !InputData.ModeEER;
    if (elem.IsVisible != b)
      {
      elem.IsVisible = b;
      Update_TempAmbient(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }

    // The matrix sub-elements are set through the base helper on every pass.
    ShowOpPointsMatrixElements();
    }

  #endregion
  }

#endregion
