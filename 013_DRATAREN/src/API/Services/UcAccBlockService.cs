/*
 * Turns an accessory model into up to ten display rows, one per compressor, and keeps them in step
 * with the model. Initialize stores the accessory and rebuilds the rows. It then fills each row's
 * dropdown from the compressor's accessory types, sets enabled and visible flags, and writes
 * result text and status icons, in that order, since each later step indexes the rows the first
 * one created. A dropdown change writes the chosen index back to the model, recalculates and
 * refreshes the results, and Inspect raises InspectEvent with the calculation and the block.
 */
namespace API.Services;

using API.DTOs;
using API.Utils;

using Tordalio;
using Tordalio.Accessories;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

public class UcAccBlockService
{
    public UcAccBlockService()
	{
	}

    public class UcAccBlock
    {
        public int InspectionIndex { get => inspectionIndex; set => inspectionIndex = value; }

        /// <summary>
        /// Excluded from JSON, so a serialized block carries the rows and flags but not the
        /// accessory model.
        /// </summary>
        [JsonIgnore]
        public AccessoryBase Accessory { get => accessory; set => accessory = value; }
        private AccessoryBase accessory;
        public bool Enabled { get; set; }
        public event System.EventHandler<UcAccBlockService.BlockEventArgs> InspectEvent;
        /// <summary>
        /// Row i mirrors Accessory.Compressors[i], and every Update method relies on that index
        /// match.
        /// </summary>
        public List<AccessoryInputBlockDto> allTrAccCompr { get; set; } = new List<AccessoryInputBlockDto>();

        /// <summary>
        /// InitPage puts this back to -1 after each rebuild.
        /// </summary>
        private int inspectionIndex = -1;

        public UcAccBlock()
        {
            // A fresh instance has no accessory yet, so rows are only built once Initialize
            // supplies one.
            if (Accessory != null)
                InitPage();
        }

        public void Initialize(AccessoryBase acc)
        {
            Accessory = acc;
            InitPage();
        }
        private void InitPage()
        {
            List<AccessoryCompressor> compressors = Accessory?.Compressors;

            allTrAccCompr.Clear();
            // Caps the rows at ten, so compressors past the tenth get no row.
            for (int i = 0; i < 10; ++i)
            {
                if (i < compressors?.Count)
                {
                    allTrAccCompr.Add(new AccessoryInputBlockDto
                    {
                        CompressorLabel = new AccessoryInputDto
                        {
                            Text = compressors[i].CompressorName
                        }
                    });
                    // Always true here, since this branch only runs for existing compressors.
                    allTrAccCompr[i].Visible = (i < compressors?.Count);
                    // Id joins the name and the position, so a compressor named K at index 2 gives
                    // K_2, and duplicate names still get distinct ids.
                    allTrAccCompr[i].Id = $"{compressors?[i].CompressorName}_{i}";
                }
            }
            UpdateAccesoryList();
            UpdateBlock();
            UpdateResult();
            
            inspectionIndex = -1;
        }

        public void UpdateAccesoryList(bool resetSelection = false)
        {
            List<AccessoryCompressor> compressors = Accessory?.Compressors;

            // Stops at whichever runs out first, the compressors or the rows, so compressors
            // beyond the row cap are skipped.
            for (int i = 0; i < compressors?.Count && i < allTrAccCompr.Count; ++i)
            {
                allTrAccCompr[i].DdlAccSelectInput.Items.Clear();
                int j = 0;
                foreach (var pair in compressors[i].AccessoryTypes)
                {
                    // Choice values are positions in AccessoryTypes (0, 1, 2 and so on), not the
                    // dictionary keys, and SelectType later stores them back as SelectedAccessory.
                    allTrAccCompr[i].DdlAccSelectInput.Items.Add(new AccessorySelectItem { Text = pair.Value, Value = j.ToString() });
                    ++j;
                }
                if (resetSelection)
                    compressors[i].SelectedAccessory = 0;
                // An out-of-range selection shows the first choice without changing the model:
                // with three choices and SelectedAccessory 5, the dropdown shows 0 while the
                // compressor still holds 5. With no choices, Value is left as it was.
                if (compressors[i].SelectedAccessory < allTrAccCompr[i].DdlAccSelectInput.Items.Count)
                    allTrAccCompr[i].DdlAccSelectInput.Value = compressors[i].SelectedAccessory.ToString();
                else if (allTrAccCompr[i].DdlAccSelectInput.Items.Count > 0)
                    allTrAccCompr[i].DdlAccSelectInput.Value = 0.ToString();

            }
        }

        public void UpdateBlock()
        {
            if (Accessory != null)
            {
                for (int i = 0; i < 10; ++i)
                {
                    if (i < Accessory.Compressors.Count)
                    {
                        // A dropdown is usable only when the accessory is enabled, the row is the
                        // first or combined use is off, and there are at least two choices to pick
                        // from.
                        allTrAccCompr[i].DdlAccSelectInput.Enabled =
                            Accessory.Enabled
                            && (i == 0 || !Accessory.CombiUse)
                            && !(allTrAccCompr[i].DdlAccSelectInput.Items.Count < 2);
                        // Under combined use only the first row shows a result icon, and only the
                        // first row ever shows the detail button, whose Id carries the accessory
                        // type.
                        allTrAccCompr[i].IcoAccRes.Visible = (i == 0 || !Accessory.CombiUse);
                        allTrAccCompr[i].BtnAccDetail.Visible = (i == 0);
                        allTrAccCompr[i].BtnAccDetail.Id = Accessory.Type.ToString();
                    }
                }
            }
        }

        public void UpdateResult()
        {
            if (Accessory != null)
            {
                for (int i = 0; i < 10; ++i)
                {
                    if (i < Accessory.Compressors.Count)
                    {
                        allTrAccCompr[i].ResultLabel.Text = Accessory.Compressors[i].RecommText;
                        // Icon precedence is error, then hints, then ok, so a negative Error wins
                        // even when hint texts exist; tooltips are looked up in the calculation's
                        // language.
                        if (Accessory.Compressors[i].Error < 0)
                        {
                            allTrAccCompr[i].IcoAccRes.ImageUrl = UrlHelper.BaseUrl + "img/ico_error.png";
                            allTrAccCompr[i].IcoAccRes.ToolTip = DataBase.Token("ToolTippAcc_Error", Accessory.Calculation.Options.Lang);
                        }
                        else if (Accessory.Compressors[i].HintText.Count > 0)
                        {
                            allTrAccCompr[i].IcoAccRes.ImageUrl = UrlHelper.BaseUrl + "img/ico_hint.png";
                            allTrAccCompr[i].IcoAccRes.ToolTip = DataBase.Token("ToolTippAcc_Hint", Accessory.Calculation.Options.Lang);
                        }
                        else
                        {
                            allTrAccCompr[i].IcoAccRes.ImageUrl = UrlHelper.BaseUrl + "img/ico_ok.png";
                            allTrAccCompr[i].IcoAccRes.ToolTip = DataBase.Token("ToolTippAcc_Ok", Accessory.Calculation.Options.Lang);
                        }
                    }
                }
            }
        }

        public void Inspect(CalculationBase calc, int index = 0)
        {
            // Only the bounds of index are checked, and the event itself does not receive the
            // index.
            if (index >= 0 && index < allTrAccCompr.Count)
                inspect_Click(calc);
        }

        private void SelectType(int cpidx, int residx)
        {
            if (Accessory != null && Accessory.Compressors.Count > cpidx)
            {
                allTrAccCompr[cpidx].DdlAccSelectInput.Value = residx.ToString();
                Accessory.Compressors[cpidx].SelectedAccessory = residx;
                // Water-cooled condensers fill the chosen result through FillSelectedResult
                // instead of a full Calculate, while other accessories recalculate entirely.
                if (Accessory is WaterCooledCondenser)
                {
                    if (Accessory.Compressors[cpidx].Result.Count < 0)
                        Accessory.Calculate();
                    ((WaterCooledCondenser)Accessory).FillSelectedResult(cpidx, residx);
                }
                else
                    Accessory.Calculate();
                // Results for all rows are refreshed, not just the changed one.
                UpdateResult();
            }
        }

        /// <summary>
        /// inputIdx is the row, and so the compressor, index; selectedIdx is the position of the
        /// choice as numbered by UpdateAccesoryList.
        /// </summary>
        public void DdlAccSelectInputChanged(int inputIdx, int selectedIdx)
        {
            SelectType(inputIdx, selectedIdx);
        }

        public bool IsInitialDisplayedResult { get; set; }

        public void inspect_Click(CalculationBase calc)
        {
            // The BlockEventArgs goes in the sender slot and the EventArgs argument is null, so
            // handlers must read calc and the block from sender.
            if (this.InspectEvent != null)
                this.InspectEvent(new BlockEventArgs(calc, this), null);
        }

        public void ResetAllInspectImages()
        {
            // Resets every row's detail button to the plain detail icon.
            allTrAccCompr.ForEach(x => x.BtnAccDetail.ImageUrl = UrlHelper.BaseUrl +"img/ico_detail.png");
        }
    }

    public class ResultEventArgs : System.EventArgs
    {
        public AccessoryCompressor compr;
        public AccessoryBase accessory;
        public ResultEventArgs(AccessoryBase accessory, AccessoryCompressor compr)
        {
            this.accessory = accessory;
            // A null compressor falls back to the first one, which requires an accessory with at
            // least one compressor.
            this.compr = (compr == null) ? (accessory.Compressors[0]) : (compr);
        }
    }

    public class BlockEventArgs : System.EventArgs
    {
        public CalculationBase calc;
        public UcAccBlock ucAccBlock;

        public BlockEventArgs(CalculationBase calc, UcAccBlock ucAccBlock)
        {
            this.calc = calc;
            this.ucAccBlock = ucAccBlock;
        }
    }
}
