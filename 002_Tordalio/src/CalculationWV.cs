/*
 * Sets up and runs the single-point design calculation for the WV module on top of
 * CalculationBase. Input defaults and change handlers are established first. CalculateSingle then
 * runs LWV_Design once and turns each returned record into an OpPointResult through a volume-flow
 * check and a capacity check before building the result matrix. On failure it records the fatal
 * error and may show links to neighbouring compressor types instead. The remaining overrides
 * supply selection lists, edit ranges and defaults, the product query, schema-drawing points and
 * the PDF filename template that the base class and UI read.
 */
namespace Tordalio
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using BelraNex;
  using MigraDocCore.DocumentObjectModel.Shapes;
  using Tordalio;
  using Microsoft.ApplicationInsights;

  /// <summary>
  /// WV-specific calculation; most members are overrides that the base class and UI logic call to
  /// get module-specific lists, edits and results.
  /// </summary>
  public class CalculationWV : CalculationBase
  {
    /// <summary>
    /// Optional and possibly null; every use goes through the null-conditional operator, so
    /// calculations run the same without telemetry.
    /// </summary>
    private readonly TelemetryClient telemetryClient;

    protected override void InitInputData()
    {
      // Base defaults are set first so the WV values below overwrite them; reversing the order
      // would let the base values win.
      base.InitInputData();

      this.Input.ModulID = enModulID.WV;

      // pre-defined inputs gereander
      this.Input.Refrigerant = enRef.R134a;
      // Remaining defaults: capacity preselected at 60, evaporating 0, condensing 50, liquid
      // subcooling 0 and suction superheat 10, without the FC option.
      this.Input.Series = enSeries.Standard;
      this.Input.Flags_PreselCapa = true;
      this.Input.Capacity = 60;
      this.Input.Temp0 = 0;
      this.Input.TempCond = 50;
      this.Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
      this.Input.TempLiquid = 0;
      this.Input.SucTempMode = enSucTempMode.SuctionSuperheat;
      this.Input.TempSuction = 10;
      this.Input.FCType = enFCType.WithoutFC;
    }

    /// <summary>
    /// Make sure events are unregistered so memory does not leak
    /// </summary>
    public override void Dispose()
    {
      this.UnregisterInputEvents();
    }

    /// <summary>
    /// Must remove exactly the four handlers added in RegisterInputEvents; a handler left attached
    /// keeps this object reachable from Input.
    /// </summary>
    protected override void UnregisterInputEvents()
    {
      // CalculationInput events
      base.UnregisterInputEvents();

      this.Input.Flags_PreselCapaChanged -= this.Input_Flags_PreselCapaChanged;
      this.Input.RefrigerantChanged -= this.Input_RefrigerantChanged;
      this.Input.Flags_UsefulSuperheatChanged -= this.Input_Flags_UsefulSuperheatChanged;
      this.Input.CoolingMediumChanged -= this.Input_CoolingMediumChanged;
    }

    protected override void RegisterInputEvents()
    {
      // CalculationInput events
      base.RegisterInputEvents();

      this.Input.Flags_PreselCapaChanged += this.Input_Flags_PreselCapaChanged;
      this.Input.RefrigerantChanged += this.Input_RefrigerantChanged;
      this.Input.Flags_UsefulSuperheatChanged += this.Input_Flags_UsefulSuperheatChanged;
      this.Input.CoolingMediumChanged += this.Input_CoolingMediumChanged;
    }

    /// <summary>
    /// Re-evaluates the concentration edit with its default reset, so switching to a glycol or
    /// brine medium enables the field with its fill value and other media disable it.
    /// </summary>
    private void Input_CoolingMediumChanged(object sender, EventArgs e)
    {
      this.GetWaterConcEdit();
    }

    private void Input_Flags_UsefulSuperheatChanged(object sender, EventArgs e)
    {
    }

    private void Input_RefrigerantChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Preselected capacity ties the water side to outlet temperature, otherwise to volume flow;
    /// the two edits are then refreshed because their content depends on this mode.
    /// </summary>
    private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
    {
      if (this.Input.Flags_PreselCapa == true)
      {
        this.Input.WaterOutTempVolMode = enWaterOutTempVolMode.WaterOutTemp;
      }
      else
      {
        this.Input.WaterOutTempVolMode = enWaterOutTempVolMode.VolumeFlow;
      }

      this.GetWaterOutTempVolEdit();
      this.GetTempLiquidEdit();
    }

    protected override void CreateAccessories()
    {
      base.CreateAccessories();
    }

    /// <summary>
    /// Sets ModulID to WV here as well as in InitInputData, so the module is set right after base
    /// construction.
    /// </summary>
    public CalculationWV(UserData user = null, TelemetryClient telemetryClient = null)
      : base(user)
    {
      this.Input.ModulID = enModulID.WV;
      this.telemetryClient = telemetryClient;
    }

    public override enModulID InheritedModule
    {
      get { return enModulID.WV; }
    }

    /// <summary>
    /// calccapacity
    /// </summary>
    public virtual OpPointResult CalculateSingle_myres(BelraNex.LWV_Design_OutputData data,
                                                       CalculationInput input,
                                                       GlobalOptions options,
                                                       int hint)
    {
      var myres = new OpPointResult();
      var ret = 0;
      string txtError = "";

      // result vars
      myres.CRStep = Input.CapReg.ToString() + "%";
      // Fixed at 1 because a single point has one capacity step; CRStep above shows e.g. CapReg
      // 100 as "100%".
      myres.CRStepNo = 1;
      myres.ComprType = data.o_Typ.Trim();
      myres.ComprTypeMC = myres.ComprType;
      myres.ComprTypeInt = myres.ComprType;
      myres.PassCnt = data.o_Pass;
      myres.CapacityCond = data.o_QC;
      myres.TempCond = data.o_TC;
      myres.TempWaterOut = data.o_TWA;
      myres.VolFlow = data.o_VI;
      myres.FlowSpeed = data.o_WI;
      myres.PressDrop = data.o_DP;

      // get WI
      var check1 = new LWV_VolflowCheck(input, options, myres);
      // check1 receives myres, so it works on the design values just copied into it.
      try
      {
        ret = check1.Invoke(false);
        if (ret < 0)
        {
          // Negative codes are turned into a localized token; e.g. ret -12 gives the text of
          // "Err_12" followed by " [12]".
          txtError += DataBase.Token("Err_" + (-1 * ret).ToString(), options.Lang);
          txtError += " [" + (-1 * ret).ToString() + "]";
        }
      }
      catch (Exception ex)
      {
        // Exceptions get their own negative code, so they are handled like any other failure
        // below.
        ret = -999955;
        txtError += "Internal Error [" + ex.Message + "]";
      }
      if (ret < 0)
      {
        Output.FatalErrorNr = ret;
        Output.FatalErrorTxt = txtError;
      }
      else
      {
        myres.FlowSpeedMax = check1.Output.o_Vmax;
        myres.VolFlowMin = check1.Output.o_Volmin;
        myres.VolFlowMax = check1.Output.o_Volmax;
      }

      // get QWmax
      var check2 = new LWV_CapacityCheck(input, options, myres);

      // Runs even if the first check failed; ret is reassigned, but txtError keeps the first
      // message, so a double failure reports both texts.
      try
      {
        ret = check2.Invoke(false);
        if (ret < 0)
        {
          txtError += DataBase.Token("Err_" + (-1 * ret).ToString(), options.Lang);
          txtError += " [" + (-1 * ret).ToString() + "]";
        }
      }
      catch (Exception ex)
      {
        ret = -999954;
        txtError += "Internal Error [" + ex.Message + "]";
      }
      if (ret < 0)
      {
        Output.FatalErrorNr = ret;
        Output.FatalErrorTxt = txtError;
      }
      else
      {
        myres.CapacityMax = check2.Output.o_QWmax;
      }

      // The hint comes from the overall design run and is the same for every record of one
      // calculation.
      myres.Hint1 = hint;
      myres.Hint2 = 0;
      myres.GetHintTxt(Options.Lang);

      // All numbering is fixed at 1 since this module calculates one operating point with one
      // compressor.
      myres.OppointNo = 1;
      myres.CircleNo = 1;
      myres.ComprNo = 1;
      myres.CapStepNo = 1;

      return myres;
    }

    public override void CalculateSingle()
    {
      // Clearing first keeps earlier results and errors from mixing into CalcResList and the
      // matrix.
      this.Output.Clear();
      // User-group flags and the subcooler option are copied into Input before LWV_Design is built
      // from it.
      this.Input.Flags_BIM = this.Options.UserGroup == enUserGroup.BIM;
      this.Input.Flags_OEM = this.Options.UserGroup == enUserGroup.OEM;

      this.Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;

      var curcalc = new LWV_Design(Input, Options);

      int ret = 0;
      string txtError = "";
      try
      {
        // wvDesign Invoke with Telemetry
        var telemetryClient = this.telemetryClient;
        telemetryClient?.TrackEvent("CalculationWV.CalculateSingle.wvDesign_Invoke-Start");
        // The using block ends the operation when Invoke returns, timing only the design call; if
        // Invoke throws, the end event below is not tracked.
        using (var operation = telemetryClient?.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("CalculationWV.CalculateSingle.wvDesign_Invoke"))
        {
          ret = curcalc.Invoke(false);
        }
        telemetryClient?.TrackEvent("CalculationWV.CalculateSingle.wvDesign_Invoke-End");

       
        if (ret < 0)
        {
          txtError = DataBase.Token("Err_" + (-1 * ret).ToString(), Options.Lang);
          // The calculation's own detail text is inserted between token and code only when it is
          // non-empty.
          if (curcalc.ErrorText != "")
          {
            txtError += ": " + curcalc.ErrorText;
          }
          txtError += " [" + (-1 * ret).ToString() + "]";
        }
      }
      catch (Exception ex)
      {
        // Exceptions are mapped to a fixed negative code so they take the same error path as
        // returned codes.
        ret = -999956;
        txtError = "Internal Error [" + ex.Message + "]";
      }

      // Presets and the user history are written on success and failure alike, before the error
      // branch can return.
      this.GetPresetList();
      this.WriteUserHistory(enLoggingEvents.CALC_SINGLE);

      if (ret < 0)
      {
        Output.FatalErrorNr = ret;
        Output.FatalErrorTxt = txtError;

        // Without a preselected capacity, the matrix is replaced by two one-cell rows linking to
        // the next and previous entry of ComprList. Example: list [A, B, C] with current B gives i
        // 1, so row 1 links to C and row 2 to A. If the current type is not found, i is -1: row 1
        // links to the first entry and row 2 stays empty. With an empty list both cells stay
        // blank.
        if (!Input.Flags_PreselCapa)
        {
          // show series pointers around
          Output.ResMatrix.Mx.Clear();
          List<ResultMatrixCell> trow;
          ResultMatrixCell tcell;

          // row 1
          trow = new List<ResultMatrixCell>();
          tcell = new ResultMatrixCell();
          tcell.Text1 = "";
          tcell.Style = "";
          if (Input.ComprList.Count > 0)
          {
            var i = Input.ComprList.FindIndex(typ => typ == Input.ComprType);

            // symbol for next type
            if (i < Input.ComprList.Count - 1)
            {
              tcell = new ResultMatrixCell();
              tcell.Special = "TYPVORG_GR";
              tcell.Link = Input.ComprList[i + 1];
            }
          }
          trow.Add(tcell);
          Output.ResMatrix.Mx.Add(trow);

          // row 2
          trow = new List<ResultMatrixCell>();
          tcell = new ResultMatrixCell();
          tcell.Text1 = "";
          tcell.Style = "";
          if (Input.ComprList.Count > 0)
          {
            var i = Input.ComprList.FindIndex(typ => typ == Input.ComprType);

            // symbol for previous type
            if (i > 0)
            {
              tcell = new ResultMatrixCell();
              tcell.Special = "TYPVORG_KL";
              tcell.Link = Input.ComprList[i - 1];
            }
          }
          trow.Add(tcell);
          Output.ResMatrix.Mx.Add(trow);

        }

        // Leaves before the result loop, so no result rows are built after a failed design run.
        return;
      }

      // loop through comprs
      int j = 0;
      // Each design record becomes one result row.
      foreach (var qt in curcalc.Output.o_Data)
      {
        j++;
        // vars
        OpPointResult myres = CalculateSingle_myres(qt,
                                                   Input,
                                                   Options,
                                                   curcalc.Hint);

        // add to result list
        Output.CalcResList.Add(myres);
      }

      // result matrix...
      this.GetResultMatrix();
    }

    /// <summary>
    /// The preset list is rebuilt from scratch on every call; the order of the fills is the display
    /// order.
    /// </summary>
    public override void GetPresetList()
    {
      Output.PresetProperties = new List<PresetProperties>();

      this.GetPresetList_Fill("LEIST");

      // Pass count and the water-outlet value are only presets when capacity is not preselected,
      // and only the one matching WaterOutTempVolMode is shown.
      if (!Input.Flags_PreselCapa)
      {
        this.GetPresetList_Fill("PASSCNT");
      }

      this.GetPresetList_Fill("SERIE");
      this.GetPresetList_Fill("REF");
      this.GetPresetList_Fill("COOLMED");
      this.GetPresetList_Fill("CONDTEMPCAP");
      this.GetPresetList_Fill("HSOS_TTh");
      this.GetPresetList_Fill("WATERIN");
      if (!Input.Flags_PreselCapa)
      {
        if (Input.WaterOutTempVolMode == enWaterOutTempVolMode.WaterOutTemp)
        {
          this.GetPresetList_Fill("WATEROUT");
        }

        if (Input.WaterOutTempVolMode == enWaterOutTempVolMode.VolumeFlow)
        {
          this.GetPresetList_Fill("VOLFLOW");
        }
      }
      this.GetPresetList_Fill("TEMPL");
      this.GetPresetList_Fill("FOULING");
    }

    /// <summary>
    /// Rows follow the header in call order; ModeACC adds a pass-count row and switches the
    /// capacity and pressure-drop rows to their ACC keys.
    /// </summary>
    public override void GetResultMatrix()
    {
      this.Output.ResMatrix.Mx.Clear();

      this.GetResultMatrix_Head();

      if (Input.ModeACC)
      {
        this.GetResultMatrix_Row("Acc_NPass", "", false);
      }

      if (Input.ModeACC)
      {
        this.GetResultMatrix_Row("FWV_QC", "", false);
      }
      else
      {
        this.GetResultMatrix_Row("GLOB_QC2", "", false);
      }

      this.GetResultMatrix_Row("FWV_Qwmax", "", false);
      this.GetResultMatrix_Row("GLOB_TTc", "", false);
      this.GetResultMatrix_Row("FWV_TWA", "", false);
      this.GetResultMatrix_Row("FWV_Vol", "", false);
      this.GetResultMatrix_Row("FWV_Volmin", "", false);
      this.GetResultMatrix_Row("FWV_Volmax", "", false);
      this.GetResultMatrix_Row("FWV_WI", "", false);
      if (Input.ModeACC)
      {
        this.GetResultMatrix_Row("Acc_DP", "", false);
      }
      else
      {
        this.GetResultMatrix_Row("FWV_DP", "", false);
      }
    }

    //////////////////////////////
    // preselect-change-lists

    // method list  -------------------
    public override GetMethodListResult GetMethodList()
    {
      // Only cooling is offered. o keeps the index the fill left in ii; if the fill did not set
      // NewItemIndex, that entry is selected and WarningAutoChange tells the caller the selection
      // was changed.
      var res = new GetMethodListResult();
      int ii = -1;
      int o = -1;

      res.ErrorCode = 0;
      res.ErrorText = "";
      res.WarningAutoChange = false;

      this.GetMethodList_Fill(res, enMethod.cooling, ref ii);
      o = ii;

      if (res.NewItemIndex < 0)
      {
        res.NewItemIndex = o;
        res.WarningAutoChange = true;
      }

      return res;
    }

    // refrigerant list -------------------
    public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)

    {
      // The P series allow only R1234yf; other series list R134a first, and its index is the
      // fallback. reset forces the fallback even if the current refrigerant is in the list.
      var res = new GetRefrigerantsListResult();
      int it = -1;
      int o = -1;

      res.ErrorCode = 0;
      res.ErrorText = "";
      res.WarningAutoChange = false;

      // Select list

      if (Input.Series == enSeries.WV_P || Input.Series == enSeries.WV_P_Seawater)
      {
        // fixed R-1234yf
        this.GetRefrigerantsList_Fill(res, enRef.R1234yf, ref it);
        o = it;
      }
      else
      {
        // first single to get proper sorting
        this.GetRefrigerantsList_Fill(res, enRef.R134a, ref it);
        o = it;

        this.GetRefrigerantsList_Fill(res, enRef.R22, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R410A, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R407C, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R744, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R600, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R600a, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R1270, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R1150, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R290, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R507A, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R404A, ref it);

        this.GetRefrigerantsList_Fill(res, enRef.R717, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R448A, ref it);
        this.GetRefrigerantsList_Fill(res, enRef.R449A, ref it);
      }

      if (reset || res.NewItemIndex < 0)
      {
        res.NewItemIndex = o;
        res.WarningAutoChange = true;
      }

      return res;
    }

    // series  ----------------------
    public override GetSeriesListResult GetSeriesList()
    {
      // Four series are listed, with Standard as the fallback when the current series is not among
      // them.
      var res = new GetSeriesListResult();
      int ii = -1;
      int o = -1;

      res.ErrorCode = 0;
      res.ErrorText = "";
      res.WarningAutoChange = false;

      // Select list
      this.GetSeriesList_Fill(res, enSeries.Standard, ref ii);
      o = ii;
      this.GetSeriesList_Fill(res, enSeries.WV_Seawater, ref ii);
      this.GetSeriesList_Fill(res, enSeries.WV_P, ref ii);
      this.GetSeriesList_Fill(res, enSeries.WV_P_Seawater, ref ii);
      if (res.NewItemIndex < 0)
      {
        res.NewItemIndex = o;
        res.WarningAutoChange = true;
      }

      return res;
    }

    // kind of compressor ---------------------
    public override GetComprKindListResult GetComprKindList()
    {
      // Single is always listed and is the fallback; Tandem is added only for the SEAWVariant
      // series.
      var res = new GetComprKindListResult();
      int ii = -1;
      int o = -1;

      res.ErrorCode = 0;
      res.ErrorText = "";
      res.WarningAutoChange = false;

      this.GetComprKindList_Fill(res, enComprKind.Single, ref ii);
      o = ii;
      if (Input.Series == enSeries.SEAWVariant)
      {
        this.GetComprKindList_Fill(res, enComprKind.Tandem, ref ii);
      }

      if (res.NewItemIndex < 0)
      {
        res.NewItemIndex = o;
        res.WarningAutoChange = true;
      }

      return res;
    }

    /// <summary>
    /// info for: oil marker
    /// </summary>
    protected override bool GetComprList_OilMarker(string type = "")
    {
      // Oil marker only for the SEAWVariant series outside the EU country group; all other cases
      // give false.
      if (Input.Series == enSeries.SEAWVariant && Options.CountryGroup != enCountryGroup.EU)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// The query filters products by module, a refrigerant column flagged 'X', the series, the
    /// edition clause and software '1', ordered by comprid. A series outside the four cases adds no
    /// series filter.
    /// </summary>
    protected override string GetComprList_Sql()
    {
      string sql;

      string sql_ed = this.GetSql_EditionNotEdition();
      string sql_euro = "";

      switch (this.Input.Series)
      {
        case enSeries.Standard:
          sql_euro = " and series like 'STD' ";
          break;

        case enSeries.WV_Seawater:
          sql_euro = " and series like 'SEAW' ";
          break;

        case enSeries.WV_P:
          sql_euro = " and series like 'STDP' ";
          break;

        case enSeries.WV_P_Seawater:
          sql_euro = " and series like 'SEAWP' ";
          break;
      }

      sql = " select * from product " +
            " where modul like '" + Input.ModulID.ToString() + "' " +
            " and " + this.Ref(Input.Refrigerant, false) + " like 'X' " +
            sql_euro +
            sql_ed +
            " and software like '1' " +
            " order by comprid ";

      return sql;
    }

    /// <summary>
    /// K573H and K573HB are the only types treated as default compressors.
    /// </summary>
    protected override bool GetComprList_IsDefCompr(string type)
    {
      if (type == "K573H" || type == "K573HB")
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Every series string maps to Standard; sr is not read.
    /// </summary>
    protected override enSeries GetComprData_Series(string sr)
    {
      return enSeries.Standard;
    }

    /// <summary>
    /// No 60 Hz UL power-frequency list is offered for this module.
    /// </summary>
    public override bool HasPowerFreqList_60HzUL()
    {
      return false;
    }

    // attribute edits ------------------

    public override EditResult GetWaterConcEdit(bool reset = true)
    {
      // Range 0 to 100. GetEdit_CheckMinMax gets reset by ref, so it may switch to reset before
      // the branch. On reset the fill gives 20, otherwise the current concentration is kept, and
      // the value is written back into Input. Media other than the five listed disable the edit
      // and leave WaterConc unchanged.
      var res = new EditResult();

      res.Min = 0.00;
      res.Max = 100;

      if (this.Input.CoolingMedium == enCoolMedium.Ethylenglykol
        || this.Input.CoolingMedium == enCoolMedium.AntifrogenN
        || this.Input.CoolingMedium == enCoolMedium.Propylenglykol
        || this.Input.CoolingMedium == enCoolMedium.AntifrogenL
        || this.Input.CoolingMedium == enCoolMedium.CaCl2
        )
      {
        res.Enabled = true;
        this.GetEdit_CheckMinMax(res, ref reset, this.Input.WaterConc);
        if (reset)
        {
          this.GetEdit_Fill(res, 20, 20);
        }
        else
        {
          res.Value = this.Input.WaterConc;
        }

        res.Text = Dbl2Str(res.Value, -1);
        res.Unit = Units(enUnits.p);

        Input.WaterConc = res.Value;
      }
      else
      {
        res.Enabled = false;
        res.Text = "";
        res.Unit = "";
      }

      return res;
    }

    public override double GetCapacityEdit_CapaSI()
    {
      return 100.0;
    }

    public override double GetCapacityEdit_CapaIP()
    {
      return 350.0;
    }

    /// <summary>
    /// Range -200 to 200; on reset the fill uses 0 and 45, otherwise the current Temp0 is kept, and
    /// the result is written back into Input.
    /// </summary>
    public override EditResult GetTemp0Edit(bool reset = true)
    {
      var res = new EditResult();

      res.Min = -200;
      res.Max = 200;

      this.GetEdit_CheckMinMax(res, ref reset, this.Input.Temp0);
      if (reset)
      {
        this.GetEdit_Fill(res, 0, 45);
      }
      else
      {
        res.Value = this.Input.Temp0;
      }

      res.Text = Dbl2Str(res.Value, -1);
      res.Unit = Units(enUnits.T);

      Input.Temp0 = res.Value;

      return res;
    }

    /// <summary>
    /// Same scheme as GetTemp0Edit, with fill values 40 and 115 on reset.
    /// </summary>
    public override EditResult GetTempCondEdit(bool reset = true)
    {
      var res = new EditResult();

      res.Min = -200;
      res.Max = 200;

      GetEdit_CheckMinMax(res, ref reset, Input.TempCond);
      if (reset)
      {
        GetEdit_Fill(res, 40, 115);
      }
      else
      {
        res.Value = Input.TempCond;
      }

      res.Text = Dbl2Str(res.Value, -1);
      res.Unit = Units(enUnits.T);

      Input.TempCond = res.Value;

      return res;
    }

    public override double GetTempLiquidEdit_relSI()
    {
      return 1;
    }

    public override double GetTempLiquidEdit_relIP()
    {
      return 2;
    }

    // liquid temp mode ----------------------

    public override GetLiqTempListModeResult GetLiqTempModeList(bool reset = false)
    {
      // Liquid subcooling is the only mode and also the fallback.
      var res = new GetLiqTempListModeResult();
      int ii = -1;
      int o = -1;

      res.ErrorCode = 0;
      res.ErrorText = "";
      res.WarningAutoChange = false;

      this.GetLiqTempModeList_Fill(res, enLiqTempMode.LiquidSubcooling, ref ii);
      o = ii;

      if (res.NewItemIndex < 0)
      {
        res.NewItemIndex = o;
        res.WarningAutoChange = true;
      }

      return res;
    }

    // suction temp mode ----------------------

    public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
    {
      // Both suction modes are listed. The fallback is SuctionTemp except for R717, where o keeps
      // the SuctionSuperheat index.
      var res = new GetSucTempModeListResult();
      int ii = -1;
      int o = -1;

      res.ErrorCode = 0;
      res.ErrorText = "";
      res.WarningAutoChange = false;

      this.GetSucTempModeList_Fill(res, enSucTempMode.SuctionSuperheat, ref ii);
      o = ii;
      this.GetSucTempModeList_Fill(res, enSucTempMode.SuctionTemp, ref ii);
      if (Input.Refrigerant != enRef.R717)
      {
        o = ii;
      }

      if (res.NewItemIndex < 0)
      {
        res.NewItemIndex = o;
        res.WarningAutoChange = true;
      }

      return res;
    }

    // secundary calc temps for diagrams ------------------------

    public override string GetSchemaDrawing_T5()
    {
      // -200 marks "no value": the calculated condensing temperature of the first result overrides
      // the input, and "n/a" is returned if neither is available.
      double val = -200;

      if (this.Input.CondTempCapMode == enCondTempCapMode.CondTemp)
      {
        val = this.Input.TempCond;
      }

      if (this.Output.CalcResList.Count > 0)
      {
        val = this.Output.CalcResList[0].TempCond;
      }

      if (val > -200)
      {
        return GetSchemaDrawing_Temp(1, val, enUnits.T);
      }

      return "n/a";
    }

    public override string GetSchemaDrawing_T7()
    {
      // Condensing temperature is taken as in GetSchemaDrawing_T5. The liquid temperature is the
      // bubble temperature at that value minus TempLiquid; e.g. a bubble temperature of 48 with
      // TempLiquid 3 shows 45.
      double condval = -200;

      double val = -200;

      if (this.Input.CondTempCapMode == enCondTempCapMode.CondTemp)
      {
        condval = this.Input.TempCond;
      }

      if (this.Output.CalcResList.Count > 0)
      {
        condval = this.Output.CalcResList[0].TempCond;
      }

      if (condval > -200)
      {
        var p0 = this.GetTCBubble(condval);
        val = p0 - this.Input.TempLiquid;
      }

      if (val > -200)
      {
        return GetSchemaDrawing_Temp(1, val, enUnits.T);
      }

      return "n/a";
    }

    public override string GetSchemaDrawing_TDIS()
    {
      // The discharge temperature is shown only when it is above the -200 marker.
      double val = Input.DischargeGasTemp;

      if (val > -200)
      {
        return GetSchemaDrawing_Temp(1, val, enUnits.T);
      }

      return "n/a";
    }

    /// <summary>
    /// define colored points in schema drawing
    /// </summary>
    public override SchemaDrawingDataResult GetSchemaDrawing_Points()
    {
      // Kompressor (1), Verflüssiger (14), Verflüssiger Out (15), Drossel (4), Verdampfer Ice (24), Verdampfer Water (6)

      var s = new SchemaDrawingDataResult();

      // Points are placed by coordinates on this drawing; the t7 marker is left out for R410A,
      // R600, R290 and R507A.
      s.FileName = "schema_wv_stnd";

      s.AddPoint(enSchemaPoint.note, "", 2, 216);

      s.AddPoint(enSchemaPoint.tWI, "", 45, 107);
      s.AddPoint(enSchemaPoint.tWO, "", 45, 87);

      s.AddPoint(enSchemaPoint.t5, "", 170, 66);

      s.AddPoint(enSchemaPoint.tDis, "", 240, 160);

      if (  this.Input.Refrigerant != enRef.R410A
         && this.Input.Refrigerant != enRef.R600
         && this.Input.Refrigerant != enRef.R290
         && this.Input.Refrigerant != enRef.R507A
         )
      {
        s.AddPoint(enSchemaPoint.t7, "", 80, 170);
      }

      return s;
    }

    public override UILogicBase GetUILogic()
    {
      // The UI logic object is built around this calculation instance.
      return new UILogicWV(this);
    }

    /// <summary>
    /// auto generate output pdf's filename is derived from settings here.
    /// e.g. [Verdichtername]_123_[Kältemittel]
    /// </summary>
    protected override string GetPdfFilenameTemplate()
    {
      // The instance override uses the static template; the input passed in is not read, so every
      // calculation gets the same placeholder pattern.
      return GetPdfFilenameTemplate(this.Input);
    }

    public static string GetPdfFilenameTemplate(CalculationInput input)
    {
      return "[VERDICHTERNAME]; [KÄLTEMITTEL]; t_w_in [T_WATER_IN]";
    }


  }
}
