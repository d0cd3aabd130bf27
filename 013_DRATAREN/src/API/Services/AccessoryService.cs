/*
 * Builds and updates the view state of an accessory-selection screen for a compressor calculation.
 * One shared AccessoryInputsDto holds the localized labels, dropdown lists, checkbox states and
 * enabled or visible flags for six accessory blocks and a general-options list, and user edits are
 * written back into the accessory models of a CalculationBase. GenerateAccessoryInputsDto builds
 * the whole DTO, calling Initialize first and LanguageChanged last. UpdateAccessoryInput applies a
 * batch of key/value edits by sending each key to its handler. Handlers store the UI value, update
 * the model, recalculate, refresh the block and, where needed, route the result through
 * FireInspectEvent, which fills calc.Output.AccRes and calc.LastViewedAccResult.
 */
using API.DTOs;
using API.IServices;
using API.Utils;
using Tordalio;
using Tordalio.Accessories;
using Json.More;
using System.Text.Json;

namespace API.Services
{
    /// <summary>
    /// Keeps one AccessoryInputsDto per service instance and changes it in place instead of
    /// building new ones. The DTO's block objects raise InspectEvent, and the six typed handlers
    /// below consume it. IDisposable is implemented so those subscriptions can be detached again.
    /// </summary>
    public class AccessoryService : IAccessoryService, IDisposable
    {
        /// <summary>
        /// Read only in GenerateAccessoryInputsDto. There it supplies the stored accessory updates
        /// that decide whether settings are reset and which result was last viewed.
        /// </summary>
        private readonly ISessionService _sessionService;
        /// <summary>
        /// Shared state that every handler reads and writes. It is created by the initializer, so
        /// the constructor already has blocks to subscribe to. SetAccessoryInputs may replace it,
        /// and GenerateAccessoryInputsDto returns this very instance.
        /// </summary>
        private AccessoryInputsDto _accessoryInputsDto { get; set; } = new AccessoryInputsDto();
        /// <summary>
        /// Field initializers run before this constructor body, so the six blocks already exist
        /// when their InspectEvent is wired to the matching handler. The session service is stored
        /// last, and no handler needs it during construction.
        /// </summary>
        public AccessoryService(ISessionService sessionService)
        {
            // Bauteil-spezifische Events
            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.InspectEvent += UcAccBlockMotCpl_InspectEvent;
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.InspectEvent += UcAccBlockLiqRec_InspectEvent;
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.InspectEvent += UcAccBlockEFI_InspectEvent;
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.InspectEvent += UcAccBlockOilCool_InspectEvent;
            _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.InspectEvent += UcAccBlockOilSep_InspectEvent;
            _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.InspectEvent += UcAccBlockWaCoCond_InspectEvent;
            _sessionService = sessionService;
        }

        /// <summary>
        /// Removes the six handlers from the blocks of whatever DTO the field holds when Dispose is
        /// called, in the same order they were added.
        /// </summary>
        public void Dispose()
        {
            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.InspectEvent -= UcAccBlockMotCpl_InspectEvent;
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.InspectEvent -= UcAccBlockLiqRec_InspectEvent;
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.InspectEvent -= UcAccBlockEFI_InspectEvent;
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.InspectEvent -= UcAccBlockOilCool_InspectEvent;
            _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.InspectEvent -= UcAccBlockOilSep_InspectEvent;
            _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.InspectEvent -= UcAccBlockWaCoCond_InspectEvent;
        }

        /// <summary>
        /// Runs when the motor-coupling block asks for its result to be shown. The event data
        /// travels in sender, not in e: a BlockEventArgs is expected there, and
        /// UpdateAccessoryInput calls the handler the same way with e set to null. A null sender or
        /// a null calc ends it with no change, and a sender of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public void UcAccBlockMotCpl_InspectEvent(object? sender, EventArgs e)
        {
            if (sender == null) return;
            var args = (UcAccBlockService.BlockEventArgs)sender;
            var calc = args.calc;
            var ucAccBlock = args.ucAccBlock;

            if (calc != null)
            {
                // Every GetAccessoryType call in this class passes false. The result here is null
                // when the calculation has no motor coupling, and then nothing is inspected; the
                // block must also hold an accessory.
                var AccMC = calc.GetAccessoryType<MotorCoupling>(false);
                if (AccMC != null && ucAccBlock?.Accessory != null)
                {
                    // Every inspect path in this class resets the inspect images through the
                    // motor-coupling block's ResetAllInspectImages, whichever accessory is being
                    // shown.
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();
                    // Acc_Kind is written before FireInspectEvent, so the calculation input names
                    // the block's accessory type while its result is copied into the output.
                    // FireInspectEvent then records the model accessory's own type in
                    // LastViewedAccResult.
                    calc.Input.Acc_Kind = ucAccBlock.Accessory.Type;
                    // Only the first compressor is passed on, so the accessory must have at least
                    // one compressor or the index fails. A non-null compressor is what makes
                    // FireInspectEvent fill the result list, errors and hints.
                    FireInspectEvent(calc, AccMC, AccMC.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Same flow as the motor-coupling handler, for the liquid receiver. The receiver's model
        /// is fetched from calc, but Acc_Kind comes from the block's own accessory type.
        /// </summary>
        public void UcAccBlockLiqRec_InspectEvent(object? sender, EventArgs e)
        {
            if (sender == null) return;
            var args = (UcAccBlockService.BlockEventArgs)sender;
            var calc = args.calc;
            var ucAccBlock = args.ucAccBlock;

            if (calc != null)
            {
                // A null receiver or a block without an accessory leaves images, Acc_Kind and the
                // output untouched.
                var AccLReVertHor = calc.GetAccessoryType<LiquidReceiver>(false);
                if (AccLReVertHor != null && ucAccBlock?.Accessory != null)
                {
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();
                    calc.Input.Acc_Kind = ucAccBlock.Accessory.Type;
                    FireInspectEvent(calc, AccLReVertHor, AccLReVertHor.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Same flow as the motor-coupling handler, for the external frequency inverter. Nothing
        /// happens when calc has no inverter or the block holds no accessory.
        /// </summary>
        public void UcAccBlockEFI_InspectEvent(object? sender, EventArgs e)
        {
            if (sender == null) return;
            var args = (UcAccBlockService.BlockEventArgs)sender;
            var calc = args.calc;
            var ucAccBlock = args.ucAccBlock;

            if (calc != null)
            {
                var AccEFM = calc.GetAccessoryType<ExtFrequInverter>(false);
                if (AccEFM != null && ucAccBlock?.Accessory != null)
                {
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();
                    calc.Input.Acc_Kind = ucAccBlock.Accessory.Type;
                    FireInspectEvent(calc, AccEFM, AccEFM.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Same flow as the motor-coupling handler, for the oil cooler. The block's accessory type,
        /// not the cooler model's, is written into Acc_Kind before the result is fired.
        /// </summary>
        public void UcAccBlockOilCool_InspectEvent(object? sender, EventArgs e)
        {
            if (sender == null) return;
            var args = (UcAccBlockService.BlockEventArgs)sender;
            var calc = args.calc;
            var ucAccBlock = args.ucAccBlock;

            if (calc != null)
            {
                var AccOilCoAW = calc.GetAccessoryType<OilCooler>(false);
                if (AccOilCoAW != null && ucAccBlock?.Accessory != null)
                {
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();
                    calc.Input.Acc_Kind = ucAccBlock.Accessory.Type;
                    FireInspectEvent(calc, AccOilCoAW, AccOilCoAW.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Same flow as the motor-coupling handler, for the oil separator. The first compressor of
        /// the separator model, not of the block, is passed to FireInspectEvent.
        /// </summary>
        public void UcAccBlockOilSep_InspectEvent(object? sender, EventArgs e)
        {
            if (sender == null) return;
            var args = (UcAccBlockService.BlockEventArgs)sender;
            var calc = args.calc;
            var ucAccBlock = args.ucAccBlock;

            if (calc != null)
            {
                var AccOilSep = calc.GetAccessoryType<OilSeparator>(false);
                if (AccOilSep != null && ucAccBlock?.Accessory != null)
                {
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();
                    calc.Input.Acc_Kind = ucAccBlock.Accessory.Type;
                    FireInspectEvent(calc, AccOilSep, AccOilSep.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Same flow as the motor-coupling handler, for the water-cooled condenser. Like the
        /// others, it expects a BlockEventArgs in sender.
        /// </summary>
        public void UcAccBlockWaCoCond_InspectEvent(object? sender, EventArgs e)
        {
            if (sender == null) return;
            var args = (UcAccBlockService.BlockEventArgs)sender;
            var calc = args.calc;
            var ucAccBlock = args.ucAccBlock;

            if (calc != null)
            {
                var AccWaCoCond = calc.GetAccessoryType<WaterCooledCondenser>(false);
                if (AccWaCoCond != null && ucAccBlock?.Accessory != null)
                {
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();
                    calc.Input.Acc_Kind = ucAccBlock.Accessory.Type;
                    FireInspectEvent(calc, AccWaCoCond, AccWaCoCond.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Lets a caller supply the DTO that later handler calls will change. A null argument is
        /// ignored and the current DTO is kept, so the field never becomes null through this
        /// method.
        /// </summary>
        public void SetAccessoryInputs(AccessoryInputsDto accessoryInputsDto)
        {
            if (accessoryInputsDto != null) this._accessoryInputsDto = accessoryInputsDto;
        }

        /// <summary>
        /// Prepares the calculation before the DTO is built. It syncs the frequency-inverter
        /// checkbox with the model, then wipes earlier results on every accessory so the later
        /// Calculate calls start from empty lists. GenerateAccessoryInputsDto runs it before any
        /// section is calculated.
        /// </summary>
        public void Initialize(CalculationBase calc)
        {
            var AccEfi = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (AccEfi != null)
            {
                this._accessoryInputsDto.trAccEFI.chkAccEFI.Value = AccEfi.Enabled;
                this._accessoryInputsDto.trAccEFI.chkAccEFI.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                // With no value passed, the handler reads the checkbox just set, so the model's
                // Enabled flag round-trips through the view. When that is true, or the inverter
                // block still carries the displayed-result flag, the handler already reaches
                // FireInspectEvent and overwrites LastViewedAccResult.
                chkAccEFI_CheckedChanged(calc);
                // Including old types is only offered for protection class IP20; for any other
                // class the checkbox is disabled. ddlAccEFIProtCl_SelectedIndexChanged applies the
                // same rule after a class change.
                this._accessoryInputsDto.trAccEFI.chkAccInclOldTypes.Enabled = AccEfi.ProtectionClass == enAccIP.IP20;
            }

            // Clears every accessory in calc.Accessories, not just the six with blocks: each
            // compressor's result and the combined result, error and hint lists that
            // FireInspectEvent later copies into calc.Output.
            calc.Accessories.ForEach(x => 
            {
                foreach (AccessoryCompressor ac in x.Compressors)
                {
                    ac.ClearResult();
                }
                x.CombiResult.Clear();
                x.CombiError.Clear();
                x.CombiHint.Clear();
            });
        }

        /// <summary>
        /// Builds the whole view state for the accessory page and returns the shared DTO. Sections
        /// run in a fixed order: motor coupling, inverter, liquid receiver, oil cooler, oil
        /// separator, condenser, general options. Two cursors pick the block shown at the end:
        /// ucAccFirstTab is the block whose type equals LastViewedAccResult, ucAccInitialTab the
        /// first section made visible. A null calc returns the current DTO unchanged.
        /// </summary>
        public async Task<AccessoryInputsDto> GenerateAccessoryInputsDto(CalculationBase calc)
        {
            if (calc == null) return _accessoryInputsDto;

            // Initialize runs before the session is read, so when a stored enAccKind exists it
            // overrides any LastViewedAccResult that Initialize's inverter checkbox handler may
            // have written.
            Initialize(calc);
            var sessionUpdates = await _sessionService.GetAccessoryUpdatesAsync();
            // An empty session update list resets the calculation's accessory settings. Any stored
            // update, of whatever key, keeps them as they are.
            if (sessionUpdates.Count <= 0)
            {
                calc.ResetAccessorySettings();
            }
            var lastViewedResult = sessionUpdates.FirstOrDefault(x => x.Key == "enAccKind").Value?.ToString();
            // A stored kind name is parsed into enAccKind and becomes the last-viewed result.
            // Enum.Parse throws ArgumentException on a name the enum doesn't define, and a null or
            // empty value leaves LastViewedAccResult as it is.
            if (!string.IsNullOrEmpty(lastViewedResult))
            {
                calc.LastViewedAccResult = Enum.Parse<enAccKind>(lastViewedResult);
            }

            // ucAccInitialTab holds the first visible block in section order. ucAccFirstTab holds
            // the block whose type matched LastViewedAccResult; a later match overwrites an
            // earlier one, so it ends as the last match.
            UcAccBlockService.UcAccBlock? ucAccInitialTab = null;
            UcAccBlockService.UcAccBlock? ucAccFirstTab = null;

            // Motor Coupling
            var accMotorCoupl = calc.GetAccessoryType<MotorCoupling>(false);
            // Motor coupling has no IsVisible check: whenever the calculation has one, the section
            // is shown and claims ucAccInitialTab.
            if (accMotorCoupl != null)
            {
                // Component texts
                _accessoryInputsDto.trAccMotCpl.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccMotCpl.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccMotCpl.labMotor = DataBase.Token("GLOB_Motor", calc.Options.Lang);
                _accessoryInputsDto.trAccMotCpl.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);
                _accessoryInputsDto.trAccMotCpl.Title = DataBase.Token("modtitle_ACC_CP", calc.Options.Lang);
                // Binds the block to the model before Enabled, Calculate and UpdateResult are
                // applied, so the later block calls work on this accessory.
                _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Initialize(accMotorCoupl);
                // allow usage of accessory module only if configured motor type is air cooled
                if (calc.Input.DriveType == enDriveType.AIR)
                {
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Enabled = true;
                    accMotorCoupl.Enabled = true;
                    _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Value = true;
                    // With no value passed, the handler reads the checkbox just set to true, and
                    // because enabled is true it calls FireInspectEvent. That writes
                    // LastViewedAccResult to the motor coupling's type, so for air-driven units
                    // the comparison below makes this block ucAccFirstTab.
                    chkAccMotCpl_CheckedChanged(calc);
                    _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Enabled = true;
                }
                else
                {
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Enabled = false;
                    accMotorCoupl.Enabled = false;
                    _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Value = false;
                    // With enabled false, the handler only reaches FireInspectEvent if this block
                    // still carries IsInitialDisplayedResult from an earlier pass, since the flags
                    // are not cleared until later. The checkbox is then locked so it cannot be
                    // ticked again for a non-air drive.
                    chkAccMotCpl_CheckedChanged(calc);
                    _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Enabled = false;
                }
                // efficiency class only available for MOTORS.MS_V
                if (calc.Input.ModulID == enModul.MOT_MS_Serie)
                {
                    // Enabled and Visible move together for the efficiency-class dropdown and its
                    // label, so for other modules the control is both hidden and unusable.
                    _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Enabled = true;
                    _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Visible = true;
                    _accessoryInputsDto.trAccMotCpl.lbAccMotCplEfficCl.Visible = true;
                }
                else
                {
                    _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Enabled = false;
                    _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Visible = false;
                    _accessoryInputsDto.trAccMotCpl.lbAccMotCplEfficCl.Visible = false;
                }
                // Calculate is skipped when the block holds no accessory. UpdateResult then
                // refreshes the block's result view from whatever the accessory currently holds.
                _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Calculate();
                this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateResult();
                _accessoryInputsDto.trAccMotCpl.Visible = true;
                _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                // Compared after the checkbox handler above may already have rewritten
                // LastViewedAccResult to this accessory's type.
                if (calc.LastViewedAccResult == accMotorCoupl.Type)
                {
                    ucAccFirstTab = _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl;
                }

                // Motor coupling is the first section, so whenever it exists it always claims
                // ucAccInitialTab and later sections keep only the chance to become ucAccFirstTab.
                if (ucAccInitialTab == null)
                {
                    ucAccInitialTab = _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl;
                }
            }
            else
            {
                // Without a motor coupling the section is hidden, and neither cursor can point at
                // its block.
                _accessoryInputsDto.trAccMotCpl.Visible = false;
            }

            // External Frequency Inverter
            var accExtFreqInv = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accExtFreqInv != null)
            {
                // Component texts
                _accessoryInputsDto.trAccEFI.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccEFI.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccEFI.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);
                _accessoryInputsDto.trAccEFI.Title = DataBase.Token("modtitle_ACC_FI", calc.Options.Lang);
                // A section whose accessory reports IsVisible false is hidden and claims neither
                // cursor, though its title and labels were still filled above.
                if (accExtFreqInv.IsVisible == false)
                {
                    _accessoryInputsDto.trAccEFI.Visible = false;
                }
                else
                {
                    // Here the block takes its enabled state straight from the model's Enabled
                    // flag rather than through the checkbox handler, so this section doesn't call
                    // FireInspectEvent. Initialize already synced the inverter checkbox.
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Enabled = accExtFreqInv.Enabled;
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Initialize(accExtFreqInv);
                    // Text and Value carry the same number. Text uses the default double
                    // formatting of the current culture, while Value keeps the raw double for the
                    // client.
                    _accessoryInputsDto.trAccEFI.tbAmbTempEFI.Text = accExtFreqInv.TempAmbient.ToString();
                    _accessoryInputsDto.trAccEFI.tbAmbTempEFI.Value = accExtFreqInv.TempAmbient;
                    _accessoryInputsDto.trAccEFI.tbSeaHeightEFI.Text = accExtFreqInv.SeaHeight.ToString();
                    _accessoryInputsDto.trAccEFI.tbSeaHeightEFI.Value = accExtFreqInv.SeaHeight;
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
                    _accessoryInputsDto.trAccEFI.Visible = true;
                    if (calc.LastViewedAccResult == accExtFreqInv.Type)
                    {
                        ucAccFirstTab = _accessoryInputsDto.trAccEFI.UcAccBlockEFI;
                    }

                    if (ucAccInitialTab == null)
                    {
                        ucAccInitialTab = _accessoryInputsDto.trAccEFI.UcAccBlockEFI;
                    }
                }
            }
            else
            {
                _accessoryInputsDto.trAccEFI.Visible = false;
            }

            // Liquid Receivers
            var accLiqReceiver = calc.GetAccessoryType<LiquidReceiver>(false);
            // Liquid receiver section: same shape as the inverter, hidden when the model reports
            // IsVisible false, otherwise driven by the model's Enabled flag.
            if (accLiqReceiver != null)
            {
                // Component texts
                _accessoryInputsDto.trAccLiqRec.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccLiqRec.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccLiqRec.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);
                _accessoryInputsDto.trAccLiqRec.labDesign = DataBase.Token("PAR_Design", calc.Options.Lang);
                _accessoryInputsDto.trAccLiqRec.labMode = DataBase.Token("GLOB_Betr2", calc.Options.Lang);
                _accessoryInputsDto.trAccLiqRec.Title = DataBase.Token("modtitle_ACC_FS", calc.Options.Lang);
                if (accLiqReceiver.IsVisible == false)
                {
                    _accessoryInputsDto.trAccLiqRec.Visible = false;
                }
                else
                {
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Enabled = accLiqReceiver.Enabled;
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Initialize(accLiqReceiver);
                    // The checkbox mirrors the model directly; chkAccLiqRec_CheckedChanged is not
                    // called here, so no result is fired from this section.
                    _accessoryInputsDto.trAccLiqRec.chkAccLiqRec.Value = accLiqReceiver.Enabled;
                    _accessoryInputsDto.trAccLiqRec.chkAccLiqRec.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                    // Combined use is shown ticked and locked. chkAccLiqRec_CheckedChanged keeps
                    // it disabled as well, whatever the enable state.
                    _accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Value = true;
                    _accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Enabled = false;
                    // Fills the capacity dropdown from the model's options. For the option flagged
                    // Selected, the capacity edit gets that option's value and unit and is enabled
                    // unless it is OptionNone. With several flagged options the last wins; with
                    // none, the edit keeps its earlier contents. LanguageChanged rebuilds this
                    // list once more at the end.
                    var list = accLiqReceiver.GetOptions();
                    _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Items.Clear();
                    foreach (AccessoryOption<enLiquidReceiverOption> e in list)
                    {
                        _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                        if (e.Selected)
                        {
                            _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Value = e.Value.ToString();
                            _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Enabled = e.Value != enLiquidReceiverOption.OptionNone;
                            _accessoryInputsDto.trAccLiqRec.lbAccLiqRecCapUnit.Text = e.Unit;
                            _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Text = accLiqReceiver.GetOption(e.Value).ToString();
                            _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Value = accLiqReceiver.GetOption(e.Value);
                        }
                    }
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
                    _accessoryInputsDto.trAccLiqRec.Visible = true;
                    if (calc.LastViewedAccResult == accLiqReceiver.Type)
                    {
                        ucAccFirstTab = _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec;
                    }

                    if (ucAccInitialTab == null)
                    {
                        ucAccInitialTab = _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec;
                    }
                }
            }
            else
            {
                _accessoryInputsDto.trAccLiqRec.Visible = false;
            }

            // Oil Cooler Water/Air
            var accOilCooler = calc.GetAccessoryType<OilCooler>(false);
            // Oil cooler section: shown whenever the cooler exists, with usability decided by the
            // calculation output below.
            if (accOilCooler != null)
            {
                // Component texts
                _accessoryInputsDto.trAccOilCool.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccOilCool.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccOilCool.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);
                _accessoryInputsDto.trAccOilCool.labDesign = DataBase.Token("PAR_Design", calc.Options.Lang);
                _accessoryInputsDto.trAccOilCool.Title = DataBase.Token("modtitle_ACC_OC", calc.Options.Lang);
                this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Initialize(accOilCooler);
                // Without a calculation output, or with an empty result list, the block is only
                // initialized. No Calculate or UpdateResult runs, yet the section is still shown
                // and can still claim a cursor.
                if (calc.Output == null || calc.Output.CalcResList.Count < 1)
                {
                    // no result, keep everything disabled
                }
                else
                {
                    // NeedsAdditionalCooling decides whether the cooler can be used at all. True
                    // enables and ticks it through chkAccOilCool_CheckedChanged, which reaches
                    // FireInspectEvent and sets LastViewedAccResult to the cooler. False unticks
                    // and locks it.
                    if (calc.NeedsAdditionalCooling)
                    {
                        _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Enabled = true;
                        accOilCooler.Enabled = true;
                        _accessoryInputsDto.trAccOilCool.chkAccOilCool.Value = true;
                        chkAccOilCool_CheckedChanged(calc);
                        _accessoryInputsDto.trAccOilCool.chkAccOilCool.Enabled = true;
                        _accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Value = accOilCooler.CombiUse;
                        // Combined use is only offered when the cooler covers more than one
                        // compressor; with a single compressor the checkbox stays locked. Example:
                        // Count 2 gives Enabled true, Count 1 gives false.
                        _accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Enabled = accOilCooler.Compressors.Count > 1;
                        _accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Text = accOilCooler.Option.ToString();
                        _accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Value = accOilCooler.Option;
                    }
                    else
                    {
                        _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Enabled = false;
                        accOilCooler.Enabled = false;
                        _accessoryInputsDto.trAccOilCool.chkAccOilCool.Value = false;
                        chkAccOilCool_CheckedChanged(calc);
                        _accessoryInputsDto.trAccOilCool.chkAccOilCool.Enabled = false;
                    }
                    // Recalculation runs in both branches, but only when an output exists.
                    _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                }
                _accessoryInputsDto.trAccOilCool.Visible = true;
                _accessoryInputsDto.trAccOilCool.chkAccOilCool.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                if (calc.LastViewedAccResult == accOilCooler.Type)
                {
                    ucAccFirstTab = _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool;
                }

                if (ucAccInitialTab == null)
                {
                    ucAccInitialTab = _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool;
                }
            }
            else
            {
                _accessoryInputsDto.trAccOilCool.Visible = false;
            }

            // Oil Separator
            var accOilSep = calc.GetAccessoryType<OilSeparator>(false);
            // Oil separator section: no IsVisible check, and the block and checkbox take their
            // state straight from the model's Enabled flag.
            if (accOilSep != null)
            {
                _accessoryInputsDto.trAccOilSep.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccOilSep.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccOilSep.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);
                _accessoryInputsDto.trAccOilSep.labDesign = DataBase.Token("PAR_Design", calc.Options.Lang);
                _accessoryInputsDto.trAccOilSep.Title = DataBase.Token("modtitle_ACC_OA", calc.Options.Lang);
                this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Initialize(accOilSep);
                _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Enabled = accOilSep.Enabled;
                _accessoryInputsDto.trAccOilSep.chkAccOilSep.Value = accOilSep.Enabled;
                _accessoryInputsDto.trAccOilSep.chkAccOilSep.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                // Combined use is shown ticked and locked, as for the liquid receiver;
                // chkAccOilSep_CheckedChanged keeps it disabled.
                _accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Value = true;
                _accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Enabled = false;
                // Order here: Calculate, then the model's UpdateAccessoryList, then the block's
                // UpdateAccesoryList(false). The block's list is therefore rebuilt from the
                // refreshed model list before UpdateResult draws the result.
                _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Calculate();
                accOilSep.UpdateAccessoryList();
                this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateAccesoryList(false);
                this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateResult();
                _accessoryInputsDto.trAccOilSep.Visible = true;
                if (calc.LastViewedAccResult == accOilSep.Type)
                {
                    ucAccFirstTab = _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep;
                }

                if (ucAccInitialTab == null)
                {
                    ucAccInitialTab = _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep;
                }
            }
            else
            {
                _accessoryInputsDto.trAccOilSep.Visible = false;
            }

            // Water Cooled condenser(s)
            var accWaCoCond = calc.GetAccessoryType<WaterCooledCondenser>(false);
            // Condenser section: same shape as the oil separator, except that only the block's
            // accessory list is refreshed, not a model-side list.
            if (accWaCoCond != null)
            {
                _accessoryInputsDto.trAccWaCoCond.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labDesign = DataBase.Token("PAR_Design", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labCoolingAngent = DataBase.Token("lab_hex_heattransferfluid", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labWaterConcentration = DataBase.Token("FWV_Conc", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labCondenzer = DataBase.Token("FWV_Ausg1", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.Title = DataBase.Token("modtitle_ACC_WV", calc.Options.Lang);
                this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Initialize(accWaCoCond);
                _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Enabled = accWaCoCond.Enabled;
                _accessoryInputsDto.trAccWaCoCond.chkAccWaCoCond.Value = accWaCoCond.Enabled;
                _accessoryInputsDto.trAccWaCoCond.chkAccWaCoCond.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList(false);
                this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                _accessoryInputsDto.trAccWaCoCond.Visible = true;
                if (calc.LastViewedAccResult == accWaCoCond.Type)
                {
                    ucAccFirstTab = _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond;
                }

                if (ucAccInitialTab == null)
                {
                    ucAccInitialTab = _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond;
                }
            }
            else
            {
                _accessoryInputsDto.trAccWaCoCond.Visible = false;
            }

            // General Options
            var accGopt = calc.GetAccessoryType<GeneralOptions>(false);
            // General options need all three conditions: the accessory exists, ShowIQModul reports
            // true and the accessory is visible. Otherwise the options section is hidden and the
            // cursors from the six blocks decide alone.
            if (accGopt != null && calc.ShowIQModul() && accGopt.IsVisible)
            {
                _accessoryInputsDto.trAccOpt.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccOpt.Title = DataBase.Token("modtitle_ACC_IQ", calc.Options.Lang);
                _accessoryInputsDto.trAccOpt.Visible = true;
                _accessoryInputsDto.trAccOpt.lbAccOptCompr.Text = calc.Input.ComprTypeTxt;
                _accessoryInputsDto.trAccOpt.chkAccOpt.Value = accGopt.Enabled;
                _accessoryInputsDto.trAccOpt.chkAccOpt.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                // The option list is cleared before BuildOptionList rebuilds it, so entries from
                // earlier calls never pile up.
                _accessoryInputsDto.trAccOpt.tdAccOpt.tdAccOptList.Clear();
                BuildOptionList(accGopt, calc);
                // Options take over the result view when they were last viewed, or when either
                // cursor is still null. Both cursors are cleared, so none of the six blocks is
                // inspected below. Example: no block matched LastViewedAccResult, so ucAccFirstTab
                // is null: options win. With LastViewedAccResult equal to the separator's type,
                // both cursors are set and the separator is inspected instead.
                if (calc.LastViewedAccResult == accGopt.Type || ucAccInitialTab == null || ucAccFirstTab == null)
                {
                    ucAccFirstTab = null;
                    ucAccInitialTab = null;
                    BtnInspectOpt_Click(calc);
                }
            }
            else
            {
                _accessoryInputsDto.trAccOpt.Visible = false;
            }

            // All six displayed-result flags are cleared first, so when this method returns at
            // most one block carries the flag. DoCalculation and the handlers read that flag to
            // decide whose result is on screen.
            ResetActiveBlocks(_accessoryInputsDto);
            // The last-viewed block wins over the first visible one. The chosen block's list,
            // block view and result are refreshed before Inspect, and it is flagged as displayed
            // afterwards.
            if (ucAccFirstTab != null)
            {
                ucAccFirstTab.UpdateAccesoryList(false);
                ucAccFirstTab.UpdateBlock();
                ucAccFirstTab.UpdateResult();
                ucAccFirstTab.Inspect(calc);
                ucAccFirstTab.IsInitialDisplayedResult = true;
            }
            else if (ucAccInitialTab != null)
            {
                ucAccInitialTab.UpdateAccesoryList(false);
                ucAccInitialTab.UpdateBlock();
                ucAccInitialTab.UpdateResult();
                ucAccInitialTab.Inspect(calc);
                ucAccInitialTab.IsInitialDisplayedResult = true;
            }
            // Runs last, so the localized dropdown lists and their item-count rule (enabled only
            // with more than one entry) are what the returned DTO carries. For those dropdowns
            // this overrides the enabled state the checkbox handlers set above.
            LanguageChanged(calc);
            return _accessoryInputsDto;
        }

        private void ResetActiveBlocks(AccessoryInputsDto accessoryInputsDto)
        {
            // Clears the displayed-result flag on all six blocks of the given DTO. That may be the
            // parameter passed to UpdateAccessoryInput rather than the service's own field. Every
            // caller sets the flag on one block right afterwards.
            accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult = false;
            accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult = false;
            accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult = false;
            accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult = false;
            accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult = false;
            accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult = false;
        }

        // Uses the free text fields to update the token when the language is changed in the settings dialog
        public void LanguageChanged(CalculationBase calc)
        {
            // Besides labels, this rebuilds every accessory's dropdown lists from the model, so it
            // also runs after model changes to resync the view. Each list: clear, add every option
            // with the enum value's name as Value, set the dropdown's Value to the option flagged
            // Selected, and enable the dropdown only when it has more than one item. Example: one
            // operating point gives Enabled false, two give true.
            this._accessoryInputsDto.trAccOpt.lbAccOptTitle.Text = DataBase.Token("modtitle_ACC_IQ", calc.Options.Lang);
            this._accessoryInputsDto.trAccWaCoCond.lbAccWaCoCondWaterIn.Text = DataBase.Token("Acc_WaterTemp", calc.Options.Lang);
            this._accessoryInputsDto.trAccWaCoCond.lbAccWaCoCondFoulFac.Text = DataBase.Token("FWV_Ri", calc.Options.Lang);
            // Oil separator lists: designs and operating points. The design dropdown's Enabled is
            // left to chkAccOilSep_CheckedChanged, and only the operating-point dropdown gets the
            // item-count rule.
            var accOilSep = calc.GetAccessoryType<OilSeparator>(false);
            if (accOilSep != null)
            {
                _accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Items.Clear();
                foreach (AccessoryOption<enAccOSDesign> e in accOilSep.GetDesigns())
                {
                    _accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Value = e.Value.ToString();
                    }
                }
                _accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Text = DataBase.Token("GLOB_Together", calc.Options.Lang);
                _accessoryInputsDto.trAccOilSep.lblAccOilSepOpPoint.Text = accOilSep.OpPointText;
                _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Items.Clear();
                foreach (AccessoryOption<enAccOpPoints> e in accOilSep.GetOpPoints(false))
                {
                    _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Value = e.Value.ToString();
                    }
                }
                // With a single operating point the dropdown is locked, whatever the separator's
                // enable state.
                _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Enabled = _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Items.Count > 1;
            }
            var accOilCooler = calc.GetAccessoryType<OilCooler>(false);
            // Oil cooler lists: type, series, operating point and water temperature difference,
            // plus the labels and units that depend on the cooler's current type.
            if (accOilCooler != null)
            {
                _accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Text = DataBase.Token("GLOB_Together", calc.Options.Lang);
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolType.Items.Clear();
                foreach (AccessoryOption<enAccKind> e in accOilCooler.Types)
                {
                    _accessoryInputsDto.trAccOilCool.ddlAccOilCoolType.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccOilCool.ddlAccOilCoolType.Value = e.Value.ToString();
                    }
                }
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Items.Clear();
                foreach (AccessoryOption<enSeries> e in accOilCooler.Series)
                {
                    _accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Value = e.Value.ToString();
                    }
                }
                // The series label is looked up through the calculation's user tokens rather than
                // DataBase.Token.
                _accessoryInputsDto.trAccOilCool.lblAccOilCoolSeries.Text = calc.User.GetToken("Series");
                _accessoryInputsDto.trAccOilCool.lbAccOilCoolTemp.Text = accOilCooler.OptionText;
                _accessoryInputsDto.trAccOilCool.lbAccOilCoolTempUnit.Text = accOilCooler.UnitText;
                _accessoryInputsDto.trAccOilCool.lblAccOilCoolWaterTempDiffUnit.Text = accOilCooler.WaterTempDiffUnitText;
                _accessoryInputsDto.trAccOilCool.lblAccOilCoolOpPoint.Text = accOilCooler.OpPointText;
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Items.Clear();
                foreach (AccessoryOption<enAccOpPoints> e in accOilCooler.GetOpPoints(false))
                {
                    _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Value = e.Value.ToString();
                    }
                }
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Enabled = _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Items.Count > 1;
                // Refreshes the numeric temperature difference from the model.
                // ddlAccOilCoolWaterTempDiff_SelectedIndexChanged relies on this after
                // InitWaterTempDiff has run.
                _accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Value = accOilCooler.WaterTempDiff;
                _accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Text = accOilCooler.WaterTempDiff.ToString();
                _accessoryInputsDto.trAccOilCool.lblAccOilCoolWaterTempDiff.Text = accOilCooler.WaterTempDiffText;
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Items.Clear();
                foreach (AccessoryOption<enAccWaterTempDiff> e in accOilCooler.GetWaterTempDiff())
                {
                    _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Value = e.Value.ToString();
                    }
                }
                _accessoryInputsDto.trAccOilCool.chkAccOilCoolInclOldTypes.Text = DataBase.Token("FHHK_AllTypes", calc.Options.Lang);
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Enabled = _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Items.Count > 1;
                // Visibility here follows calc.Input.Acc_Kind, the kind last written by an
                // inspect, not the oil cooler's own type. ddlAccOilCoolType_SelectedIndexChanged
                // passes the new kind instead.
                this.ToggleVisibilityForOilCoolerInputs(calc.Input.Acc_Kind);
            }
            var accEfi = calc.GetAccessoryType<ExtFrequInverter>(false);
            // Frequency inverter labels and lists; units come from the converter and depend on the
            // chosen unit system.
            if (accEfi != null)
            {
                _accessoryInputsDto.trAccEFI.lbAccEFITitle.Text = accEfi.AccessoryType;
                _accessoryInputsDto.trAccEFI.labAmbTempEFI.Text = DataBase.Token("Acc_AmbTemp", calc.Options.Lang);
                // The second argument is true only for IP units, so the unit label switches with
                // calc.Options.UnitSystem.
                _accessoryInputsDto.trAccEFI.labAmbTempUnitEFI.Text = Converter.Units(enUnits.ACC_AMB_TEMP, calc.Options.UnitSystem == enUnitSystem.IP);
                _accessoryInputsDto.trAccEFI.labSeaHeightEFI.Text = DataBase.Token("Acc_SeaHeight", calc.Options.Lang);
                _accessoryInputsDto.trAccEFI.labSeaHeightUnitEFI.Text = Converter.Units(enUnits.ACC_SEA_HEIGHT, calc.Options.UnitSystem == enUnitSystem.IP);
                _accessoryInputsDto.trAccEFI.lbAccEFIOpPoint.Text = accEfi.OpPointText;
                _accessoryInputsDto.trAccEFI.ddlAccEFIOpPoint.Items.Clear();
                foreach (AccessoryOption<enAccOpPoints> e in accEfi.GetOpPoints(false))
                {
                    _accessoryInputsDto.trAccEFI.ddlAccEFIOpPoint.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccEFI.ddlAccEFIOpPoint.Value = e.Value.ToString();
                    }
                }
                _accessoryInputsDto.trAccEFI.lbAccEFIProtCl.Text = accEfi.OptionText;
                _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Items.Clear();
                foreach (AccessoryOption<enAccIP> e in accEfi.GetOptions())
                {
                    _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Value = e.Value.ToString();
                    }
                }
                _accessoryInputsDto.trAccEFI.chkAccInclOldTypes.Text = DataBase.Token("FHHK_AllTypes", calc.Options.Lang);
                // Items?.Count > 1 evaluates to false when Items is null, because a lifted
                // comparison with null yields false, so a missing list leaves the dropdown
                // disabled.
                _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Enabled = _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Items?.Count > 1;
            }
            var accLiquidRec = calc.GetAccessoryType<LiquidReceiver>(false);
            // Liquid receiver lists: type, capacity option with its edit and unit, and operating
            // point. The capacity list repeats the rules used in GenerateAccessoryInputsDto.
            if (accLiquidRec != null)
            {
                _accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Text = DataBase.Token("GLOB_Together", calc.Options.Lang);
                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecType.Items.Clear();
                foreach (AccessoryOption<enAccKind> e in accLiquidRec.Types)
                {
                    _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecType.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecType.Value = e.Value.ToString();
                    }
                }
                var capList = accLiquidRec.GetOptions();
                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Items.Clear();
                foreach (AccessoryOption<enLiquidReceiverOption> e in capList)
                {
                    _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Value = e.Value.ToString();
                        _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Enabled = e.Value != enLiquidReceiverOption.OptionNone;
                        _accessoryInputsDto.trAccLiqRec.lbAccLiqRecCapUnit.Text = e.Unit;
                        _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Text = accLiquidRec.GetOption(e.Value).ToString();
                        _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Value = accLiquidRec.GetOption(e.Value);
                    }
                }
                _accessoryInputsDto.trAccLiqRec.lbAccLiqRecOpPoint.Text = accLiquidRec.OpPointText;
                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Items.Clear();
                foreach (AccessoryOption<enAccOpPoints> e in accLiquidRec.GetOpPoints(false))
                {
                    _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Value = e.Value.ToString();
                    }
                }
                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Enabled = _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Items.Count > 1;
            }
            var accMotCpl = calc.GetAccessoryType<MotorCoupling>(false);
            // Motor coupling lists: protection class, efficiency class and operating point. The
            // efficiency class and operating point get the item-count rule.
            if (accMotCpl != null)
            {
                _accessoryInputsDto.trAccMotCpl.lbAccMotCplTitle.Text = accMotCpl.AccessoryType;
                _accessoryInputsDto.trAccMotCpl.lbAccMotCplProtCl.Text = accMotCpl.OptionText;
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplProtCl.Items.Clear();
                foreach (AccessoryOption<enAccIP> e in accMotCpl.GetOptions())
                {
                    _accessoryInputsDto.trAccMotCpl.ddlAccMotCplProtCl.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccMotCpl.ddlAccMotCplProtCl.Value = e.Value.ToString();
                    }
                }
                _accessoryInputsDto.trAccMotCpl.lbAccMotCplEfficCl.Text = accMotCpl.EfficClassText;
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Items.Clear();
                foreach (AccessoryOption<enEfficClass> e in accMotCpl.GetEfficClasses())
                {
                    _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Value = e.Value.ToString();
                    }
                }
                // This Enabled overrides the one set by the module check in
                // GenerateAccessoryInputsDto, though Visible stays as set there.
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Enabled = _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Items.Count > 1;
                _accessoryInputsDto.trAccMotCpl.lbAccMotCplOpPoint.Text = accMotCpl.OpPointText;
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Items.Clear();
                foreach (AccessoryOption<enAccOpPoints> e in accMotCpl.GetOpPoints(false))
                {
                    _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Value = e.Value.ToString();
                    }
                }
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Enabled = _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Items.Count > 1;
            }
            var accWater = calc.GetAccessoryType<WaterCooledCondenser>(false);
            // Condenser fields come from the condenser's WVCalc. Series and medium are selected by
            // NewItemIndex rather than by a Selected flag, so that index must lie within Data.
            if (accWater != null)
            {
                _accessoryInputsDto.trAccWaCoCond.lbAccWaCoCond.Text = accWater.AccessoryType;
                var seriesList = accWater.WVCalc.GetSeriesList();
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondSerie.Items.Clear();
                foreach (GetSeriesListResult.seriesdata s in seriesList.Data)
                {
                    _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondSerie.Items.Add(new AccessorySelectItem { Text = s.text, Value = s.type.ToString() });
                }
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondSerie.Value = seriesList.Data[seriesList.NewItemIndex].type.ToString();
                var mediumList = accWater.WVCalc.GetCoolingMediumList();
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondMedium.Items.Clear();
                foreach (GetCoolingMediumListResult.cmdata m in mediumList.Data)
                {
                    _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondMedium.Items.Add(new AccessorySelectItem { Text = m.text, Value = m.type.ToString() });
                }
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondMedium.Value = mediumList.Data[mediumList.NewItemIndex].type.ToString();
                EditResult edit = accWater.WVCalc.GetWaterConcEdit(true);
                // The concentration edit is enabled only when the condenser is enabled and WVCalc
                // allows editing. When disabled it gets empty text and a null Value. ToString("0")
                // shows a whole number: 35.6 becomes "36".
                bool concEnabled = accWater.Enabled && edit.Enabled;
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Enabled = concEnabled;
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Text = concEnabled ? edit.Value.ToString("0") : "";
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Value = concEnabled ? (object)edit.Value : null;
                // The same edit variable is reused for water-in temperature and fouling factor.
                // Their Text comes from WVCalc as given, and their Enabled flags are not touched
                // here.
                edit = accWater.WVCalc.GetWaterInTempEdit(true);
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondWaterIn.Text = edit.Text;
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondWaterIn.Value = edit.Value;
                edit = accWater.WVCalc.GetFoulingEdit(true);
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondFoulFac.Text = edit.Text;
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondFoulFac.Value = edit.Value;
                _accessoryInputsDto.trAccWaCoCond.lbAccWaCoCondOpPoint.Text = accWater.OpPointText;
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Items.Clear();
                foreach (AccessoryOption<enAccOpPoints> e in accWater.GetOpPoints(false))
                {
                    _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Items.Add(new AccessorySelectItem { Text = e.Text, Value = e.Value.ToString() });
                    if (e.Selected)
                    {
                        _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Value = e.Value.ToString();
                    }
                }
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Enabled = _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Items.Count > 1;
            }
        }

        private bool IsOilCoolerWater(enAccKind accKind)
        {
            // True only for enAccKind.OilCoolerWater; every other kind counts as not water.
            return accKind == enAccKind.OilCoolerWater;
        }

        private void ToggleVisibilityForOilCoolerInputs(enAccKind accKind)
        {
            // Shows the water-only cooler inputs (series, water temperature difference, old-types
            // checkbox) for the water kind and hides them otherwise.
            bool ShowOilSepSeries = this.IsOilCoolerWater(accKind);
            this._accessoryInputsDto.trAccOilCool.lblAccOilCoolSeries.Visible = ShowOilSepSeries;
            this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Visible = ShowOilSepSeries;
            this._accessoryInputsDto.trAccOilCool.lblAccOilCoolWaterTempDiff.Visible = ShowOilSepSeries;
            this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Visible = ShowOilSepSeries;
            // The numeric edit also needs the dropdown's Value to equal the name of
            // enAccWaterTempDiff.Specific, and a null Value hides it. Example: water kind with
            // Value "Specific" shows it; any other kind hides it whatever the dropdown says.
            this._accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Visible = ShowOilSepSeries && this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Value?.ToString() == enAccWaterTempDiff.Specific.ToString();
            this._accessoryInputsDto.trAccOilCool.chkAccOilCoolInclOldTypes.Visible = ShowOilSepSeries;
        }

        public void DoCalculation(CalculationBase calc)
        {
            // Recalculates every accessory present and shows one result again. The active block is
            // the one flagged IsInitialDisplayedResult; if several are flagged, the last checked
            // wins (motor coupling, inverter, receiver, oil cooler, separator, condenser). If none
            // is, the first present accessory becomes active. Example: only separator and
            // condenser exist, neither flagged: the separator is flagged, Acc_Kind set to its
            // type, and it is inspected.
            var containsTrue = false;
            UcAccBlockService.UcAccBlock? ucAccCActive = null;
            UcAccBlockService.UcAccBlock? ucAccCFirst = null;
            // Block and model are tracked in pairs so Acc_Kind can later be taken from the chosen
            // block's model type.
            AccessoryBase? ucAccCBActive = null;
            AccessoryBase? ucAccCBFirst = null;

            var accMotorCoupl = calc.GetAccessoryType<MotorCoupling>(false);
            // Each present accessory is checked for the displayed flag, may claim the first slot,
            // and is recalculated; that repeats in the same form for all six sections.
            if (accMotorCoupl != null)
            {
                if (this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult)
                {
                    containsTrue = true;
                    ucAccCActive = this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl;
                    ucAccCBActive = accMotorCoupl;
                }
                if (ucAccCFirst == null)
                {
                    ucAccCFirst = this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl;
                    ucAccCBFirst = accMotorCoupl;
                }

                this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Calculate();
            }
            var accExtFreqInv = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accExtFreqInv != null)
            {
                if (this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                {
                    containsTrue = true;
                    ucAccCActive = this._accessoryInputsDto.trAccEFI.UcAccBlockEFI;
                    ucAccCBActive = accExtFreqInv;
                }
                if (ucAccCFirst == null)
                {
                    ucAccCFirst = this._accessoryInputsDto.trAccEFI.UcAccBlockEFI;
                    ucAccCBFirst = accExtFreqInv;
                }

                this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
            }
            var accLiquidRec = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accLiquidRec != null)
            {
                if (this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                {
                    containsTrue = true;
                    ucAccCActive = this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec;
                    ucAccCBActive = accLiquidRec;
                }
                if (ucAccCFirst == null)
                {
                    ucAccCFirst = this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec;
                    ucAccCBFirst = accLiquidRec;
                }

                this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
            }
            var accOilCooler = calc.GetAccessoryType<OilCooler>(false);
            if (accOilCooler != null)
            {
                if (this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                {
                    containsTrue = true;
                    ucAccCActive = this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool;
                    ucAccCBActive = accOilCooler;
                }
                if (ucAccCFirst == null)
                {
                    ucAccCFirst = this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool;
                    ucAccCBFirst = accOilCooler;
                }

                this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
            }
            var accOilSep = calc.GetAccessoryType<OilSeparator>(false);
            if (accOilSep != null)
            {
                if (this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult)
                {
                    containsTrue = true;
                    ucAccCActive = this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep;
                    ucAccCBActive = accOilSep;
                }
                if (ucAccCFirst == null)
                {
                    ucAccCFirst = this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep;
                    ucAccCBFirst = accOilSep;
                }

                this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Calculate();
            }
            var accWater = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accWater != null)
            {
                if (this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                {
                    containsTrue = true;
                    ucAccCActive = this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond;
                    ucAccCBActive = accWater;
                }
                if (ucAccCFirst == null)
                {
                    ucAccCFirst = this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond;
                    ucAccCBFirst = accWater;
                }

                this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
            }

            // When no flag was found the first present accessory takes over. If none exists both
            // stay null and nothing is inspected.
            if (!containsTrue)
            {
                if (ucAccCFirst != null)
                {
                    ucAccCFirst.IsInitialDisplayedResult = true;
                }

                ucAccCActive = ucAccCFirst;
                ucAccCBActive = ucAccCBFirst;
            }

            // The chosen block is refreshed in the same order GenerateAccessoryInputsDto uses:
            // list, block, result, then Inspect.
            if (ucAccCActive != null)
            {
                ucAccCActive.IsInitialDisplayedResult = true;
                if (ucAccCBActive != null)
                {
                    // Acc_Kind is taken from the accessory model and is written before the block
                    // is refreshed and inspected.
                    calc.Input.Acc_Kind = ucAccCBActive.Type;
                }

                ucAccCActive.UpdateAccesoryList(false);
                ucAccCActive.UpdateBlock();
                ucAccCActive.UpdateResult();
                ucAccCActive.Inspect(calc);
            }
        }

        /*** Mot block events ***/
        public void chkAccMotCpl_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            // Motor-coupling checkbox handler. Every enable-checkbox handler here clears
            // TechData_SelectedType first, whether or not the state actually changes.
            calc.Input.TechData_SelectedType = string.Empty;
            // An explicit value wins; otherwise the checkbox's stored Value is used, and false
            // when that is null. Example: value null with the box holding true gives true.
            var enabled = value ?? (bool?)this._accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Value ?? false;
            var AccMC = calc.GetAccessoryType<MotorCoupling>(false);
            // Without a motor coupling the model is untouched, but the view controls below are
            // still set. FireInspectEvent may then be called with a null accessory, which it
            // ignores.
            if (AccMC != null)
            {
                this._accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Value = enabled;
                AccMC.Enabled = enabled;
            }
            // update view
            this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Enabled = enabled;
            // UpdateBlock runs after Enabled is set, so the block redraws in its new state before
            // the dropdowns follow.
            this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateBlock();
            this._accessoryInputsDto.trAccMotCpl.ddlAccMotCplProtCl.Enabled = enabled;
            this._accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Enabled = enabled;
            this._accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Enabled = enabled;
            this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateResult();

            // Unlike the dropdown handlers, enabling fires even when another block's result is on
            // screen, moving the result view and LastViewedAccResult to the motor coupling.
            // Disabling only refreshes the output when this block's result is the one shown.
            if (this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult || enabled)
            {
                // The ?. on Accessory turns the compressor argument into null when the block holds
                // no accessory; FireInspectEvent then sets image and LastViewedAccResult but
                // leaves the result list empty.
                FireInspectEvent(calc, AccMC, this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Compressors[0]);
            }
        }

        public void ddlAccMotCplProtCl_SelectedIndexChanged(CalculationBase calc, string ip)
        {
            // Pattern shared by the dropdown and numeric handlers below: store the raw UI value,
            // convert it, and only when it differs from the model update it, recalculate, refresh
            // the result and re-inspect if this block's result is on screen. A null string is
            // ignored entirely, and an unchanged value only updates the dropdown.
            var AccMC = calc.GetAccessoryType<MotorCoupling>(false);
            if (AccMC != null && ip != null)
            {
                this._accessoryInputsDto.trAccMotCpl.ddlAccMotCplProtCl.Value = ip;
                // The dropdown value is the enAccIP name it was filled with in LanguageChanged;
                // Converter turns it back into the enum.
                enAccIP newClass = Converter.IPProtClass(ip);
                if (newClass != AccMC.Option)
                {
                    AccMC.Option = newClass;
                    this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateResult();
                    if (this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, AccMC, this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void ddlAccMotCplEfficCl_SelectedIndexChanged(CalculationBase calc, string ec)
        {
            // Efficiency class follows the shared pattern; the model field compared and set is
            // SelectedEfficClass.
            var AccMC = calc.GetAccessoryType<MotorCoupling>(false);
            if (AccMC != null && ec != null)
            {
                this._accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Value = ec;
                enEfficClass newClass = Converter.EfficClass(ec);
                if (newClass != AccMC.SelectedEfficClass)
                {
                    AccMC.SelectedEfficClass = newClass;
                    this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateResult();
                    if (this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, AccMC, this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void ddlAccMotCplOpPoint_SelectedIndexChanged(CalculationBase calc, string op)
        {
            // Operating point follows the shared pattern against the coupling's SelectedOpPoint.
            var AccMC = calc.GetAccessoryType<MotorCoupling>(false);
            if (AccMC != null && op != null)
            {
                this._accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Value = op;
                enAccOpPoints newPoint = Converter.OpPoint(op);
                if (newPoint != AccMC.SelectedOpPoint)
                {
                    AccMC.SelectedOpPoint = newPoint;
                    this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateResult();
                    if (this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, AccMC, this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        /*** Oil Cooler Water/Air block events ***/

        public void chkAccOilCool_CheckedChanged(CalculationBase calc, bool? value = default)
        {
            // Oil-cooler checkbox: same structure as the motor-coupling one, with more controls
            // following the enable state.
            calc.Input.TechData_SelectedType = string.Empty;
            var enabled = value ?? (bool?)this._accessoryInputsDto.trAccOilCool.chkAccOilCool.Value ?? false;
            var accOilCooler = calc.GetAccessoryType<OilCooler>(false);
            if (accOilCooler != null)
            {
                this._accessoryInputsDto.trAccOilCool.chkAccOilCool.Value = enabled;
                accOilCooler.Enabled = enabled;
            }
            // update view
            this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Enabled = enabled;
            this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateBlock();
            this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolType.Enabled = enabled;
            this._accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Enabled = enabled;
            this._accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Enabled = enabled;
            this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Enabled = enabled;
            // These water-only inputs get Enabled here whether or not
            // ToggleVisibilityForOilCoolerInputs currently shows them.
            this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Enabled = enabled;
            this._accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Enabled = enabled;
            this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Enabled = enabled;
            this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();

            if (this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult || enabled)
            {
                FireInspectEvent(calc, accOilCooler, this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
            }
        }

        public void ddlAccOilCoolType_SelectedIndexChanged(CalculationBase calc, string tp)
        {
            // A type change has no equality guard: SetType runs on every call. Visibility is
            // toggled with the new kind, labels and temperature text are refreshed from the model,
            // and the accessory list is rebuilt before Calculate.
            var accOilCooler = calc.GetAccessoryType<OilCooler>(false);
            if (accOilCooler != null && tp != null)
            {
                this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolType.Value = tp;
                enAccKind newKind = Converter.AccKind(tp);
                accOilCooler.SetType(newKind);
                this.ToggleVisibilityForOilCoolerInputs(newKind);

                this._accessoryInputsDto.trAccOilCool.lbAccOilCoolTemp.Text = accOilCooler.OptionText;
                this._accessoryInputsDto.trAccOilCool.lbAccOilCoolTempUnit.Text = accOilCooler.UnitText;
                this._accessoryInputsDto.trAccOilCool.lblAccOilCoolWaterTempDiffUnit.Text = accOilCooler.WaterTempDiffUnitText;
                // Only Text is refreshed here; edAccOilCoolTemp.Value keeps its earlier number
                // until the next edit or GenerateAccessoryInputsDto call.
                this._accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Text = accOilCooler.Option.ToString();
                this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateAccesoryList(false);
                this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();

                if (this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                {
                    FireInspectEvent(calc, accOilCooler, this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
                }
            }
        }

        public void edAccOilCoolTemp_TextChanged(CalculationBase calc, double value)
        {
            // The value is NaN when UpdateAccessoryInput received null. NaN compares unequal to
            // everything, so it is always stored and always triggers a recalculation.
            var accOilCooler = calc.GetAccessoryType<OilCooler>(false);
            if (accOilCooler != null)
            {
                this._accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Value = value;
                this._accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Text = value.ToString();
                if (accOilCooler.Option != value)
                {
                    accOilCooler.Option = value;
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                    if (this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accOilCooler, this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void edAccOilCoolWaterTempDiff_TextChanged(CalculationBase calc, double value)
        {
            // accOilSep here is the OilCooler from GetAccessoryType<OilCooler>; this handler edits
            // the cooler's WaterTempDiff, following the shared pattern.
            var accOilSep = calc.GetAccessoryType<OilCooler>(false);
            if (accOilSep != null)
            {
                this._accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Value = value;
                this._accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Text = value.ToString();
                if (accOilSep.WaterTempDiff != value)
                {
                    accOilSep.WaterTempDiff = value;
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                    if (this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accOilSep, this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void chkAccOilCoolCompound_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            // No change guard: CombiUse is written and the block recalculated on every call. The
            // checkbox is set back from the model, so view and model agree. Calculate runs before
            // UpdateBlock here.
            var accOilSep = calc.GetAccessoryType<OilCooler>(false);
            if (accOilSep != null)
            {
                accOilSep.CombiUse = value ?? (bool?)this._accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Value ?? false;
                this._accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Value = accOilSep.CombiUse;
                this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateBlock();
                this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();

                if (this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                {
                    FireInspectEvent(calc, accOilSep, this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
                }
            }
        }


        public void ddlAccOilCoolOpPoint_SelectedIndexChanged(CalculationBase calc, string op)
        {
            // Operating point for the cooler, following the shared pattern against
            // SelectedOpPoint.
            var accOilSep = calc.GetAccessoryType<OilCooler>(false);
            if (accOilSep != null && op != null)
            {
                this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Value = op;
                enAccOpPoints newPoint = Converter.OpPoint(op);
                if (newPoint != accOilSep.SelectedOpPoint)
                {
                    accOilSep.SelectedOpPoint = newPoint;
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                    if (this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accOilSep, this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void ddlAccOilCoolWaterTempDiff_SelectedIndexChanged(CalculationBase calc, string waterTempDiff)
        {
            // After a new mode is chosen, InitWaterTempDiff is called on the model.
            // LanguageChanged then rebuilds all dropdown lists and copies WaterTempDiff back into
            // the numeric edit before recalculation.
            var accOilSep = calc.GetAccessoryType<OilCooler>(false);
            if (accOilSep != null && waterTempDiff != null)
            {
                this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Value = waterTempDiff;
                enAccWaterTempDiff newWaterTempDiff = Converter.WaterTempDiff(waterTempDiff);
                if (newWaterTempDiff != accOilSep.SelectedWaterTempDiff)
                {
                    accOilSep.SelectedWaterTempDiff = newWaterTempDiff;
                    accOilSep.InitWaterTempDiff();
                    this.LanguageChanged(calc);
                    // Overrides the edit visibility LanguageChanged just set through
                    // ToggleVisibilityForOilCoolerInputs, this time from the dropdown value alone.
                    this._accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Visible = this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Value?.ToString() == enAccWaterTempDiff.Specific.ToString();
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                    if (this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accOilSep, this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void ddlAccOilCoolSeries_SelectedIndexChanged(CalculationBase calc, string serie)
        {
            // A series change rebuilds the model's compressor list before the block's accessory
            // list, so the block only offers entries valid for the new series.
            var accOilSep = calc.GetAccessoryType<OilCooler>(false);
            if (accOilSep != null && serie != null)
            {
                this._accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Value = serie;
                enSeries newSerie = Converter.Series(serie);
                if (newSerie != accOilSep.SelectedSerie)
                {
                    accOilSep.SelectedSerie = newSerie;
                    accOilSep.UpdateCompressorList();
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateAccesoryList(false);
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                    if (this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accOilSep, this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void chkAccOilCoolInclOldTypes_CheckedChanged(CalculationBase calc, bool? value = default)
        {
            // Including old types rebuilds the model's accessory list. The block's list is rebuilt
            // with true, where other handlers pass false, and the block updates run even when calc
            // has no oil cooler.
            var incl = value ?? (bool?)this._accessoryInputsDto.trAccOilCool.chkAccOilCoolInclOldTypes.Value ?? false;
            var accOilCooler = calc.GetAccessoryType<OilCooler>(false);
            if (accOilCooler != null)
            {
                this._accessoryInputsDto.trAccOilCool.chkAccOilCoolInclOldTypes.Value = incl;
                accOilCooler.IncludeOldTypes = incl;
                accOilCooler.UpdateAccessoryList();
            }
            var ucAccBlockOilCool = this._accessoryInputsDto.trAccOilCool.UcAccBlockOilCool;
            ucAccBlockOilCool.UpdateAccesoryList(true);
            ucAccBlockOilCool.Accessory?.Calculate();
            ucAccBlockOilCool.UpdateBlock();
            ucAccBlockOilCool.UpdateResult();

            if (ucAccBlockOilCool.IsInitialDisplayedResult)
            {
                FireInspectEvent(calc, accOilCooler, ucAccBlockOilCool.Accessory?.Compressors[0]);
            }
        }

        /*** External Frequency Inverter (EFM) block events ***/

        public void chkAccEFI_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            // Inverter checkbox: same structure as the motor-coupling one; the protection-class
            // label and the ambient and altitude labels follow the enable state too.
            calc.Input.TechData_SelectedType = string.Empty;
            var enabled = value ?? (bool?)this._accessoryInputsDto.trAccEFI.chkAccEFI.Value ?? false;
            var accExtFreqInv = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accExtFreqInv != null)
            {
                this._accessoryInputsDto.trAccEFI.chkAccEFI.Value = enabled;
                accExtFreqInv.Enabled = enabled;
            }
            // update view
            this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Enabled = enabled;
            this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateBlock();
            this._accessoryInputsDto.trAccEFI.ddlAccEFIOpPoint.Enabled = enabled;
            this._accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Enabled = enabled;
            this._accessoryInputsDto.trAccEFI.lbAccEFIProtCl.Enabled = enabled;
            this._accessoryInputsDto.trAccEFI.labAmbTempEFI.Enabled = enabled;
            this._accessoryInputsDto.trAccEFI.labSeaHeightEFI.Enabled = enabled;
            this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();

            if (this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult || enabled)
            {
                FireInspectEvent(calc, accExtFreqInv, this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
            }
        }

        public void tbAmbTempEFI_TextChanged(CalculationBase calc, double value)
        {
            // Ambient temperature follows the shared numeric pattern; Text and Value are both
            // written before the comparison, so the view shows the new number even when the model
            // already had it.
            var accExtFreqInv = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accExtFreqInv != null)
            {
                this._accessoryInputsDto.trAccEFI.tbAmbTempEFI.Value = value;
                this._accessoryInputsDto.trAccEFI.tbAmbTempEFI.Text = value.ToString();
                if (accExtFreqInv.TempAmbient != value)
                {
                    accExtFreqInv.TempAmbient = value;
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
                    if (this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accExtFreqInv, this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void tbSeaHeightEFI_TextChanged(CalculationBase calc, double value)
        {
            // Sea height follows the same numeric pattern against the inverter's SeaHeight.
            var accExtFreqInv = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accExtFreqInv != null)
            {
                this._accessoryInputsDto.trAccEFI.tbSeaHeightEFI.Value = value;
                this._accessoryInputsDto.trAccEFI.tbSeaHeightEFI.Text = value.ToString();
                if (accExtFreqInv.SeaHeight != value)
                {
                    accExtFreqInv.SeaHeight = value;
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
                    if (this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accExtFreqInv, this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void ddlAccEFIOpPoint_SelectedIndexChanged(CalculationBase calc, string op)
        {
            // Inverter operating point, following the shared pattern against SelectedOpPoint.
            var accExtFreqInv = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accExtFreqInv != null && op != null)
            {
                this._accessoryInputsDto.trAccEFI.ddlAccEFIOpPoint.Value = op;
                enAccOpPoints newPoint = Converter.OpPoint(op);
                if (newPoint != accExtFreqInv.SelectedOpPoint)
                {
                    accExtFreqInv.SelectedOpPoint = newPoint;
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
                    if (this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accExtFreqInv, this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void ddlAccEFIProtCl_SelectedIndexChanged(CalculationBase calc, string op)
        {
            // A new protection class changes which compressors and accessories qualify. Both model
            // lists are rebuilt before Calculate, the old-types checkbox is re-gated on IP20, and
            // the block's list is refreshed from the model.
            var accExtFreqInv = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accExtFreqInv != null && op != null)
            {
                this._accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Value = op;
                enAccIP newP = Converter.IPProtClass(op);
                if (newP != accExtFreqInv.ProtectionClass)
                {
                    accExtFreqInv.ProtectionClass = newP;
                    accExtFreqInv.UpdateCompressorList();
                    accExtFreqInv.UpdateAccessoryList();
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccEFI.chkAccInclOldTypes.Enabled = accExtFreqInv.ProtectionClass == enAccIP.IP20;
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateAccesoryList(false);
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
                    if (this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accExtFreqInv, this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void chkAccInclOldTypes_CheckedChanged(CalculationBase calc, bool? value = default)
        {
            // value null falls back to the checkbox's stored state, then to false. The block calls
            // below run even when calc has no inverter.
            var incl = value ?? (bool?)this._accessoryInputsDto.trAccEFI.chkAccInclOldTypes.Value ?? false;
            var accExtFreqInv = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accExtFreqInv != null)
            {
                this._accessoryInputsDto.trAccEFI.chkAccInclOldTypes.Value = incl;
                accExtFreqInv.IncludeOldTypes = incl;
                accExtFreqInv.UpdateAccessoryList();
            }
            // As in the oil cooler variant, Calculate runs before the block is updated.
            this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateAccesoryList(true);
            this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
            this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateBlock();
            this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();

            if (this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
            {
                FireInspectEvent(calc, accExtFreqInv, this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
            }
        }

        public void tbTempAmb_TextChanged(CalculationBase calc, double value)
        {
            // Sets the same ambient temperature as tbAmbTempEFI_TextChanged, but writes only
            // Value, not Text, and never re-inspects, so calc.Output keeps its previous result
            // list.
            var accExtFreqInv = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accExtFreqInv != null)
            {
                this._accessoryInputsDto.trAccEFI.tbAmbTempEFI.Value = value;
                if (accExtFreqInv.TempAmbient != value)
                {
                    accExtFreqInv.TempAmbient = value;
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
                }
            }
        }

        public void tbSeaHeight_TextChanged(CalculationBase calc, double value)
        {
            // Same as tbSeaHeightEFI_TextChanged minus the Text update and the re-inspect.
            var accExtFreqInv = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accExtFreqInv != null)
            {
                this._accessoryInputsDto.trAccEFI.tbSeaHeightEFI.Value = value;
                if (accExtFreqInv.SeaHeight != value)
                {
                    accExtFreqInv.SeaHeight = value;
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
                }
            }
        }

        /*** Liquid Receivers block events ***/

        public void chkAccLiqRec_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            // Liquid receiver checkbox: same structure as the motor-coupling one.
            calc.Input.TechData_SelectedType = string.Empty;
            var enabled = value ?? (bool?)this._accessoryInputsDto.trAccLiqRec.chkAccLiqRec.Value ?? false;
            var accLiquidRec = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accLiquidRec != null)
            {
                this._accessoryInputsDto.trAccLiqRec.chkAccLiqRec.Value = enabled;
                accLiquidRec.Enabled = enabled;
            }
            // update view
            this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Enabled = enabled;
            this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateBlock();
            this._accessoryInputsDto.trAccLiqRec.ddlAccLiqRecType.Enabled = enabled;
            this._accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Enabled = enabled;
            // The capacity edit follows the checkbox only when a capacity option is chosen; with
            // OptionNone it stays disabled even when enabling. Without a receiver the else branch
            // applies.
            if (accLiquidRec != null && accLiquidRec.SelectedOption == enLiquidReceiverOption.OptionNone)
            {
                this._accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Enabled = false;
            }
            else
            {
                this._accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Enabled = enabled;
            }
            // Combined use is always locked, whatever the checkbox state.
            this._accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Enabled = false;
            this._accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Enabled = enabled;
            this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();

            if (this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult || enabled)
            {
                FireInspectEvent(calc, accLiquidRec, this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
            }
        }

        public void ddlAccLiqRecType_SelectedIndexChanged(CalculationBase calc, string tp)
        {
            // Receiver type has no equality guard: SetType, list rebuild and Calculate run on
            // every call.
            var accLiquidRec = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accLiquidRec != null && tp != null)
            {
                this._accessoryInputsDto.trAccLiqRec.ddlAccLiqRecType.Value = tp;
                enAccKind newTp = Converter.AccKind(tp);
                accLiquidRec.SetType(newTp);
                this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateAccesoryList(false);
                this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
                this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
                if (this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                {
                    FireInspectEvent(calc, accLiquidRec, this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
                }
            }
        }

        public void edAccLiqRecCap_TextChanged(CalculationBase calc, double value)
        {
            // No equality check: each call writes the value into the currently selected capacity
            // option and recalculates, NaN included.
            var accLiquidRec = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accLiquidRec != null)
            {
                this._accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Value = value;
                this._accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Text = value.ToString();
                accLiquidRec.SetOption(accLiquidRec.SelectedOption, value);
                this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
                this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
                if (this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                {
                    FireInspectEvent(calc, accLiquidRec, this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
                }
            }
        }

        public void chkAccLiqRecCompound_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            // No change guard. Unlike the oil cooler's compound handler, UpdateBlock runs before
            // Calculate here.
            var accLiquidRec = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accLiquidRec != null)
            {
                accLiquidRec.CombiUse = value ?? (bool?)this._accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Value ?? false;
                this._accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Value = accLiquidRec.CombiUse;
                this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateBlock();
                this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
                this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();

                if (this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                {
                    FireInspectEvent(calc, accLiquidRec, this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
                }
            }
        }

        public void ddlAccLiqRecCap_SelectedIndexChanged(CalculationBase calc, string cp)
        {
            // Only two strings map to options, the names of Option500 and Option3500; any other
            // string falls back to OptionNone. Example: "Option500" selects Option500, "abc"
            // selects OptionNone and, if that is a change, disables the capacity edit.
            var accLiquidRec = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accLiquidRec != null && cp != null)
            {
                this._accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Value = cp;
                enLiquidReceiverOption newOption = enLiquidReceiverOption.OptionNone;
                if (cp == enLiquidReceiverOption.Option500.ToString())
                {
                    newOption = enLiquidReceiverOption.Option500;
                }
                if (cp == enLiquidReceiverOption.Option3500.ToString())
                {
                    newOption = enLiquidReceiverOption.Option3500;
                }
                if (newOption != accLiquidRec.SelectedOption)
                {
                    accLiquidRec.SelectedOption = newOption;
                    this._accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Enabled = newOption != enLiquidReceiverOption.OptionNone;
                    // The edit is refilled with the stored value for the new option and the unit
                    // from GetOptionUnit, so switching options never carries over the previous
                    // number.
                    this._accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Text = accLiquidRec.GetOption(newOption).ToString();
                    this._accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Value = accLiquidRec.GetOption(newOption);
                    this._accessoryInputsDto.trAccLiqRec.lbAccLiqRecCapUnit.Text = accLiquidRec.GetOptionUnit();
                    this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
                    if (this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accLiquidRec, this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void ddlAccLiqRecOpPoint_SelectedIndexChanged(CalculationBase calc, string op)
        {
            // Receiver operating point, following the shared pattern against SelectedOpPoint.
            var accLiquidRec = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accLiquidRec != null && op != null)
            {
                this._accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Value = op;
                enAccOpPoints newPoint = Converter.OpPoint(op);
                if (newPoint != accLiquidRec.SelectedOpPoint)
                {
                    accLiquidRec.SelectedOpPoint = newPoint;
                    this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
                    if (this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accLiquidRec, this._accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        /*** Oil Separator block events ***/

        public void ddlAccOilSepDesign_SelectedIndexChanged(CalculationBase calc, string d)
        {
            // On a design change Calculate runs before the model's accessory list is rebuilt for
            // the new design; then the block list, result and block view are refreshed, in that
            // order.
            var accOilSep = calc.GetAccessoryType<OilSeparator>(false);
            if (accOilSep != null && d != null)
            {
                this._accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Value = d;
                enAccOSDesign newDesign = Converter.OsDesign(d);
                if (newDesign != accOilSep.Design)
                {
                    accOilSep.Design = newDesign;
                    this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Calculate();
                    accOilSep.UpdateAccessoryList();
                    this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateAccesoryList(false);
                    this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateResult();
                    this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateBlock();

                    if (this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accOilSep, this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void chkAccOilSep_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            // Oil separator checkbox: same structure as the motor-coupling one.
            calc.Input.TechData_SelectedType = string.Empty;
            var enabled = value ?? (bool?)this._accessoryInputsDto.trAccOilSep.chkAccOilSep.Value ?? false;
            var accOilSep = calc.GetAccessoryType<OilSeparator>(false);
            if (accOilSep != null)
            {
                this._accessoryInputsDto.trAccOilSep.chkAccOilSep.Value = enabled;
                accOilSep.Enabled = enabled;
            }
            // update view
            if (this._accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Items.Count > 1)
            {
                // The design dropdown follows the checkbox only when there is a choice; with one
                // design or none it stays disabled.
                this._accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Enabled = enabled;
            }
            else
            {
                this._accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Enabled = false;
            }
            this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Enabled = enabled;
            this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateBlock();
            // Combined use stays locked regardless of the checkbox.
            this._accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Enabled = false;
            this._accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Enabled = enabled;
            this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateResult();

            if (this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult || enabled)
            {
                FireInspectEvent(calc, accOilSep, this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Compressors[0]);
            }
        }

        public void chkAccOilSepCompound_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            // Acts only when the requested value differs from CombiUse; an unchanged value touches
            // neither the checkbox nor the calculation.
            var accOilSep = calc.GetAccessoryType<OilSeparator>(false);
            if (accOilSep != null)
            {
                bool newValue = value ?? (bool?)this._accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Value ?? false;
                if (accOilSep.CombiUse != newValue)
                {
                    this._accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Value = newValue;
                    accOilSep.CombiUse = newValue;
                    this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateBlock();
                    this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateResult();

                    if (this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accOilSep, this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void ddlAccOilSepOpPoint_SelectedIndexChanged(CalculationBase calc, string op)
        {
            // Separator operating point, following the shared pattern against SelectedOpPoint.
            var accOilSep = calc.GetAccessoryType<OilSeparator>(false);
            if (accOilSep != null && op != null)
            {
                this._accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Value = op;
                enAccOpPoints newPoint = Converter.OpPoint(op);
                if (newPoint != accOilSep.SelectedOpPoint)
                {
                    accOilSep.SelectedOpPoint = newPoint;
                    this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateResult();
                    if (this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accOilSep, this._accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        /*** Water Cooled Condenser block events ***/

        public void chkAccWaCoCond_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            // Condenser checkbox: same structure as the motor-coupling one.
            calc.Input.TechData_SelectedType = string.Empty;
            var enabled = value ?? (bool?)_accessoryInputsDto.trAccWaCoCond.chkAccWaCoCond.Value ?? false;
            var accWaCoCond = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accWaCoCond != null)
            {
                _accessoryInputsDto.trAccWaCoCond.chkAccWaCoCond.Value = enabled;
                accWaCoCond.Enabled = enabled;
            }
            // update view
            this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Enabled = enabled;
            this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
            this._accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondSerie.Enabled = enabled;
            this._accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondMedium.Enabled = enabled;
            // Here the concentration edit follows the checkbox alone, while LanguageChanged also
            // requires WVCalc to allow editing.
            this._accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Enabled = enabled;
            this._accessoryInputsDto.trAccWaCoCond.edAccWaCoCondWaterIn.Enabled = enabled;
            this._accessoryInputsDto.trAccWaCoCond.edAccWaCoCondFoulFac.Enabled = enabled;
            this._accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Enabled = enabled;
            this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();

            if (this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult || enabled)
            {
                FireInspectEvent(calc, accWaCoCond, this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
            }
        }

        public void ddlAccWaCoCondSerie_SelectedIndexChanged(CalculationBase calc, string sel)
        {
            // After a series change LanguageChanged rebuilds the series and medium lists and the
            // three edit fields from WVCalc before Calculate, so the view matches what the new
            // series allows.
            var accWaCoCond = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accWaCoCond != null && sel != null)
            {
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondSerie.Value = sel;
                enSeries newSerie = Converter.Series(sel);
                if (newSerie != accWaCoCond.WVCalc.Input.Series)
                {
                    accWaCoCond.WVCalc.Input.Series = newSerie;
                    LanguageChanged(calc);
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList(false);
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accWaCoCond, this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void ddlAccWaCoCondMedium_SelectedIndexChanged(CalculationBase calc, string sel)
        {
            // A cooling-medium change refreshes the view through LanguageChanged, which can enable
            // or disable the concentration edit, before recalculation.
            var accWaCoCond = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accWaCoCond != null && sel != null)
            {
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondMedium.Value = sel;
                enCoolMedium newM = Converter.CoolMedium(sel);
                if (newM != accWaCoCond.WVCalc.Input.CoolingMedium)
                {
                    accWaCoCond.WVCalc.Input.CoolingMedium = newM;
                    LanguageChanged(calc);
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList(false);
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accWaCoCond, this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void edAccWaCoCondConz_TextChanged(CalculationBase calc, double value)
        {
            // Concentration is honoured only while its edit is enabled. When disabled, the
            // incoming value is dropped and WaterConc is forced to 0 with no recalculation.
            // Example: edit disabled, value 30: WaterConc becomes 0.
            if (this._accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Enabled)
            {
                this._accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Value = value;
                this._accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Text = value.ToString();
                var accWaCoCond = calc.GetAccessoryType<WaterCooledCondenser>(false);
                if (accWaCoCond != null && accWaCoCond.WVCalc.Input.WaterConc != value)
                {
                    accWaCoCond.WVCalc.Input.WaterConc = value;
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList(false);
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accWaCoCond, this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                    }
                }
            }
            else
            {
                var accWaCoCond = calc.GetAccessoryType<WaterCooledCondenser>(false);
                if (accWaCoCond != null)
                {
                    accWaCoCond.WVCalc.Input.WaterConc = 0;
                }
            }
        }

        public void edAccWaCoCondWaterIn_TextChanged(CalculationBase calc, double value)
        {
            // Water-in temperature follows the shared pattern; on a change the block's list is
            // also rebuilt, as for every condenser input.
            var accWaCoCond = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accWaCoCond != null)
            {
                this._accessoryInputsDto.trAccWaCoCond.edAccWaCoCondWaterIn.Value = value;
                this._accessoryInputsDto.trAccWaCoCond.edAccWaCoCondWaterIn.Text = value.ToString();
                if (accWaCoCond.WVCalc.Input.WaterInTemp != value)
                {
                    accWaCoCond.WVCalc.Input.WaterInTemp = value;
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList(false);
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accWaCoCond, this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void edAccWaCoCondFoulFac_TextChanged(CalculationBase calc, double value)
        {
            // Fouling factor follows the same pattern against WVCalc.Input.Fouling.
            var accWaCoCond = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accWaCoCond != null)
            {
                this._accessoryInputsDto.trAccWaCoCond.edAccWaCoCondFoulFac.Value = value;
                this._accessoryInputsDto.trAccWaCoCond.edAccWaCoCondFoulFac.Text = value.ToString();
                if (accWaCoCond.WVCalc.Input.Fouling != value)
                {
                    accWaCoCond.WVCalc.Input.Fouling = value;
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList(false);
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accWaCoCond, this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        public void ddlAccWaCoCondOpPoint_SelectedIndexChanged(CalculationBase calc, string sel)
        {
            // Condenser operating point: the shared pattern plus a list and block refresh after
            // Calculate.
            var accWaCoCond = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accWaCoCond != null && sel != null)
            {
                this._accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Value = sel;
                enAccOpPoints newPoint = Converter.OpPoint(sel);
                if (newPoint != accWaCoCond.SelectedOpPoint)
                {
                    accWaCoCond.SelectedOpPoint = newPoint;
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList(false);
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                    {
                        FireInspectEvent(calc, accWaCoCond, this._accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                    }
                }
            }
        }

        // General options (IQS)
        private void BuildOptionList(GeneralOptions opts, CalculationBase calc)
        {
            // Turns each row of the calculation's option list for the current compressor type into
            // an input DTO: "cb" rows become checkboxes, "dd" rows dropdowns, "tt" rows plain text
            // whose Id is the title token. Rows of any other type are skipped, and labels come
            // from each row's title token.
            _accessoryInputsDto.trAccOpt.tdAccOpt.tdAccOptList.Clear();
            AccOptionsResultList optionsList = calc.GetAccOptionsList(calc.Input.ComprType);

            foreach (AccOptionsResultList.datarow option in optionsList.Data)
            {
                switch (option.type)
                {
                    case "cb": // Checkbox
                        var cb = new AccessoryInputDto { Type = InputTypes.CheckBox.ToString() };
                        cb.Id = option.id;
                        cb.Text = Tordalio.DataBase.Token(option.title, calc.Options.Lang);
                        // SetCheckboxValue sets Enabled from the coded value, but the next line
                        // overwrites it with option.enabled, so only its Value survives.
                        SetCheckboxValue(cb, option);
                        cb.Enabled = option.enabled;
                        _accessoryInputsDto.trAccOpt.tdAccOpt.tdAccOptList.Add(cb);
                        break;
                    case "dd": // Dropdown
                        var dd = new AccessoryInputDto { Type = InputTypes.Select.ToString() };
                        dd.Id = option.id;
                        dd.Enabled = option.enabled;
                        SetDropDownValue(dd, option);
                        dd.Text = Tordalio.DataBase.Token(option.title, calc.Options.Lang);
                        _accessoryInputsDto.trAccOpt.tdAccOpt.tdAccOptList.Add(dd);
                        break;
                    case "tt": // Text
                        // Text rows carry no Enabled or Value, and UpdateAccessoryInput ignores
                        // any entry whose Type is Text.
                        var tt = new AccessoryInputDto { Id = option.title, Type = InputTypes.Text.ToString() };
                        tt.Text = Tordalio.DataBase.Token(option.title, calc.Options.Lang);
                        _accessoryInputsDto.trAccOpt.tdAccOpt.tdAccOptList.Add(tt);
                        break;
                }
            }
        }

        public void BtnInspectOpt_Click(CalculationBase? calc)
        {
            // Shows the general-options result. Acc_Kind is set on the options' own Calculation
            // input, and FireInspectEvent gets a null compressor, so calc.Output's result list is
            // cleared and not refilled while image and LastViewedAccResult are updated.
            if (calc != null)
            {
                var accGopt = calc.GetAccessoryType<GeneralOptions>(false);
                if (accGopt != null)
                {
                    this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();
                    accGopt.Calculation.Input.Acc_Kind = enAccKind.GeneralOptions;
                    // The event args object is built only to pass its accessory and compressor
                    // fields on to FireInspectEvent.
                    var e = new UcAccBlockService.ResultEventArgs(accGopt, null);
                    FireInspectEvent(calc, e.accessory, e.compr);
                }
            }
        }

        private void SetCheckboxValue(AccessoryInputDto cb, AccOptionsResultList.datarow opt)
        {
            // Maps the option's numeric code to checked and enabled: 0 unchecked, 1 checked, 3
            // unchecked and locked, 2 checked and locked. Any other code leaves both at the DTO's
            // defaults.
            switch(opt.value)
            {
                case 0: // false
                    cb.Value = false;
                    cb.Enabled = true;
                    break;
                case 1: // true
                    cb.Value = true;
                    cb.Enabled = true;
                    break;
                case 3: // disabled - false
                    cb.Value = false;
                    cb.Enabled = false;
                    break;
                case 2: // disabled - true
                    cb.Value = true;
                    cb.Enabled = false;
                    break;
            }
        }

        private void SetDropDownValue(AccessoryInputDto dd, AccOptionsResultList.datarow opt)
        {
            // Every dropdown entry uses the same string for Text and Value.
            dd.Items = opt.dropDownList.Select(item => new AccessorySelectItem { Text = item.ToString(), Value = item.ToString() }).ToList();
            // Value is set only when the current value is among the entries. Example: entries 10,
            // 20, 30 with value 20 give Value "20"; value 25 leaves Value unset.
            int i = opt.dropDownList.IndexOf(opt.value);
            if (i != -1)
            {
                dd.Value = opt.value.ToString();
            }
        }

        public void ddlAccOpt_SelectedIndexChanged(CalculationBase calc, string dropdownId, int value)
        {
            // Passes the option id and new integer to the model, then shows the options again.
            // Without general options only the re-inspect call runs, and it then does nothing.
            var accGopt = calc.GetAccessoryType<GeneralOptions>(false);
            accGopt?.OptionChanged(dropdownId, value);
            this.BtnInspectOpt_Click(calc);
        }

        public void cbAccOpt_CheckedChanged(CalculationBase calc, string checkboxId, bool value)
        {
            // Checkbox options reach the model as 1 for checked and 0 for unchecked.
            var accGopt = calc.GetAccessoryType<GeneralOptions>(false);
            accGopt?.OptionChanged(checkboxId, value? 1 : 0);
            this.BtnInspectOpt_Click(calc);
        }

        public void ChkAccOpt_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            // Switches the whole options package. TechData_SelectedType is cleared only when the
            // accessory exists, but the re-inspect always runs.
            var accGopt = calc.GetAccessoryType<GeneralOptions>(false);
            if (accGopt != null)
            {
                accGopt.Enabled = value ?? (bool?)this._accessoryInputsDto.trAccOpt.chkAccOpt.Value ?? false;
                this._accessoryInputsDto.trAccOpt.chkAccOpt.Value = accGopt.Enabled;
                calc.Input.TechData_SelectedType = string.Empty;
            }
            this.BtnInspectOpt_Click(calc);
        }
        
        public void ucAccParts_InspectEvent(CalculationBase calc, UcAccBlockService.UcAccBlock ucAccBlock)
        {
            // Inspect for any block passed in directly: same steps as the six typed handlers, and
            // it needs at least one compressor on the block's accessory.
            if (ucAccBlock.Accessory != null)
            {
                this._accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();
                calc.Input.Acc_Kind = ucAccBlock.Accessory.Type;
                FireInspectEvent(calc, ucAccBlock.Accessory, ucAccBlock.Accessory.Compressors[0]);
            }
        }

        public void FireInspectEvent(CalculationBase calc, AccessoryBase accessory, AccessoryCompressor compr)
        {
            // Moves an accessory's computed result into calc.Output.AccRes and marks it as last
            // viewed. A null accessory does nothing at all.
            if (accessory != null)
            {
                // The image key is the Type of the first combined result, or empty when there is
                // none.
                var firstResult = accessory.CombiResult.FirstOrDefault();
                string type = string.Empty;
                if (firstResult?.Type != null)
                {
                    type = firstResult.Type;
                }

                // General options always use their own fixed image key, whatever their combined
                // results hold.
                if (accessory.Type == enAccKind.GeneralOptions)
                {
                    // this is for the option with image etc.
                    type = "CM-RC-02";
                }

                var img = calc.GetAccessoryImg(type);
                // A null or empty image name gives an empty URL; otherwise it is BaseUrl followed
                // by "img/products/" and the name.
                this._accessoryInputsDto.AccessoryImg = string.IsNullOrEmpty(img) ? string.Empty : UrlHelper.BaseUrl + "img/products/" + img;
                // AND update result view:
                calc.Output.AccRes.ResList.Clear();
                // The result list is cleared above either way and refilled only when a compressor
                // is given. With a null compressor, Error, ErrorText and hints keep their earlier
                // values.
                if (compr != null)
                {
                    calc.Output.AccRes.ResList.AddRange(accessory.CombiResult);
                    calc.Output.AccRes.Error = 0;
                    calc.Output.AccRes.ErrorText = "";
                    // Fehlermeldungen
                    if (accessory.CombiError.Count > 0)
                    {
                        // Any error sets Error to -1 and appends each message followed by CR LF.
                        // Example: errors "A" and "B" give ErrorText "A\r\nB\r\n".
                        calc.Output.AccRes.Error = -1;
                        foreach (string s in accessory.CombiError)
                        {
                            calc.Output.AccRes.ErrorText += s + "\r\n";
                        }
                    }
                    // Hints are cleared and copied one by one, so the output never shows hints
                    // from an earlier accessory.
                    calc.Output.AccRes.HintText.Clear();
                    if (accessory.CombiHint.Count > 0)
                    {
                        foreach (string s in accessory.CombiHint)
                        {
                            calc.Output.AccRes.HintText.Add(s);
                        }
                    }

                    // The preset list and result matrix are rebuilt from the new output, and only
                    // when a compressor was given.
                    calc.GetPresetList();
                    calc.GetResultMatrixAcc();
                }
                // Written even without a compressor. A later GenerateAccessoryInputsDto compares
                // against this type when choosing the block to show, unless the session supplies a
                // stored kind.
                calc.LastViewedAccResult = accessory.Type;
            }
        }

        public async Task<AccessoryInputsDto> UpdateAccessoryInput(CalculationBase calc, AccessoryInputsDto accessoryInputsDto, List<KeyValuePair<string, object?>> keyValues)
        {
            // Applies client edits in list order; each key names a control and goes to its
            // handler, so later entries see the model state earlier ones produced. Handlers change
            // the service's own DTO, while the block keys act on the accessoryInputsDto parameter;
            // general-option keys replace the local reference with the regenerated service DTO. A
            // fresh tab list is attached before returning.
            foreach (KeyValuePair<string, object?> kvp in keyValues)
            {
                string key = kvp.Key;
                object? value = kvp.Value;
                switch (key)
                {
                    case "chkAccMotCpl":
                        // Booleans are read by turning the value into a JSON document and
                        // deserializing it as bool; a JSON value other than true or false throws.
                        bool enabled = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccMotCpl_CheckedChanged(calc, enabled);
                        break;

                    case "ddlAccMotCplProtCl":
                        // Dropdown values are passed on as their ToString text, the enum name the
                        // dropdown was filled with.
                        this.ddlAccMotCplProtCl_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "ddlAccMotCplEfficCl":
                        this.ddlAccMotCplEfficCl_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "ddlAccMotCplOpPoint":
                        this.ddlAccMotCplOpPoint_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "chkAccOilCool":
                        bool chkAccOilCool = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccOilCool_CheckedChanged(calc, chkAccOilCool);
                        break;

                    case "ddlAccOilCoolType":
                        this.ddlAccOilCoolType_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "edAccOilCoolTemp":
                        // Numeric edits: a null value becomes NaN, which the handler then stores,
                        // since NaN differs from every model value.
                        double edAccOilCoolTemp = double.NaN;
                        if (value != null)
                        {
                            edAccOilCoolTemp = Convert.ToDouble(value.ToJsonDocument().Deserialize(typeof(double)));
                        }
                        this.edAccOilCoolTemp_TextChanged(calc, edAccOilCoolTemp);
                        break;

                    case "edAccOilCoolWaterTempDiff":
                        double edAccOilCoolWaterTempDiff = double.NaN;
                        if (value != null)
                        {
                            edAccOilCoolWaterTempDiff = Convert.ToDouble(value.ToJsonDocument().Deserialize(typeof(double)));
                        }
                        this.edAccOilCoolWaterTempDiff_TextChanged(calc, edAccOilCoolWaterTempDiff);
                        break;

                    case "chkAccOilCoolCompound":
                        bool chkAccOilCoolCompound = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccOilCoolCompound_CheckedChanged(calc, chkAccOilCoolCompound);
                        break;

                    case "ddlAccOilCoolOpPoint":
                        this.ddlAccOilCoolOpPoint_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "ddlAccOilCoolWaterTempDiff":
                        this.ddlAccOilCoolWaterTempDiff_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "ddlAccOilCoolSeries":
                        this.ddlAccOilCoolSeries_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "chkAccOilCoolInclOldTypes":
                        bool chkAccOilCoolInclOldTypes = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccOilCoolInclOldTypes_CheckedChanged(calc, chkAccOilCoolInclOldTypes);
                        break;

                    case "chkAccEFI":
                        bool chkAccEFI = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccEFI_CheckedChanged(calc, chkAccEFI);
                        break;

                    case "ddlAccEFIOpPoint":
                        this.ddlAccEFIOpPoint_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "ddlAccEFIProtCl":
                        this.ddlAccEFIProtCl_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "chkAccInclOldTypes":
                        bool chkAccInclOldTypes = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccInclOldTypes_CheckedChanged(calc, chkAccInclOldTypes);
                        break;

                    case "tbAmbTempEFI":
                        double tbAmbTempEFI = double.NaN;
                        if (value != null)
                        {
                            tbAmbTempEFI = Convert.ToDouble(value.ToJsonDocument().Deserialize(typeof(double)));
                        }
                        this.tbAmbTempEFI_TextChanged(calc, tbAmbTempEFI);
                        break;

                    case "tbSeaHeightEFI":
                        double tbSeaHeightEFI = double.NaN;
                        if (value != null)
                        {
                            tbSeaHeightEFI = Convert.ToDouble(value.ToJsonDocument().Deserialize(typeof(double)));
                        }
                        this.tbSeaHeightEFI_TextChanged(calc, tbSeaHeightEFI);
                        break;

                    case "chkAccLiqRec":
                        bool chkAccLiqRec = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccLiqRec_CheckedChanged(calc, chkAccLiqRec);
                        break;

                    case "ddlAccLiqRecType":
                        this.ddlAccLiqRecType_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "edAccLiqRecCap":
                        double edAccLiqRecCap = double.NaN;
                        if (value != null)
                        {
                            edAccLiqRecCap = Convert.ToDouble(value.ToJsonDocument().Deserialize(typeof(double)));
                        }
                        this.edAccLiqRecCap_TextChanged(calc, edAccLiqRecCap);
                        break;

                    case "chkAccLiqRecCompound":
                        bool chkAccLiqRecCompound = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccLiqRecCompound_CheckedChanged(calc, chkAccLiqRecCompound);
                        break;

                    case "ddlAccLiqRecCap":
                        this.ddlAccLiqRecCap_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "ddlAccLiqRecOpPoint":
                        this.ddlAccLiqRecOpPoint_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "chkAccOilSep":
                        bool chkAccOilSep = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccOilSep_CheckedChanged(calc, chkAccOilSep);
                        break;

                    case "ddlAccOilSepDesign":
                        this.ddlAccOilSepDesign_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "chkAccOilSepCompound":
                        bool chkAccOilSepCompound = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccOilSepCompound_CheckedChanged(calc, chkAccOilSepCompound);
                        break;

                    case "ddlAccOilSepOpPoint":
                        this.ddlAccOilSepOpPoint_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "chkAccWaCoCond":
                        bool chkAccWaCoCond = Convert.ToBoolean(value.ToJsonDocument().Deserialize(typeof(bool)));
                        this.chkAccWaCoCond_CheckedChanged(calc, chkAccWaCoCond);
                        break;

                    case "ddlAccWaCoCondSerie":
                        this.ddlAccWaCoCondSerie_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "ddlAccWaCoCondMedium":
                        this.ddlAccWaCoCondMedium_SelectedIndexChanged(calc, value.ToString());
                        break;

                    case "edAccWaCoCondConz":
                        double edAccWaCoCondConz = double.NaN;
                        if (value != null)
                        {
                            edAccWaCoCondConz = Convert.ToDouble(value.ToJsonDocument().Deserialize(typeof(double)));
                        }
                        this.edAccWaCoCondConz_TextChanged(calc, edAccWaCoCondConz);
                        break;

                    case "edAccWaCoCondWaterIn":
                        double edAccWaCoCondWaterIn = double.NaN;
                        if (value != null)
                        {
                            edAccWaCoCondWaterIn = Convert.ToDouble(value.ToJsonDocument().Deserialize(typeof(double)));
                        }
                        this.edAccWaCoCondWaterIn_TextChanged(calc, edAccWaCoCondWaterIn);
                        break;

                    case "edAccWaCoCondFoulFac":
                        double edAccWaCoCondFoulFac = double.NaN;
                        if (value != null)
                        {
                            edAccWaCoCondFoulFac = Convert.ToDouble(value.ToJsonDocument().Deserialize(typeof(double)));
                        }
                        this.edAccWaCoCondFoulFac_TextChanged(calc, edAccWaCoCondFoulFac);
                        break;


                    case "ddlAccWaCoCondOpPoint":
                        this.ddlAccWaCoCondOpPoint_SelectedIndexChanged(calc, value.ToString());
                        break;

                    // Accessory-Komponenten
                    case "UcAccBlockMotCpl":
                        // A block change arrives as a JSON object with InputIdx and SelectedIdx;
                        // JSON null skips the key. Missing properties keep the
                        // AccessorySelectInputBlockDto defaults. The block on the parameter DTO
                        // applies the choice, then the matching inspect handler runs with a
                        // BlockEventArgs as sender, as if the block had raised InspectEvent.
                        System.Text.Json.JsonElement jsonElementUcAccBlockMotCpl = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.JsonElement>(value.ToJsonDocument());
                        if (jsonElementUcAccBlockMotCpl.ValueKind == System.Text.Json.JsonValueKind.Null)
                        {
                        }
                        else
                        {
                            // Normal
                            AccessorySelectInputBlockDto SelectInputBlockUcAccBlockMotCpl = new AccessorySelectInputBlockDto();
                            if (jsonElementUcAccBlockMotCpl.TryGetProperty("InputIdx", out var doObjInputIdxUcAccBlockMotCpl))
                            {
                                // int.Parse on the element's text accepts a JSON number or a
                                // quoted integer string; "5" and 5 both give 5, while 5.0 throws
                                // FormatException.
                                SelectInputBlockUcAccBlockMotCpl.InputIdx = int.Parse(doObjInputIdxUcAccBlockMotCpl.ToString());
                            };
                            if (jsonElementUcAccBlockMotCpl.TryGetProperty("SelectedIdx", out var doObjSelectedIdxUcAccBlockMotCpl))
                            {
                                SelectInputBlockUcAccBlockMotCpl.SelectedIdx = int.Parse(doObjSelectedIdxUcAccBlockMotCpl.ToString());
                            };
                            // The selection is applied to the parameter DTO's block; the inspect
                            // handler then resets images through the service's own DTO, so both
                            // refer to one object only when the caller passed that same DTO.
                            accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.DdlAccSelectInputChanged(SelectInputBlockUcAccBlockMotCpl.InputIdx, SelectInputBlockUcAccBlockMotCpl.SelectedIdx);
                            this.UcAccBlockMotCpl_InspectEvent(new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl), null);
                        }
                        break;

                    case "UcAccBlockLiqRec":
                        System.Text.Json.JsonElement jsonElementUcAccBlockLiqRec = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.JsonElement>(value.ToJsonDocument());
                        if (jsonElementUcAccBlockLiqRec.ValueKind == System.Text.Json.JsonValueKind.Null)
                        {
                        }
                        else
                        {
                            // Normal
                            AccessorySelectInputBlockDto SelectInputBlockUcAccBlockLiqRec = new AccessorySelectInputBlockDto();
                            if (jsonElementUcAccBlockLiqRec.TryGetProperty("InputIdx", out var doObjInputIdxUcAccBlockLiqRec))
                            {
                                SelectInputBlockUcAccBlockLiqRec.InputIdx = int.Parse(doObjInputIdxUcAccBlockLiqRec.ToString());
                            };
                            if (jsonElementUcAccBlockLiqRec.TryGetProperty("SelectedIdx", out var doObjSelectedIdxUcAccBlockLiqRec))
                            {
                                SelectInputBlockUcAccBlockLiqRec.SelectedIdx = int.Parse(doObjSelectedIdxUcAccBlockLiqRec.ToString());
                            };
                            accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.DdlAccSelectInputChanged(SelectInputBlockUcAccBlockLiqRec.InputIdx, SelectInputBlockUcAccBlockLiqRec.SelectedIdx);
                            this.UcAccBlockLiqRec_InspectEvent(new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec), null);
                        }
                        break;

                    case "UcAccBlockEFI":
                        System.Text.Json.JsonElement jsonElementUcAccBlockEFI = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.JsonElement>(value.ToJsonDocument());
                        if (jsonElementUcAccBlockEFI.ValueKind == System.Text.Json.JsonValueKind.Null)
                        {
                        }
                        else
                        {
                            // Normal
                            AccessorySelectInputBlockDto SelectInputBlockUcAccBlockEFI = new AccessorySelectInputBlockDto();
                            if (jsonElementUcAccBlockEFI.TryGetProperty("InputIdx", out var doObjInputIdxUcAccBlockEFI))
                            {
                                SelectInputBlockUcAccBlockEFI.InputIdx = int.Parse(doObjInputIdxUcAccBlockEFI.ToString());
                            };
                            if (jsonElementUcAccBlockEFI.TryGetProperty("SelectedIdx", out var doObjSelectedIdxUcAccBlockEFI))
                            {
                                SelectInputBlockUcAccBlockEFI.SelectedIdx = int.Parse(doObjSelectedIdxUcAccBlockEFI.ToString());
                            };
                            accessoryInputsDto.trAccEFI.UcAccBlockEFI.DdlAccSelectInputChanged(SelectInputBlockUcAccBlockEFI.InputIdx, SelectInputBlockUcAccBlockEFI.SelectedIdx);
                            this.UcAccBlockEFI_InspectEvent(new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccEFI.UcAccBlockEFI), null);
                        }
                        break;

                    case "UcAccBlockOilSep":
                        System.Text.Json.JsonElement jsonElementUcAccBlockOilSep = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.JsonElement>(value.ToJsonDocument());
                        if (jsonElementUcAccBlockOilSep.ValueKind == System.Text.Json.JsonValueKind.Null)
                        {
                        }
                        else
                        {
                            // Normal
                            AccessorySelectInputBlockDto SelectInputBlockUcAccBlockOilSep = new AccessorySelectInputBlockDto();
                            if (jsonElementUcAccBlockOilSep.TryGetProperty("InputIdx", out var doObjInputIdxUcAccBlockOilSep))
                            {
                                SelectInputBlockUcAccBlockOilSep.InputIdx = int.Parse(doObjInputIdxUcAccBlockOilSep.ToString());
                            };
                            if (jsonElementUcAccBlockOilSep.TryGetProperty("SelectedIdx", out var doObjSelectedIdxUcAccBlockOilSep))
                            {
                                SelectInputBlockUcAccBlockOilSep.SelectedIdx = int.Parse(doObjSelectedIdxUcAccBlockOilSep.ToString());
                            };
                            accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.DdlAccSelectInputChanged(SelectInputBlockUcAccBlockOilSep.InputIdx, SelectInputBlockUcAccBlockOilSep.SelectedIdx);
                            this.UcAccBlockOilSep_InspectEvent(new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccOilSep.UcAccBlockOilSep), null);
                        }
                        break;

                    case "UcAccBlockWaCoCond":
                        System.Text.Json.JsonElement jsonElementUcAccBlockWaCoCond = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.JsonElement>(value.ToJsonDocument());
                        if (jsonElementUcAccBlockWaCoCond.ValueKind == System.Text.Json.JsonValueKind.Null)
                        {
                        }
                        else
                        {
                            // Normal
                            AccessorySelectInputBlockDto SelectInputBlockUcAccBlockWaCoCond = new AccessorySelectInputBlockDto();
                            if (jsonElementUcAccBlockWaCoCond.TryGetProperty("InputIdx", out var doObjInputIdxWaCoCond))
                            {
                                SelectInputBlockUcAccBlockWaCoCond.InputIdx = int.Parse(doObjInputIdxWaCoCond.ToString());
                            };
                            if (jsonElementUcAccBlockWaCoCond.TryGetProperty("SelectedIdx", out var doObjSelectedIdxWaCoCond))
                            {
                                SelectInputBlockUcAccBlockWaCoCond.SelectedIdx = int.Parse(doObjSelectedIdxWaCoCond.ToString());
                            };
                            accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.DdlAccSelectInputChanged(SelectInputBlockUcAccBlockWaCoCond.InputIdx, SelectInputBlockUcAccBlockWaCoCond.SelectedIdx);
                            this.UcAccBlockWaCoCond_InspectEvent(new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond), null);
                        }
                        break;

                    // General Options
                    case "chkAccOpt":
                        // The value is deserialized as an AccessoryInputDto. System.Text.Json
                        // stores its object-typed Value as a JsonElement; anything else skips the
                        // key. GetBoolean throws unless the element is true or false.
                        var chkAccOptDeserialized = System.Text.Json.JsonSerializer.Deserialize(value.ToJsonDocument(), typeof(AccessoryInputDto));
                        AccessoryInputDto? chkAccOpt = chkAccOptDeserialized as AccessoryInputDto;
                        if (chkAccOpt == null)
                        {
                            continue;
                        }
                        else
                        {
                            value = chkAccOpt.Value;
                            if (!(value is System.Text.Json.JsonElement))
                            {
                                continue;
                            }
                            System.Text.Json.JsonElement j = (System.Text.Json.JsonElement)value;
                            bool optAccChecked = Convert.ToBoolean(j.GetBoolean());
                            this.ChkAccOpt_CheckedChanged(calc, optAccChecked);
                            // The whole DTO is regenerated after the package toggle, and the local
                            // reference now points at the service's own DTO for the rest of the
                            // loop.
                            accessoryInputsDto = await this.GenerateAccessoryInputsDto(calc);
                        }
                        break;
                    // Switches which block's result is shown; the string must match one of
                    // AccessoryResultDetails's case names, and any other string does nothing.
                    case "enAccKind":
                        // IQS - clicking on Const.Modules
                        this.AccessoryResultDetails(calc, value.ToString(), accessoryInputsDto);
                        break;

                    default:
                        // Oil-cooler block keys are matched by substring, so any key containing
                        // "UcAccBlockOilCool" lands here; the other block keys must match exactly.
                        if (key.Contains("UcAccBlockOilCool"))
                        {
                            System.Text.Json.JsonElement jsonElementUcAccBlockOilCool = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.JsonElement>(value.ToJsonDocument());
                            if (jsonElementUcAccBlockOilCool.ValueKind == System.Text.Json.JsonValueKind.Null)
                            {
                            }
                            else
                            {
                                // Normal
                                AccessorySelectInputBlockDto SelectInputBlockUcAccBlockOilCool = new AccessorySelectInputBlockDto();
                                if (jsonElementUcAccBlockOilCool.TryGetProperty("InputIdx", out var doObjInputIdxUcAccBlockOilCool))
                                {
                                    SelectInputBlockUcAccBlockOilCool.InputIdx = int.Parse(doObjInputIdxUcAccBlockOilCool.ToString());
                                };
                                if (jsonElementUcAccBlockOilCool.TryGetProperty("SelectedIdx", out var doObjSelectedIdxUcAccBlockOilCool))
                                {
                                    SelectInputBlockUcAccBlockOilCool.SelectedIdx = int.Parse(doObjSelectedIdxUcAccBlockOilCool.ToString());
                                };
                                accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.DdlAccSelectInputChanged(SelectInputBlockUcAccBlockOilCool.InputIdx, SelectInputBlockUcAccBlockOilCool.SelectedIdx);
                                this.UcAccBlockOilCool_InspectEvent(new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccOilCool.UcAccBlockOilCool), null);
                            }
                            break;
                        }

                        // MSEW_OptID`20 - hier kommt der ganz normale Junk!!!
                        var resultDeserialized = System.Text.Json.JsonSerializer.Deserialize(value.ToJsonDocument(), typeof(AccessoryInputDto));
                        // Remaining keys are general-option entries deserialized as
                        // AccessoryInputDto. Type picks "CheckBox" or "Select", the InputTypes
                        // names BuildOptionList wrote; any other Type, such as Text, is ignored.
                        AccessoryInputDto? result = resultDeserialized as AccessoryInputDto;
                        if (result == null)
                        {
                            continue;
                        }
                        else
                        {
                            // A checkbox entry needs an Id and a JSON boolean Value; the options
                            // are then changed and the whole DTO regenerated.
                            if (result.Type == "CheckBox")
                            {
                                if (result.Id == null)
                                {
                                    continue;
                                }
                                else
                                {
                                    value = result.Value;
                                    if (!(value is System.Text.Json.JsonElement))
                                    {
                                        continue;
                                    }
                                    System.Text.Json.JsonElement j = (System.Text.Json.JsonElement)value;
                                    this.cbAccOpt_CheckedChanged(calc, result.Id, j.GetBoolean());
                                    accessoryInputsDto = await this.GenerateAccessoryInputsDto(calc);
                                }
                            }
                            else if (result.Type == "Select")
                            {
                                value = result.Value;
                                if (!(value is System.Text.Json.JsonElement))
                                {
                                    continue;
                                }
                                System.Text.Json.JsonElement j = (System.Text.Json.JsonElement)value;
                                // The select's value must be a JSON string holding an integer,
                                // e.g. "20" gives 20. GetString throws on a number element, and a
                                // non-numeric string or a missing Id skips the entry.
                                string strValue = j.GetString();
                                int intValue;
                                if (result.Id != null && int.TryParse(strValue, out intValue))
                                {
                                    this.ddlAccOpt_SelectedIndexChanged(calc, result.Id, intValue);
                                    accessoryInputsDto = await this.GenerateAccessoryInputsDto(calc);
                                }
                            }
                        }
                        break;
                }
            }

            // Tabs are computed once after all keys, from the Acc_Kind and module the edits left
            // behind.
            accessoryInputsDto.AccessoryTabs = GetAccessoriesTabs(calc);

            return accessoryInputsDto;
        }

        private List<TabDto> GetAccessoriesTabs(CalculationBase calc)
        {
            // Builds the five result tabs with localized labels.
            UserData ud = calc.User;
            enLanguage lang = calc.Options.Lang;
            string limitsTabName = DataBase.Token("WEB_Limits", lang);
            List<TabDto> tabsToDisplay = new List<TabDto>()
            {
                new TabDto("results", DataBase.Token("PAR_Res", lang)),
                new TabDto("limits", limitsTabName),
                new TabDto("techData", DataBase.Token("Dat_TDat", lang)),
                new TabDto("dimensions", DataBase.Token("WEB_Dimensions", lang)),
                new TabDto("documentation", DataBase.Token("PAR_Doku", lang)),
            };
            // && binds tighter than ||, so the limits tab is hidden when accessory mode is on with
            // any kind except the frequency inverter, or on BOARD_TwinFeed or UP_EVI in any mode.
            // Example: ModeACC true with Acc_Kind the inverter on another module keeps Limits
            // visible.
            bool IQS = calc.Input.ModeACC && calc.Input.Acc_Kind != enAccKind.ExtFrequInverter || calc.Input.ModulID == enModul.BOARD_TwinFeed || calc.Input.ModulID == enModul.UP_EVI;
            if (IQS)
            {
                // The tab is found by comparing Name with the localized limits label; First throws
                // when no tab matches.
                TabDto limitsTab = tabsToDisplay.First(x => x.Name == limitsTabName);
                limitsTab.Visible = false;
            }

            return tabsToDisplay;
        }

        public void AccessoryResultDetails(CalculationBase calc, string resultView, AccessoryInputsDto accessoryInputsDto)
        {
            // Maps a kind name to its block. The block is inspected, all six displayed-result
            // flags cleared and this block's flag set, so later handlers and DoCalculation treat
            // it as shown. Two names lead to the liquid receiver and two to the oil cooler.
            // "GeneralOptions" shows the options without touching the flags; unknown names do
            // nothing.
            switch (resultView)
            {
                case "LiqReceiverHoriz":
                case "LiqReceiverVert":
                    accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Inspect(calc);
                    this.ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult = true;
                    break;
                case "MotorCoupl":
                    accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Inspect(calc);
                    this.ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult = true;
                    break;
                case "OilSepar":
                    accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Inspect(calc);
                    this.ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult = true;
                    break;
                case "OilCoolerAir":
                case "OilCoolerWater":
                    accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Inspect(calc);
                    this.ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult= true;
                    break;
                case "WaterCooledCondenser":
                    accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Inspect(calc);
                    this.ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult = true;
                    break;
                case "ExtFrequInverter":
                    accessoryInputsDto.trAccEFI.UcAccBlockEFI.Inspect(calc);
                    this.ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult = true;
                    break;
                case "GeneralOptions":
                    this.BtnInspectOpt_Click(calc);
                    break;
                default:
                    break;
            }
        }
    }
}
