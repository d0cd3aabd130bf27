/*
 * Builds the OHF input form, which starts with a method element and ends with a drive group
 * holding the ComprRPM2 field. Its update chain runs from Update_Method through refrigerants, base
 * temperature, capacity, compressor type, Temp0, TempCond, liquid, suction, superheat, capacity
 * regulation and ComprRPM2, and finishes in Update_Visibility. ChainUpdate_First restarts at
 * Update_Method with the same nesting limit as the other forms. The visibility pass only switches
 * the capacity-regulation element.
 */
using InputElid = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
namespace Tordalio;

#region UI Logic OHF/HHF

/// <summary>
/// User-Interface Logic für Trivec
/// </summary>
public class UILogicOHF : UILogicBase
  {
  #region Fields

  /// <summary>
  /// Nesting depth of running ChainUpdate_First calls, cleared when a chain throws.
  /// </summary>
  private int updateFirstCounter = 0;

  #endregion

  #region Construction

  /// <summary>Initialisiert die Elemente-Instanzen und deren Verknüpfungen untereinander.</summary>
  public UILogicOHF(CalculationBase calc) : base(calc)
    {
    AddInput_Method();
    AddInput_Refrigerant();
    AddInput_BaseTemp();

    AddInput_Group(InputElid.Group1, "GROUP_ComprSelection");
    AddInput_Capacity();
    AddInput_ComprType();

    AddInput_Group(InputElid.Group2, "GROUP_OperatingPoint");
    AddInput_Temp0();
    AddInput_TempCond();

    AddInput_Group(InputElid.Group3, "GROUP_OperatingConditions");
    AddInput_TempLiquid();
    AddInput_TempSuction();
    AddInput_TempUsefulSuperheat();
    AddInput_CapacityRegulation();

    AddInput_Group(InputElid.Group4, "GROUP_Drive");
    // The false argument is passed on to the base's ComprRPM2 setup.
    AddInput_ComprRPM2(false);
    }

  #endregion

  #region Calculations

  protected override void InternalUpdateAll(bool reset = false)
    {
    // A full update enters at the method element, with reset true passed down as
    // UIResetMode.Reset.
    Update_Method(UIChainMode.Chained, reset ? UIResetMode.Reset : UIResetMode.Normal);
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
      updateFirstCounter++;
      // Depths 1 to 9 run the chain. The tenth nested call logs and does nothing else.
      if (updateFirstCounter < 10)
        {
        Update_Method(chain, reset);
        }
      else
        {
        GlobalOptions.WriteLog("UILogicOHF::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
        }
      updateFirstCounter--;
      // The counter is decremented on both paths and never left below zero.
      if (updateFirstCounter < 0) { updateFirstCounter = 0; }
      }
    catch
      {
      // An exception resets the depth fully and is rethrown.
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
    Update_BaseTemp(chain, reset);
    }

  protected override void ChainUpdate_BaseTemp(UIChainMode chain, UIResetMode reset)
    {
    Update_Capacity(chain, reset);
    }

  protected override void ChainUpdate_Capacity(UIChainMode chain, UIResetMode reset)
    {
    Update_ComprType(chain, reset);
    }

  protected override void ChainUpdate_ComprType(UIChainMode chain, UIResetMode reset)
    {
    Update_Temp0(chain, reset);
    }

  protected override void ChainUpdate_Temp0(UIChainMode chain, UIResetMode reset)
    {
    Update_TempCond(chain, reset);
    }

  protected override void ChainUpdate_TempCond(UIChainMode chain, UIResetMode reset)
    {
    Update_TempLiquid(chain, reset);
    }

  protected override void ChainUpdate_TempLiquid(UIChainMode chain, UIResetMode reset)
    {
    Update_TempSuction(chain, reset);
    }

  protected override void ChainUpdate_TempSuction(UIChainMode chain, UIResetMode reset)
    {
    Update_TempUsefulSuperheat(chain, reset);
    }

  protected override void ChainUpdate_TempUsefulSuperheat(UIChainMode chain, UIResetMode reset)
    {
    Update_CapacityRegulation(chain, reset);
    }

  protected override void ChainUpdate_CapacityRegulation(UIChainMode chain, UIResetMode reset)
    {
    Update_ComprRPM2(chain, reset);
    }

  /// <summary>
  /// ComprRPM2 is the last link in this chain. Only the visibility pass follows.
  /// </summary>
  protected override void ChainUpdate_ComprRPM2(UIChainMode chain, UIResetMode reset)
    {
    Update_Visibility();
    }

  private void Update_Visibility()
    {
    InputElement? elem = FindElement(InputElid.CapaRegulation);
    // The regulation list is fetched once, and its Visible flag both decides on and sets the
    // element's visibility. The element gets an unchained, normal refresh only when that flag
    // differs from its current state.
    GetCapacityRegulationListResult result = Calculation.GetCapacityRegulationList();
    if (elem.IsVisible != result.Visible)
      {
      elem.IsVisible = result.Visible;
      Update_CapacityRegulation(UIChainMode.Unchained, UIResetMode.Normal, elem);
      }
    }

  #endregion
  }

#endregion
