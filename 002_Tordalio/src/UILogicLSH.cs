/*
 * Builds the LSH input form and its update chain. The form has no Series element, so both
 * InternalUpdateAll and ChainUpdate_First start at the refrigerant update. The chain goes through
 * base temperature, calculation method, usage type, compressor kind, capacity, compressor type,
 * IncOldTypes, Temp0, ambient temperature, the operating-point matrix, liquid subcooler, suction,
 * superheat, power frequency and motor voltage. It ends in Update_Visibility, which switches
 * elements by EER mode.
 */
using InputElid = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
namespace Tordalio;

using System;

#region class UILogicLSH

/// <summary>
/// User-Interface Logic für Selection LSH
/// </summary>
public class UILogicLSH : UILogicBase
  {
  #region Fields

  /// <summary>
  /// Nesting depth of running ChainUpdate_First calls, cleared when a chain throws.
  /// </summary>
  private int updateFirstCounter = 0;

  #endregion

  #region Construction

  /// <summary>Initialisiert die Elemente-Instanzen und deren Verknüpfungen untereinander.</summary>
  public UILogicLSH(CalculationBase calc) : base(calc)
    {
    // The form opens with refrigerant. No Series element is added.
    AddInput_Refrigerant();
    AddInput_BaseTemp();
    AddInput_UsageType();
    AddInput_ComprKind();

    AddInput_Group(InputElid.Group1, "GROUP_ComprSelection");
    AddInput_Capacity();
    AddInput_ComprType();
    AddInput_IncOldTypes();

    AddInput_Group(InputElid.Group2, "GROUP_OperatingPoint");
    AddInput_CalcMethod();
    AddInput_Temp0();
    AddInput_TempAmbient();
    AddInput_OpPointsMatrix();

    AddInput_Group(InputElid.Group3, "GROUP_OperatingConditions");
    AddInput_LiquidSubCooler();
    AddInput_TempSuction();
    AddInput_TempUsefulSuperheat();

    AddInput_Group(InputElid.Group4, "GROUP_PowerSupply");
    AddInput_PowerFrequence();
    AddInput_MotorVoltage();
    }

  #endregion

  #region Calculations

  protected override void InternalUpdateAll(bool reset = false)
    {
    // With no Series step, a full update enters at refrigerants. Reset true is passed down as
    // UIResetMode.Reset.
    Update_Refrigerants(UIChainMode.Chained, reset ? UIResetMode.Reset : UIResetMode.Normal);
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
      // The chain runs for depths 1 to 9. Reaching 10 only writes the recursion log entry.
      updateFirstCounter++;
      if (updateFirstCounter < 10)
        {
        Update_Refrigerants(chain, reset);
        }
      else
        {
        GlobalOptions.WriteLog("UILogicVELVORA::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
        }
      // The decrement runs on both paths, and the clamp keeps the value at zero or above.
      updateFirstCounter--;
      if (updateFirstCounter < 0) { updateFirstCounter = 0; }
      }
    catch
      {
      // A failure clears the whole depth before the exception is rethrown.
      updateFirstCounter = 0;
      throw;
      }
    }

  protected override void ChainUpdate_Refrigerants(UIChainMode chain, UIResetMode reset)
    {
    Update_BaseTemp(chain, reset);
    }

  protected override void ChainUpdate_BaseTemp(UIChainMode chain, UIResetMode reset)
    {
    // Calculation method updates right after base temperature, even though the constructor places
    // it in the operating-point group, so chain order differs from form order.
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
  /// Both matrix overrides continue with the liquid subcooler.
  /// </summary>
  protected override void ChainUpdate_OpPointsMatrix_Hdln(UIChainMode chain, UIResetMode reset)
    {
    Update_LiquidSubCooler(chain, reset);
    }

  protected override void ChainUpdate_OpPointsMatrix_Line(UIChainMode chain, UIResetMode reset)
    {
    Update_LiquidSubCooler(chain, reset);
    }

  protected override void ChainUpdate_LiquidSubCooler(UIChainMode chain, UIResetMode reset)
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

  protected override void ChainUpdate_MotorVoltage(UIChainMode chain, UIResetMode reset)
    {
    // Motor voltage is the last value in this chain. Visibility is adjusted afterwards.
    Update_Visibility();
    }

  #endregion

  #region Private helper methods

  /// <summary>
  /// Calculation method and usage type show only in EER mode, while Temp0 and ambient temperature
  /// show only outside it. An element is refreshed unchained only when its visibility flips.
  /// </summary>
  private void Update_Visibility()
    {
    InputElement? elem;
    bool b;

    elem = FindElement(InputElid.CalcMethod);
    // The expression is true exactly when ModeEER is true.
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

    // The matrix sub-elements are refreshed on every pass.
    ShowOpPointsMatrixElements();
    }

  #endregion
  }

#endregion
