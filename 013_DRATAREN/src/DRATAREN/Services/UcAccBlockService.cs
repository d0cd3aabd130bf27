/*
 * Builds and refreshes the view state of an accessory block, with one row DTO per compressor of an
 * AccessoryBase, up to ten rows, each holding a label, a selection dropdown, a result icon and a
 * detail button. Initialize attaches the accessory and rebuilds everything in a fixed order: rows,
 * then dropdown items, then enable and visibility flags, then result texts and icons. A dropdown
 * change stores the chosen index on the compressor, recalculates as needed and refreshes the
 * results. Inspection is reported outward through InspectEvent with BlockEventArgs. The outer
 * service class holds no state and only hosts these types.
 */
using System.Text.Json.Serialization;
using Tordalio;
using Tordalio.Accessories;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using DRATAREN.Utils;

namespace DRATAREN.Services;

public class UcAccBlockService
{
    public UcAccBlockService()
    {
    }

    public class UcAccBlock
    {
        //el_TrAccCompr
        private AccessoryBase accessory;
        /// <summary>
        /// Row i always describes compressor i of Accessory, and the update methods index both
        /// lists with the same i, so this list must have been rebuilt by InitPage for the current
        /// compressor list.
        /// </summary>
        public List<AccessoryInputBlockDto> allTrAccCompr { get; set; } = new();
        public bool Enabled { get; set; }

        /// <summary>
        /// -1 means no row is selected for inspection; InitPage resets it to this value.
        /// </summary>
        private int inspectionIndex = -1;

        public int InspectionIndex
        {
            get => inspectionIndex;
            set => inspectionIndex = value;
        }

        /// <summary>
        /// Serializing the block keeps the rows and flags but drops the accessory, so after a round
        /// trip Accessory is null and the update methods do nothing until Initialize attaches one
        /// again.
        /// </summary>
        [JsonIgnore]
        public AccessoryBase Accessory
        {
            get => accessory;
            set => accessory = value;
        }

        public UcAccBlock()
        {
            // On a new instance Accessory has not been assigned yet, so the rows are built through
            // Initialize.
            if (Accessory != null) { InitPage(); }
        }

        public void Initialize(AccessoryBase acc)
        {
            Accessory = acc;
            InitPage();
        }

        private void InitPage()
        {
            var compressors = Accessory?.Compressors;

            // Clearing first makes the loop add rows at positions 0 upward, so allTrAccCompr[i]
            // below is the row just added.
            allTrAccCompr.Clear();

            // fill el_TrAccCompr
            for (var i = 0; i < 10; i++)
            {
                // Compressors past the tenth get no row, and a null compressor list makes the
                // comparison false, so no rows are added.
                if (i < compressors?.Count)
                {
                    var name = compressors[i].CompressorName;

                    allTrAccCompr.Add(new AccessoryInputBlockDto
                    {
                        CompressorLabel = new AccessoryInputDto
                        {
                            Text = name
                        }
                    });

                    allTrAccCompr[i].Visible = i < Accessory?.Compressors.Count;
                    // Example: compressor "K1" at position 2 gets Id "K1_2", which keeps ids
                    // distinct even when names repeat.
                    allTrAccCompr[i].Id = $"{Accessory?.Compressors[i].CompressorName}_{i}";
                }
            }

            // The order matters because UpdateBlock reads the dropdown item counts that
            // UpdateAccesoryList fills.
            UpdateAccesoryList();
            UpdateBlock();
            UpdateResult();

            // Reset inspection selection mode in the GUI
            inspectionIndex = -1;
        }

        public void UpdateAccesoryList(bool resetSelection = false)
        {
            //Update List of possible accessories shown in the drop shown
            var compressors = Accessory?.Compressors;

            // The loop is bounded by both lists, so compressors without a row are skipped.
            for (var i = 0; i < compressors?.Count && i < allTrAccCompr.Count; i++)
            {
                allTrAccCompr[i].DdlAccSelectInput.Items.Clear();
                var itemIndex = 0;

                foreach (var accResult in compressors[i].AccessoryTypes)
                {
                    // Each option's Value is its position as a string, for example "0", "1" and
                    // "2" for three types, and SelectedAccessory is compared against that
                    // position.
                    allTrAccCompr[i].DdlAccSelectInput.Items.Add(new AccessorySelectItem
                    {
                        Text = accResult.Value,
                        Value = itemIndex.ToString()
                    });

                    itemIndex++;
                }

                if (resetSelection)
                {
                    compressors[i].SelectedAccessory = 0;
                }

                // Restore GUI Actual Results, if Project is restored
                if (
                    compressors[i].SelectedAccessory < allTrAccCompr[i].DdlAccSelectInput.Items.Count
                )
                {
                    // A stored selection inside the item range is shown as it is. If it is out of
                    // range, the else branch shows the first option and leaves SelectedAccessory
                    // unchanged, and with no items Value is left as it was.
                    allTrAccCompr[i].DdlAccSelectInput.Value =
                        compressors[i].SelectedAccessory.ToString();
                }
                else if (allTrAccCompr[i].DdlAccSelectInput.Items.Count > 0)
                {
                    allTrAccCompr[i].DdlAccSelectInput.Value = 0.ToString();
                }
            }
        }

        public void UpdateBlock()
        {
            if (Accessory != null)
            {
                for (var i = 0; i < 10; i++)
                {
                    if (i < Accessory.Compressors.Count)
                    {
                        // The dropdown is usable only when the accessory is enabled, the row is
                        // the first or combined use is off, and there are at least two options.
                        // Example: with CombiUse on, only row 0 can be enabled.
                        allTrAccCompr[i].DdlAccSelectInput.Enabled =
                            Accessory.Enabled
                            && (
                                i == 0
                                || !Accessory.CombiUse
                            )
                            && allTrAccCompr[i].DdlAccSelectInput.Items.Count >= 2;

                        allTrAccCompr[i].IcoAccRes.Visible = i == 0 || !Accessory.CombiUse;

                        // Only the first row shows the detail button, and its Id carries the
                        // accessory type as text.
                        allTrAccCompr[i].BtnAccDetail.Visible = i == 0;
                        allTrAccCompr[i].BtnAccDetail.Id = Accessory.Type.ToString();
                    }
                }
            }
        }

        public void UpdateResult()
        {
            if (Accessory != null)
            {
                for (var i = 0; i < 10; i++)
                {
                    if (i < Accessory.Compressors.Count)
                    {
                        allTrAccCompr[i].ResultLabel.Text =
                            Accessory.Compressors[i].RecommText;

                        // An error outranks hints: a negative Error shows the error icon even when
                        // hint texts exist, and the ok icon appears only when Error is zero or
                        // above and there are no hints.
                        if (Accessory.Compressors[i].Error < 0)
                        {
                            allTrAccCompr[i].IcoAccRes.ImageUrl = UrlHelper.BaseUrl + "img/ico_error.png";
                            // The tooltip text is looked up by token in the calculation's
                            // language.
                            allTrAccCompr[i].IcoAccRes.ToolTip =
                                DataBase.Token("ToolTippAcc_Error", Accessory.Calculation.Options.Lang);
                        }
                        else if (Accessory.Compressors[i].HintText.Count > 0)
                        {
                            allTrAccCompr[i].IcoAccRes.ImageUrl = UrlHelper.BaseUrl + "img/ico_hint.png";
                            allTrAccCompr[i].IcoAccRes.ToolTip =
                                DataBase.Token("ToolTippAcc_Hint", Accessory.Calculation.Options.Lang);
                        }
                        else
                        {
                            allTrAccCompr[i].IcoAccRes.ImageUrl = UrlHelper.BaseUrl + "img/ico_ok.png";
                            allTrAccCompr[i].IcoAccRes.ToolTip =
                                DataBase.Token("ToolTippAcc_Ok", Accessory.Calculation.Options.Lang);
                        }
                    }
                }
            }
        }

        public void Inspect(CalculationBase calc, int index = 0)
        {
            // The index only decides whether the event is raised; the event carries the
            // calculation and this block, not the index.
            if (index >= 0 && index < allTrAccCompr.Count)
            {
                inspect_Click(calc);
            }
        }

        private void SelectType(int cpidx, int residx)
        {
            if (Accessory != null && Accessory.Compressors.Count > cpidx)
            {
                allTrAccCompr[cpidx].DdlAccSelectInput.Value = residx.ToString();
                Accessory.Compressors[cpidx].SelectedAccessory = residx;
                // For a water-cooled condenser, results are computed once per compressor and each
                // new selection is taken from them through FillSelectedResult; every other
                // accessory type recalculates on each selection.
                if (Accessory is WaterCooledCondenser condenser)
                {
                    if (Accessory.Compressors[cpidx].Result.Count == 0)
                    {
                        Accessory.Calculate();
                    }

                    condenser.FillSelectedResult(cpidx, residx);
                }
                else
                {
                    Accessory.Calculate();
                }

                // Result texts and icons are refreshed for all rows after the model changed.
                UpdateResult();
            }
        }

        public void DdlAccSelectInputChanged(int inputIdx, int selectedIdx)
        {
            SelectType(inputIdx, selectedIdx);
        }

        public bool IsInitialDisplayedResult { get; set; }

        // trigger Inspection Event
        public event EventHandler<BlockEventArgs> InspectEvent;

        public void inspect_Click(CalculationBase calc)
        {
            if (InspectEvent != null)
            {
                // The BlockEventArgs goes in the sender argument and the event-args argument is
                // null, so handlers read the calculation and the block from sender.
                InspectEvent(new BlockEventArgs(calc, this), null);
            }
        }

        public void ResetAllInspectImages()
        {
            // Every row's detail button goes back to the plain detail icon.
            allTrAccCompr.ForEach(
                x => x.BtnAccDetail.ImageUrl = UrlHelper.BaseUrl + "img/ico_detail.png"
            );
        }
    }

    public class ResultEventArgs : EventArgs
    {
        public AccessoryCompressor compr;
        public AccessoryBase accessory;

        public ResultEventArgs(AccessoryBase accessory, AccessoryCompressor compr)
        {
            this.accessory = accessory;
            // A null compressor falls back to the accessory's first compressor, so in that case
            // the accessory must have at least one.
            this.compr = compr ?? accessory.Compressors[0];
        }
    }

    public class BlockEventArgs : EventArgs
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
