/*
 * Builds the accessory result table in Output.ResMatrix.Mx, a list of rows, where each row is a
 * list of styled cells. GetResultMatrixAcc clears the table. It then writes a header and a fixed
 * sequence of labelled rows, and the accessory kind in Input.Acc_Kind chooses that sequence. Each
 * row is built by GetResultMatrixAcc_Row: an empty first cell, a translated label cell, then one
 * value cell per AccResultList entry, so value columns line up with the result list order. For the
 * general-options kind, GetResultMatrixAcc_Options instead writes a four-column table from the
 * option selections and an SQL lookup. Rows are appended strictly in call order, and the shared
 * counter resmxrowcnt drives the striped styling across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace Tordalio
{
  /// <summary>
  /// Základ pro kalkulaci
  /// 
  /// </summary>
  public partial class CalculationBase : IDisposable
  {
    // Přidání řádku do matice výsledků Accessoires
    public virtual void GetResultMatrixAcc_Row(string tok, string tok2, List<AccResultList> ResList)
    {
      // The leading empty cell keeps the label in the second column and the first result value in
      // the third, matching the header layout.
      List<ResultMatrixCell> MatrixRow = new List<ResultMatrixCell>();
      // The counter is advanced before any style is chosen, so every third row built gets the STD3
      // styles; for example, counts 1, 2 and 3 give STD, STD and STD3.
      resmxrowcnt++;
      ResultMatrixCell Cell = new ResultMatrixCell();
      MatrixRow.Add(Cell);
      // Do sloupce 1 se při prvním řádku dá název sloupce a pak již název příslušného řádku
      string name = DataBase.Token(tok, Options.Lang);
      string unit = "";
      // Only the current row gets a voltage suffix on its label. For example, with MotorVoltage 0
      // and MotorID 100 the label becomes name + " (400" + the V unit text + ")".
      if (tok == "GLOB_Strom") // jednotka pro proud
      {
        // A voltage entered directly takes priority over the motor ID.
        if (Input.MotorVoltage > 0) // Napětí je zadané napřímo 
          unit = Input.MotorVoltage.ToString();
        else
          if (Input.MotorID == 100) unit = "400"; else unit = "460";
        unit = " (" + unit + Units(enUnits.V) + ")";
      }
      Cell = new ResultMatrixCell();
      Cell.Text1 = name + unit;
      // These assignments override in order: striping first, then the Acc_OilSep2 heading style,
      // and a tok2 of "HDLN1" wins over both.
      if (resmxrowcnt % 3 == 0) Cell.Style = "STD3_leg"; else Cell.Style = "STD_leg";
      if (tok == "Acc_OilSep2") Cell.Style = "HDLN1_leg";
      // Section rows such as labOil and FWV_Wasser arrive with tok2 "HDLN1". No switch case
      // matches their token, so their value cells stay empty and only carry the striped style.
      if (tok2 == "HDLN1") Cell.Style = "HDLN1";
      MatrixRow.Add(Cell);
      // Do dalších sloupců se plní hodnoty z jednotlivých jednotek
      foreach (AccResultList res in ResList)
      {
        Cell = new ResultMatrixCell();
        if (resmxrowcnt % 3 == 0) Cell.Style = "STD3"; else Cell.Style = "STD";
        // A token without a case still adds a cell per result, holding only its style. This keeps
        // every row the same width.
        switch (tok)
        {
          case "Acc_Volume":
            // The final argument to SetTexts is computed from the value itself, true for zero or
            // negative volume, and the same pattern is used for charge and utilisation.
            Cell.SetTexts("", res.Volume, enUnits.VolFl, Options, res.Volume <= 0);
            break;
          case "Acc_Charge":
            Cell.SetTexts("", res.Charge, enUnits.Gew, Options, res.Charge <= 0);
            break;
          case "Acc_Rlower":
            Cell.SetTexts(res.RailLower, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_Rupper":
            Cell.SetTexts(res.RailUpper, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_Pupper":
            Cell.SetTexts(res.PlateUpper, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_Util":
            Cell.SetTexts("", res.Util, enUnits.W, Options, res.Util <= 0);
            break;
          case "Acc_State":
            // The state cell shows " -- " for every kind except the horizontal liquid receiver.
            // For that kind the token name is built by appending Delivery to "Acc_LRSet", so a
            // Delivery of 1 looks up "Acc_LRSet1".
            string st = " -- ";
            if (Input.Acc_Kind == enAccKind.LiqReceiverHoriz)
            {
              st = DataBase.Token("Acc_LRSet" + res.Delivery, Options.Lang);
            }
            Cell.SetTexts(st, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_CPMotorpower":
            Cell.SetTexts(res.MotorPerf, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_Count":
            Cell.SetTexts(res.AccCount.ToString("0"), 0.0, enUnits.undefined, Options);
            break;
          case "Acc_HDMassMax":
            Cell.SetTexts(res.PrimaryMassFlow, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_HDMassPrct":
            Cell.SetTexts(res.PrimaryMassUsage, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_OVolMax":
            Cell.SetTexts(res.OilVolume, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_OilSep2":
            // This row sets Text1 directly instead of calling SetTexts, and forces the heading
            // style so the secondary-separator block stands out regardless of striping.
            Cell.Text1 = res.TypeSecund != "" ? res.TypeSecund : "--";
            Cell.Style = "HDLN1";
            break;
          case "Acc_CountSec":
            Cell.SetTexts(res.AccCountSec.ToString("0"), 0.0, enUnits.undefined, Options);
            break;
          case "Acc_HDMassMax2":
            Cell.SetTexts(res.SecundMassFlow, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_HDMassPrct2":
            // The flag is tied to the absence of a secondary separator type rather than to the
            // value, so it is set for units that have no second stage.
            Cell.SetTexts(res.SecundMassUsage, 0.0, enUnits.undefined, Options, res.TypeSecund == "");
            break;
          case "OutletTemp":
            // tok2 "FWV_Wasser" switches these tokens from the oil-side field to the water-side
            // field, which lets one token appear twice in the water oil cooler table, once per
            // circuit.
            string oilout = tok2 == "FWV_Wasser" ? res.OCTWO : res.OTOilout;
            Cell.SetTexts(oilout, 0.0, enUnits.undefined, Options);
            break;
          case "FluidDP":
            string dp = tok2 == "FWV_Wasser" ? res.ODPWater : res.OCDP;
            Cell.SetTexts(dp, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_OVolPrct":
            Cell.SetTexts(res.OilVolUsage, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_DP":
            Cell.SetTexts(res.OCDP, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_OCCapPrct":
            Cell.SetTexts(res.OCUsage, 0.0, enUnits.undefined, Options);
            break;
          case "FWV_DP_Oil":
            Cell.SetTexts(res.OCDP, 0.0, enUnits.undefined, Options);
            break;
          case "FWV_TWA":
            Cell.SetTexts(res.OCTWO, 0.0, enUnits.undefined, Options);
            break;
          case "FWV_Qwmax":
            Cell.SetTexts(res.WV_Qwmax, 0.0, enUnits.undefined, Options);
            break;
          case "FWV_Vol":
            string oilcap = tok2 == "FWV_Wasser" ? res.OCVI : res.OilVolume;
            Cell.SetTexts(oilcap, 0.0, enUnits.undefined, Options);
            break;
          case "FWV_Volmin":
            string toilmin = tok2 == "FWV_Wasser" ? res.OVWaterMin : res.WV_Volmin;
            Cell.SetTexts(toilmin, 0.0, enUnits.undefined, Options);
            break;
          case "FWV_Volmax":
            string toilmax = tok2 == "FWV_Wasser" ? res.OVWaterMax : res.WV_Volmax;
            Cell.SetTexts(toilmax, 0.0, enUnits.undefined, Options);
            break;
          case "FWV_QC":
            Cell.SetTexts(res.WV_QC, 0.0, enUnits.undefined, Options);
            break;
          case "FWV_WI":
            Cell.SetTexts(res.WV_WI, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_ShaftLength":
            // A null value is replaced by a single space before formatting; the same substitution
            // is used for flange, efficiency class, protection class and hub length.
            Cell.SetTexts(res.ShaftLength != null ? res.ShaftLength : " ", 0.0, enUnits.undefined, Options);
            break;
          case "Acc_CPShaftdiam":
            Cell.SetTexts(res.ShaftDiameter, 0.0, enUnits.undefined, Options);
            break;
          case "td_coupling":
            Cell.SetTexts(res.Coupling, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_NPass":
            Cell.SetTexts(res.OCPass, 0.0, enUnits.undefined, Options);
            break;
          case "td_Flansch":
            Cell.SetTexts(res.FlangeDiameter != null ? res.FlangeDiameter : " ", 0.0, enUnits.undefined, Options);
            break;
          case "Acc_OCCap":
            Cell.SetTexts(res.OCCapa, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_EFI_IMax":
            Cell.SetTexts(res.EFI_IMax, 0.0, enUnits.undefined, Options);
            break;
          // Both label tokens render the same content, value plus factor in brackets. For example,
          // EFI_QMin "10" and EFI_FCFMin "0.8" give "10 (0.8)"; only the row label differs.
          case "Acc_EFI_HMin":
          case "FLH_LAufnMin":
            Cell.SetTexts(res.EFI_QMin + " (" + res.EFI_FCFMin + ")", 0.0, enUnits.undefined, Options);
            break;
          case "Acc_EFI_HMax":
          case "FLH_LAufnMax":
            Cell.SetTexts(res.EFI_QMax + " (" + res.EFI_FCFMax + ")", 0.0, enUnits.undefined, Options);
            break;
          case "Acc_EFI_FCFMinMax":
            // The factor range is shown as "min..max", for example "0.8..1.2".
            Cell.SetTexts(res.EFI_FCFMin + ".." + res.EFI_FCFMax, 0.0, enUnits.undefined, Options);
            break;
          case "GLOB_LAufn":
            Cell.SetTexts(res.EFI_P, 0.0, enUnits.undefined, Options);
            break;
          case "GLOB_Strom":
            Cell.SetTexts(res.EFI_I, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_EfficClass":
            Cell.SetTexts(res.EfficClass != null ? res.EfficClass : " ", 0.0, enUnits.undefined, Options);
            break;
          case "td_enclclass":
            Cell.SetTexts(res.ProtectClass != null ? res.ProtectClass : " ", 0.0, enUnits.undefined, Options);
            break;
          case "td_couphous":
            Cell.SetTexts(res.CpHouse, 0.0, enUnits.undefined, Options);
            break;
          case "Acc_HubLength":
            Cell.SetTexts(res.HubLength != null ? res.HubLength : " ", 0.0, enUnits.undefined, Options);
            break;
        }
        MatrixRow.Add(Cell);
      }
      Output.ResMatrix.Mx.Add(MatrixRow);
    }

    // Matice výsledků pro volby Accessoires
    public virtual void GetResultMatrixAcc_Options()
    {
      // Maps option ID to selected value for the SQL lookup. BasicModule is seeded with 0 so it is
      // part of every request, whatever the selections.
      Dictionary<string, int> requestValues = new Dictionary<string, int>();
      requestValues.Add("BasicModule", 0);
      // INFO: Input name must match with Option ID in database.
      AccOptionsResultList opt = this.GetAccOptionsList(Input.ComprType);
      if (opt.Data.Count > 0)
      {
        foreach (var selection in opt.Data)
        {
          int? value = null;
          // A checkbox counts only when ticked (value 1) and a dropdown only when its value is
          // nonzero. Any other selection type is never added.
          if (selection.type == "cb" && selection.value == 1)
          {
            value = selection.value;
          }

          if (selection.type == "dd" && selection.value != 0)
          {
            value = selection.value;
          }

          // The first selection with a given ID wins; later duplicates are skipped, which also
          // keeps Dictionary.Add from throwing on a repeated key.
          if (value.HasValue && !requestValues.ContainsKey(selection.id))
          {
            requestValues.Add(selection.id, value.Value);
          }
        }
      }

      // Header row: four legend cells for quantity, selection, extent of delivery and feature.
      List<ResultMatrixCell> MatrixRow = new List<ResultMatrixCell>();
      ResultMatrixCell Cell = new ResultMatrixCell();
      Cell.Text1 = DataBase.Token("iq_tbl_pcs", Options.Lang);
      Cell.Style = "HDLN1_leg";
      MatrixRow.Add(Cell);
      Cell = new ResultMatrixCell();
      Cell.Text1 = DataBase.Token("iq_tbl_sel", Options.Lang);
      Cell.Style = "HDLN1_leg";
      MatrixRow.Add(Cell);
      Cell = new ResultMatrixCell();
      Cell.Text1 = DataBase.Token("iq_tbl_del", Options.Lang);
      Cell.Style = "HDLN1_leg";
      MatrixRow.Add(Cell);
      Cell = new ResultMatrixCell();
      Cell.Text1 = DataBase.Token("iq_tbl_feat", Options.Lang);
      Cell.Style = "HDLN1_leg";
      MatrixRow.Add(Cell);
      Output.ResMatrix.Mx.Add(MatrixRow);

      // The basic module row always gets a quantity of "1"; its name comes from opt.BasicModule,
      // followed by the extension board text if one is set.
      MatrixRow = new List<ResultMatrixCell>();
      Cell = new ResultMatrixCell();
      Cell.Text1 = "1";
      Cell.Style = "STD3";
      MatrixRow.Add(Cell);

      Cell = new ResultMatrixCell();
      string extBoardToken = string.Empty;
      if (!string.IsNullOrEmpty(opt.ExtensionBoard))
      {
        // The board name is passed both as the token key and as the third argument of Token.
        extBoardToken = DataBase.Token(opt.ExtensionBoard, Options.Lang, opt.ExtensionBoard);
      }

      // The query text and its parameters are both built from requestValues, so they must be
      // derived from the same dictionary.
      string secToken = TordalioTypes.Queries.TordalioDataQueries.GetCMRC02TokensQuery(requestValues);
      SqlDataBase db = new SqlDataBase();
      var result = db.SqlQuery(secToken, TordalioTypes.Queries.TordalioDataQueries.GetCMRC02TokensParams(requestValues));
      // parentOption is the BasicModule row of the result. It is null when the query failed or
      // returned no such row, and the next cells then fall back to empty text.
      var parentOption = result.Success ? result.Data.FirstOrDefault(x => x["OptionID"].s == "BasicModule") : null;

      Cell.Text1 = opt.BasicModule + " " + extBoardToken;
      Cell.Style = "STD3";
      MatrixRow.Add(Cell);

      Cell = new ResultMatrixCell();
      Cell.Text1 = parentOption != null ? DataBase.Token(parentOption["token_extendOfDelivery"].s, Options.Lang) : "";
      Cell.Style = "STD3";
      MatrixRow.Add(Cell);

      Cell = new ResultMatrixCell();
      Cell.Text1 = parentOption != null ? DataBase.Token(parentOption["token_functionality"].s, Options.Lang) : "";
      Cell.Style = "STD3";
      MatrixRow.Add(Cell);
      this.Output.ResMatrix.Mx.Add(MatrixRow);

      // The BasicModule row is removed so the loop below does not print it a second time as an
      // ordinary option.
      if (parentOption != null) result.Data.Remove(parentOption);

      if (result.Success)
      {
        foreach (var item in result.Data)
        {
          // Each token column is translated only when its key is non-empty. Otherwise the cell is
          // left blank instead of looking up an empty key.
          string selectToken = !string.IsNullOrEmpty(item["token_selection"].s) ? DataBase.Token(item["token_selection"].s, Options.Lang) : "";
          string extToken = !string.IsNullOrEmpty(item["token_extendOfDelivery"].s) ? DataBase.Token(item["token_extendOfDelivery"].s, Options.Lang) : "";
          string funcToken = !string.IsNullOrEmpty(item["token_functionality"].s) ? DataBase.Token(item["token_functionality"].s, Options.Lang) : "";

          MatrixRow = new List<ResultMatrixCell>();
          Cell = new ResultMatrixCell();
          string inputName = item["OptionID"].s;
          // Child options get an empty quantity. Others take the value of the first request key
          // that contains OptionID as a substring, not an exact match. If no key matches,
          // FirstOrDefault returns the default pair and the cell shows "0".
          Cell.Text1 = string.IsNullOrEmpty(item["isChildOf"].s) ? requestValues.FirstOrDefault(x => x.Key.Contains(inputName)).Value.ToString() : string.Empty;
          Cell.Style = "STD3";
          MatrixRow.Add(Cell);

          Cell = new ResultMatrixCell();
          Cell.Text1 = selectToken;
          Cell.Style = "STD3";
          MatrixRow.Add(Cell);

          Cell = new ResultMatrixCell();
          Cell.Text1 = extToken;
          Cell.Style = "STD3";
          MatrixRow.Add(Cell);

          Cell = new ResultMatrixCell();
          Cell.Text1 = funcToken;
          Cell.Style = "STD3";
          MatrixRow.Add(Cell);
          this.Output.ResMatrix.Mx.Add(MatrixRow);
        }
      }
    }

    // Inicializace matice výsledků pro akcesoáře
    public virtual void GetResultMatrixAcc()
    {
      // Clearing first means the table holds only the rows written by this call.
      Output.ResMatrix.Mx.Clear();
      // Header and data rows are written only when the calculation reported no error and produced
      // at least one result column.
      if ((Output.AccRes.Error == 0) && (Output.AccRes.ResList.Count > 0))
      {
        GetResultMatrixAcc_Head();

        if ((Input.Acc_Kind == enAccKind.LiqReceiverHoriz) || (Input.Acc_Kind == enAccKind.LiqReceiverVert))
        {
          GetResultMatrixAcc_Row("Acc_Volume", "");
          GetResultMatrixAcc_Row("Acc_Charge", "");
          GetResultMatrixAcc_Row("Acc_Util", "");
          GetResultMatrixAcc_Row("Acc_State", "");
          GetResultMatrixAcc_Row("Acc_Rlower", "");
          GetResultMatrixAcc_Row("Acc_Rupper", "");
          GetResultMatrixAcc_Row("Acc_Pupper", "");
        }
        if (Input.Acc_Kind == enAccKind.MotorCoupl) // iq13_kind_cpd
        {
          GetResultMatrixAcc_Row("Acc_CPMotorpower", "");
          GetResultMatrixAcc_Row("td_enclclass", "");
          GetResultMatrixAcc_Row("Acc_EfficClass", "");
          GetResultMatrixAcc_Row("td_Flansch", "");
          GetResultMatrixAcc_Row("Acc_ShaftLength", "");
          GetResultMatrixAcc_Row("Acc_CPShaftdiam", "");
          GetResultMatrixAcc_Row("td_coupling", "");
          GetResultMatrixAcc_Row("Acc_HubLength", "");
          GetResultMatrixAcc_Row("td_couphous", "");
        }
        if (Input.Acc_Kind == enAccKind.OilSepar)
        {
          GetResultMatrixAcc_Row("Acc_Count", "");
          GetResultMatrixAcc_Row("Acc_HDMassMax", "");
          GetResultMatrixAcc_Row("Acc_HDMassPrct", "");
          GetResultMatrixAcc_Row("Acc_OVolMax", "");
          GetResultMatrixAcc_Row("Acc_OVolPrct", "");
          // The second-stage block is shown only for R717, and only when at least one result has a
          // non-blank secondary separator type. The rows then cover all columns, and units without
          // one show "--".
          if (Input.Refrigerant == enRef.R717)
          {
            bool IsDoubleStage = false;
            foreach (AccResultList accResult in Output.AccRes.ResList)
            {
              if (!string.IsNullOrEmpty(accResult.TypeSecund.Trim()))
              {
                IsDoubleStage = true;
              }
            }
            if (IsDoubleStage)
            {
              GetResultMatrixAcc_Row("Acc_OilSep2", "");
              GetResultMatrixAcc_Row("Acc_CountSec", "");
              GetResultMatrixAcc_Row("Acc_HDMassMax2", "");
              GetResultMatrixAcc_Row("Acc_HDMassPrct2", "");
            }
          }
        }
        if (Input.Acc_Kind == enAccKind.OilCoolerAir)
        {
          GetResultMatrixAcc_Row("Acc_Count", "");
          GetResultMatrixAcc_Row("Acc_OCCap", "");
          GetResultMatrixAcc_Row("Acc_OCCapPrct", "");
          GetResultMatrixAcc_Row("Acc_OVolMax", "");
          GetResultMatrixAcc_Row("Acc_OVolPrct", "");
        }
        if (Input.Acc_Kind == enAccKind.OilCoolerWater)
        {
          GetResultMatrixAcc_Row("Acc_Count", "");
          GetResultMatrixAcc_Row("Acc_NPass", "");
          GetResultMatrixAcc_Row("Acc_OCCap", "");
          // The two tok2 "HDLN1" rows act as section headings. They split the water oil cooler
          // table into an oil block and a water block, and the water block repeats tokens with
          // tok2 "FWV_Wasser" to read water-side fields.
          GetResultMatrixAcc_Row("labOil", "HDLN1");
          GetResultMatrixAcc_Row("OutletTemp", "");
          GetResultMatrixAcc_Row("FWV_Volmax", "");
          GetResultMatrixAcc_Row("Acc_OVolPrct", "");
          GetResultMatrixAcc_Row("FluidDP", "");
          GetResultMatrixAcc_Row("FWV_Wasser", "HDLN1");
          GetResultMatrixAcc_Row("OutletTemp", "FWV_Wasser");
          GetResultMatrixAcc_Row("FWV_Vol", "FWV_Wasser");
          GetResultMatrixAcc_Row("FWV_Volmin", "FWV_Wasser");
          GetResultMatrixAcc_Row("FWV_Volmax", "FWV_Wasser");
          GetResultMatrixAcc_Row("FluidDP", "FWV_Wasser");
        }
        if (Input.Acc_Kind == enAccKind.WaterCooledCondenser)
        {
          GetResultMatrixAcc_Row("Acc_NPass", "");
          GetResultMatrixAcc_Row("FWV_QC", "");
          GetResultMatrixAcc_Row("FWV_Qwmax", "");
          GetResultMatrixAcc_Row("FWV_TWA", "");
          GetResultMatrixAcc_Row("FWV_Vol", "");
          GetResultMatrixAcc_Row("FWV_Volmin", "");
          GetResultMatrixAcc_Row("FWV_Volmax", "");
          GetResultMatrixAcc_Row("FWV_WI", "");
          GetResultMatrixAcc_Row("Acc_DP", "");
        }
        if (Input.Acc_Kind == enAccKind.ExtFrequInverter) // sw44_kind_es
        {
          GetResultMatrixAcc_Row("GLOB_LAufn", "");
          GetResultMatrixAcc_Row("GLOB_Strom", "");
          GetResultMatrixAcc_Row("Acc_EFI_IMax", "");
          // The heat pump method and the other methods use different label tokens here, but the
          // rows hold the same EFI_Q and FCF values.
          if (Input.Method == enMethod.heatpump) // 2024-08-28 Efi a Elfin - doplnění FLH
          {
            GetResultMatrixAcc_Row("Acc_EFI_HMin", "");
            GetResultMatrixAcc_Row("Acc_EFI_HMax", "");
          }
          else
          {
            GetResultMatrixAcc_Row("FLH_LAufnMin", "");
            GetResultMatrixAcc_Row("FLH_LAufnMax", "");
          }
          GetResultMatrixAcc_Row("Acc_EFI_FCFMinMax", "");
          GetResultMatrixAcc_Row("td_enclclass", "");
        }
      }

      // The options table depends only on the error code and the kind, not on ResList having
      // entries. Its rows are appended after anything already written above.
      if (Output.AccRes.Error == 0 && Input.Acc_Kind == enAccKind.GeneralOptions)
      {
        GetResultMatrixAcc_Options();
      }
    }
  }
}
