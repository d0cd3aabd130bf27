/*
 * Builds and maintains the accessory page of a calculation inside one shared AccessoryInputsDto.
 * That page holds localized labels, dropdown items, enabled and visible flags, and a result block
 * for each of six accessories plus a list of general options. GenerateAccessoryInputsDto lays out
 * the whole page, picks the block whose results are shown first and ends with LanguageChanged,
 * which refills the option dropdowns. UpdateAccessoryInput then sends each changed key to its
 * control handler. A handler writes the new value into the DTO and the accessory, runs Calculate
 * and UpdateResult, and, when that block is the one on display, calls FireInspectEvent.
 * FireInspectEvent copies the accessory's combined results, errors and hints into
 * calc.Output.AccRes and records LastViewedAccResult.
 */
using Tordalio;
using Tordalio.Accessories;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using DRATAREN.Utils;
using Json.More;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using static DRATAREN.Services.UcAccBlockService;

namespace DRATAREN.Services
{
    /// <summary>
    /// Service for managing accessory-related operations.
    /// </summary>
    public class AccessoryService : IAccessoryService, IDisposable
    {
        /// <summary>
        /// Source of the pending accessory updates that GenerateAccessoryInputsDto reads. Whether
        /// that list is empty decides whether accessory settings are reset, and its "enAccKind"
        /// entry names the result to show.
        /// </summary>
        private readonly ISessionService _sessionService;
        /// <summary>
        /// The one DTO that every method here reads and writes. It starts as a fresh instance whose
        /// blocks the constructor subscribes to, and SetAccessoryInputs can replace it.
        /// GenerateAccessoryInputsDto returns this same object rather than a copy.
        /// </summary>
        private AccessoryInputsDto _accessoryInputsDto { get; set; } = new();

        /// <summary>
        /// Initializes a new instance of the AccessoryService class.
        /// </summary>
        /// <param name="sessionService">The session service to get data and settings from.</param>

        public AccessoryService(ISessionService sessionService)
        {
            // The six handlers are attached to the blocks of the default DTO created by the field
            // initializer. A DTO stored later through SetAccessoryInputs brings its own block
            // objects, which these subscriptions do not reach.
            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.InspectEvent += UcAccBlockMotCpl_InspectEvent;
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.InspectEvent += UcAccBlockLiqRec_InspectEvent;
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.InspectEvent += UcAccBlockEFI_InspectEvent;
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.InspectEvent += UcAccBlockOilCool_InspectEvent;
            _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.InspectEvent += UcAccBlockOilSep_InspectEvent;
            _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.InspectEvent += UcAccBlockWaCoCond_InspectEvent;
            _sessionService = sessionService;
        }

        /// <summary>
        ///     Unsubscribes from the inspect events of the accessory blocks.
        /// </summary>
        public void Dispose()
        {
            // Detaches the same six handlers, in the same order, from the blocks reachable through
            // whichever DTO is stored when Dispose runs.
            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.InspectEvent -= UcAccBlockMotCpl_InspectEvent;
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.InspectEvent -= UcAccBlockLiqRec_InspectEvent;
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.InspectEvent -= UcAccBlockEFI_InspectEvent;
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.InspectEvent -= UcAccBlockOilCool_InspectEvent;
            _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.InspectEvent -= UcAccBlockOilSep_InspectEvent;
            _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.InspectEvent -= UcAccBlockWaCoCond_InspectEvent;
        }

        /// <summary>
        ///     Handles the InspectEvent of the motor coupling block.
        /// </summary>
        /// <param name="sender">
        ///     <see cref="UcAccBlockService.BlockEventArgs" />
        ///     instance containing the event data.
        /// </param>
        /// <param name="e">Not used.</param>
        public void UcAccBlockMotCpl_InspectEvent(object sender, EventArgs e)
        {
            // The event data arrives in sender rather than in e. A null sender returns quietly,
            // and any sender that is not a BlockEventArgs makes the cast below throw
            // InvalidCastException.
            if (sender == null)
                return;
            var args = (BlockEventArgs)sender;
            // calc and the block are read out of the args first, so each guard below can bail out
            // before anything is changed.
            CalculationBase calc = args.calc;
            UcAccBlock blockAcc = args.ucAccBlock;

            // Each of the next guards returns without touching the DTO or calc.Output: no
            // calculation, no motor coupling in the calculation, or a block that carries no
            // accessory.
            if (calc == null) return;

            MotorCoupling accessory1 = calc.GetAccessoryType<MotorCoupling>(false);
            if (accessory1 == null) return;

            if (blockAcc?.Accessory is null) return;

            // Inspect images are cleared on the motor coupling block before a new result is shown.
            // The other five inspect handlers clear them on this same block.
            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();

            // Compressors is a List (Initialize calls ForEach on it), so index 0 needs at least
            // one entry; on an empty list the indexer throws ArgumentOutOfRangeException.
            AccessoryCompressor? comp1 = accessory1.Compressors[0];

            // Acc_Kind is taken from the accessory held by the block, while the results that
            // FireInspectEvent copies come from accessory1, which was looked up in calc.
            calc.Input.Acc_Kind = blockAcc.Accessory.Type;
            // When comp1 is not null, FireInspectEvent copies accessory1's combined results,
            // errors and hints into calc.Output.AccRes. In either case it sets LastViewedAccResult
            // to accessory1.Type.
            FireInspectEvent(calc, accessory1, comp1);
        }

        /// <summary>
        /// Inspect handler for the liquid receiver block, reached through the InspectEvent
        /// subscription or directly from UpdateAccessoryInput. It runs the same guard, reset and
        /// fire sequence as the motor coupling handler, with the LiquidReceiver from calc.
        /// </summary>
        public void UcAccBlockLiqRec_InspectEvent(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            // The cast needs sender to be a BlockEventArgs, which is how UpdateAccessoryInput
            // builds it when it calls this handler directly.
            var args = (BlockEventArgs)sender;
            CalculationBase calc = args.calc;
            UcAccBlockService.UcAccBlock blockAcc = args.ucAccBlock;

            if (calc == null) return;
            // A calculation without a liquid receiver ends the handler here, before any image is
            // reset.
            LiquidReceiver accessory1 = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accessory1 == null) return;

            if (blockAcc?.Accessory is null) return;

            // The reset goes through the motor coupling block even though this is the liquid
            // receiver handler.
            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();

            // Index 0 means the first compressor; the receiver's compressor list must not be
            // empty.
            AccessoryCompressor? comp1 = accessory1.Compressors[0];

            // Setting Acc_Kind before firing means GetAccessoriesTabs, which runs later in
            // UpdateAccessoryInput, decides the limits tab from this receiver's kind.
            calc.Input.Acc_Kind = blockAcc.Accessory.Type;
            FireInspectEvent(calc, accessory1, comp1);
        }

        /// <summary>
        /// Inspect handler for the external frequency inverter block, with the same flow as the
        /// other block handlers, using the ExtFrequInverter from calc.
        /// </summary>
        public void UcAccBlockEFI_InspectEvent(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            var args = (BlockEventArgs)sender;
            CalculationBase calc = args.calc;
            UcAccBlockService.UcAccBlock blockAcc = args.ucAccBlock;

            if (calc == null) return;

            // The inverter is looked up fresh in calc on every event rather than read from the
            // block, so the results always come from the calculation's own instance.
            ExtFrequInverter accessory1 = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accessory1 == null) return;

            if (blockAcc?.Accessory is null) return;

            // Images are reset through the motor coupling block here as well.
            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();

            AccessoryCompressor? comp1 = accessory1.Compressors[0];

            // When this kind is ExtFrequInverter, the condition in GetAccessoriesTabs takes its
            // ModeACC branch as false, so the limits tab stays visible unless the module is WV or
            // SQD.
            calc.Input.Acc_Kind = blockAcc.Accessory.Type;
            FireInspectEvent(calc, accessory1, comp1);
        }

        /// <summary>
        /// Inspect handler for the oil cooler block. It follows the same guard, reset and fire
        /// steps, with the OilCooler from calc.
        /// </summary>
        public void UcAccBlockOilCool_InspectEvent(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            var args = (BlockEventArgs)sender;
            CalculationBase calc = args.calc;
            UcAccBlockService.UcAccBlock blockAcc = args.ucAccBlock;

            if (calc == null) return;
            // Returns when the calculation has no oil cooler, even if the block itself still holds
            // an accessory.
            OilCooler accessory1 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory1 == null) return;

            if (blockAcc?.Accessory is null) return;

            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();

            // The first compressor is passed on; a null element would make FireInspectEvent skip
            // copying results.
            AccessoryCompressor? comp1 = accessory1.Compressors[0];

            // Acc_Kind also drives ToggleVisibilityForOilCoolerInputs through LanguageChanged, so
            // inspecting the water variant there shows the water inputs.
            calc.Input.Acc_Kind = blockAcc.Accessory.Type;
            FireInspectEvent(calc, accessory1, comp1);
        }

        /// <summary>
        /// Inspect handler for the oil separator block, using the OilSeparator from calc, with the
        /// same flow as the other block handlers.
        /// </summary>
        public void UcAccBlockOilSep_InspectEvent(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            var args = (BlockEventArgs)sender;
            CalculationBase calc = args.calc;
            UcAccBlockService.UcAccBlock blockAcc = args.ucAccBlock;

            if (calc == null) return;
            // Without an oil separator in the calculation nothing happens.
            OilSeparator accessory1 = calc.GetAccessoryType<OilSeparator>(false);
            if (accessory1 == null) return;

            if (blockAcc?.Accessory is null) return;

            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();

            // The compressor list must hold at least one entry for index 0.
            AccessoryCompressor? comp1 = accessory1.Compressors[0];

            // The block's accessory type, not the separator from calc, decides Acc_Kind.
            calc.Input.Acc_Kind = blockAcc.Accessory.Type;
            FireInspectEvent(calc, accessory1, comp1);
        }

        /// <summary>
        /// Inspect handler for the water-cooled condenser block, using the WaterCooledCondenser
        /// from calc.
        /// </summary>
        public void UcAccBlockWaCoCond_InspectEvent(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            var args = (BlockEventArgs)sender;
            CalculationBase calc = args.calc;
            UcAccBlockService.UcAccBlock blockAcc = args.ucAccBlock;

            if (calc == null) return;
            // Returns silently when the calculation has no condenser.
            WaterCooledCondenser accessory1 = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accessory1 == null) return;

            if (blockAcc?.Accessory is null) return;

            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();

            // As in the other handlers, index 0 needs a non-empty compressor list.
            AccessoryCompressor? comp1 = accessory1.Compressors[0];

            // Acc_Kind is set before FireInspectEvent so that the kind matches the accessory whose
            // results land in calc.Output.AccRes.
            calc.Input.Acc_Kind = blockAcc.Accessory.Type;
            FireInspectEvent(calc, accessory1, comp1);
        }

        /// <summary>
        /// Sets the accessory inputs.
        /// This method is used to pass in all the necessary data required for the Run command.
        /// </summary>
        /// <param name="accessoryInputsDto">The accessory inputs.</param>
        public void SetAccessoryInputs(AccessoryInputsDto accessoryInputsDto)
        {
            // A null argument is ignored and the current DTO stays in place. The constructor's
            // event subscriptions remain on the blocks of the DTO created at construction.
            if (accessoryInputsDto != null)
            {
                _accessoryInputsDto = accessoryInputsDto;
            }
        }

        /// <summary>
        /// Initializes the frequency inverter inputs and clears the accessory results.
        /// </summary>
        /// <param name="calc">The calculation.</param>
        public void Initialize(CalculationBase calc)
        {
            // calc is dereferenced without a check, so a null calc throws here;
            // GenerateAccessoryInputsDto calls this method only after its own null test.
            ExtFrequInverter accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accessory2 != null)
            {
                // The checkbox Value is written first because chkAccEFI_CheckedChanged, called
                // with a null value, reads the stored checkbox Value back. That call then pushes
                // the accessory's Enabled state into the block and dropdowns.
                _accessoryInputsDto.trAccEFI.chkAccEFI.Value = accessory2.Enabled;
                _accessoryInputsDto.trAccEFI.chkAccEFI.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                // Initial
                chkAccEFI_CheckedChanged(calc, null);

                // The include-old-types checkbox is editable only for protection class IP20: with
                // IP20 it is enabled, and with any other class it is disabled.
                // ddlAccEFIProtCl_SelectedIndexChanged applies the same rule.
                _accessoryInputsDto.trAccEFI.chkAccInclOldTypes.Enabled =
                    accessory2.ProtectionClass == enAccIP.IP20;
            }

            // Clears the stored result lists of every accessory in calc and of each of its
            // compressors, whether or not the accessory has a block on this page. Until Calculate
            // runs again, FireInspectEvent would therefore copy empty lists.
            calc.Accessories.ForEach(x =>
            {
                x.Compressors.ForEach(ac => { ac.ClearResult(); });
                x.CombiResult.Clear();
                x.CombiError.Clear();
                x.CombiHint.Clear();
            });
        }

        public async Task<AccessoryInputsDto> GenerateAccessoryInputsDto(CalculationBase calc)
        {

            // With no calculation, the stored DTO is returned exactly as it is, without Initialize
            // or any session read.
            if (calc == null)
                return _accessoryInputsDto;

            // Initialize runs first, so the inverter checkbox is synced and every accessory's old
            // results are cleared before the sections below recalculate.
            Initialize(calc);

            // The pending updates are read as key/value pairs; only their count and the
            // "enAccKind" entry are used in this method.
            var updatedValues = await _sessionService.GetAccessoryUpdatesAsync();

            // Reset calculation settings before each individual calculation
            if ((updatedValues).Count <= 0)
            {
                // Only an empty update list triggers ResetAccessorySettings; if any update is
                // pending, the calculation's current accessory settings are kept.
                calc.ResetAccessorySettings();
            }

            // FirstOrDefault on a list of KeyValuePair returns a default pair when the key is
            // absent, whose null Value makes lastViewr null and skips the parse below.
            var lastViewr = (updatedValues).FirstOrDefault(x => x.Key == "enAccKind")
                .Value?.ToString();

            if (!string.IsNullOrEmpty(lastViewr))
            {
                // Enum.Parse throws ArgumentException for a text that names no enAccKind member,
                // which aborts the whole method. A name such as "OilSepar" is restored into
                // LastViewedAccResult.
                calc.LastViewedAccResult = Enum.Parse<enAccKind>(lastViewr);
            }

            // uccParts1 takes the block whose accessory type equals LastViewedAccResult. uccParts2
            // takes the first visible block in section order (motor coupling, inverter, liquid
            // receiver, oil cooler, oil separator, condenser) as a fallback when nothing matches.
            UcAccBlock? uccParts1 = null;
            UcAccBlock? uccParts2 = null;

            #region MotorCoupling

            // initialize compressor selections first
            MotorCoupling? accessory1 = calc.GetAccessoryType<MotorCoupling>(false);

            // The motor coupling section is the only one that is shown whenever the accessory
            // exists; there is no IsVisible test here.
            if (accessory1 != null)
            {

                // Labels are localized with calc.Options.Lang through DataBase.Token; the same
                // token keys are reused across the sections.
                _accessoryInputsDto.trAccMotCpl.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccMotCpl.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccMotCpl.labMotor = DataBase.Token("GLOB_Motor", calc.Options.Lang);
                _accessoryInputsDto.trAccMotCpl.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);

                _accessoryInputsDto.trAccMotCpl.Title = DataBase.Token("modtitle_ACC_CP", calc.Options.Lang);

                // The block is initialized with the accessory before the checkbox handler runs,
                // because that handler calls UpdateBlock and UpdateResult on this block.
                _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Initialize(accessory1);

                // The drive type alone decides the coupling. With drive type Kupplung it is forced
                // on and the checkbox stays editable; with any other drive type it is forced off
                // and the checkbox is locked.
                if (calc.Input.DriveType == enDriveType.Kupplung)
                {
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Enabled = true;
                    accessory1.Enabled = true;
                    _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Value = true;
                    // chkAccMotCpl_CheckedChanged fires an inspect when the value is true, and
                    // FireInspectEvent overwrites LastViewedAccResult with the coupling's type.
                    // Saving and restoring it keeps the last-viewed value read from the session
                    // for the uccParts1 test below.
                    var lastViewedBeforeCpl = calc.LastViewedAccResult;
                    chkAccMotCpl_CheckedChanged(calc);
                    calc.LastViewedAccResult = lastViewedBeforeCpl;
                    _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Enabled = true;
                }
                else
                {
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Enabled = false;
                    accessory1.Enabled = false;
                    _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Value = false;
                    // With false, the handler fires an inspect only when this block already
                    // carries IsInitialDisplayedResult from an earlier call.
                    chkAccMotCpl_CheckedChanged(calc);
                    _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Enabled = false;
                }

                // The efficiency class dropdown and its label are shown only when ModulID is OS;
                // for every other module they are hidden and disabled.
                if (calc.Input.ModulID == enModulID.OS)
                {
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
                
                // Calculate runs before UpdateResult, the same order every handler uses, so the
                // block shows the freshly computed result. A block without an accessory skips
                // Calculate.
                _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Calculate();
                _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateResult();
               
                // The section is made visible even when the coupling is disabled, so the user
                // still sees it with its checkbox unchecked.
                _accessoryInputsDto.trAccMotCpl.Visible = true;
                _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                // As the first section, the coupling always fills uccParts2 when it exists. It
                // also becomes uccParts1 if the last-viewed kind equals the coupling's type.
                if (calc.LastViewedAccResult == accessory1.Type) uccParts1 = _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl;
                if (uccParts2 == null) uccParts2 = _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl;
            }
            else
            {
                // not used => hide all controls
                _accessoryInputsDto.trAccMotCpl.Visible = false;
            }

            #endregion

            #region Extern frequency converter 

            // Frequency inverter section; its labels are localized even when the section ends up
            // hidden.
            ExtFrequInverter? accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accessory2 != null)
            {
                _accessoryInputsDto.trAccEFI.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccEFI.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccEFI.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);
                _accessoryInputsDto.trAccEFI.Title = DataBase.Token("modtitle_ACC_FI", calc.Options.Lang);  

                // An accessory that reports IsVisible false hides the section and leaves both
                // candidates untouched, so a hidden block is never chosen for display.
                if (!accessory2.IsVisible)
                {
                    _accessoryInputsDto.trAccEFI.Visible = false;
                }
                else
                {
                    // The block's Enabled mirrors the accessory flag, which Initialize already
                    // synced with the EFI checkbox.
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Enabled = accessory2.Enabled;
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Initialize(accessory2);
                    // Each numeric input stores a display Text formatted with the current culture
                    // and the raw Value. For example, 25.5 becomes "25,5" under a German culture
                    // while Value stays 25.5.
                    _accessoryInputsDto.trAccEFI.tbAmbTempEFI.Text = accessory2.TempAmbient.ToString(CultureInfo.CurrentCulture);
                    _accessoryInputsDto.trAccEFI.tbAmbTempEFI.Value = accessory2.TempAmbient;
                    _accessoryInputsDto.trAccEFI.tbSeaHeightEFI.Text = accessory2.SeaHeight.ToString(CultureInfo.CurrentCulture);
                    _accessoryInputsDto.trAccEFI.tbSeaHeightEFI.Value = accessory2.SeaHeight;

                    // Recalculation happens after the block is initialized, so UpdateResult shows
                    // values for the current ambient temperature and sea height.
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();

                    _accessoryInputsDto.trAccEFI.Visible = true;
                    // Becomes the preferred block when the last viewed kind is the inverter's, and
                    // becomes the fallback if the coupling section did not set one.
                    if (calc.LastViewedAccResult == accessory2.Type) uccParts1 = _accessoryInputsDto.trAccEFI.UcAccBlockEFI;
                    if (uccParts2 == null) uccParts2 = _accessoryInputsDto.trAccEFI.UcAccBlockEFI;
                }
            }
            else
            {
                _accessoryInputsDto.trAccEFI.Visible = false;
            }

            #endregion

            #region Liquid receiver

            // Liquid receiver section; like the inverter, it is shown only when the accessory
            // reports IsVisible.
            LiquidReceiver? accessory3 = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accessory3 != null)
            {

                _accessoryInputsDto.trAccLiqRec.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccLiqRec.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccLiqRec.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);
                _accessoryInputsDto.trAccLiqRec.labDesign = DataBase.Token("PAR_Design", calc.Options.Lang);
                _accessoryInputsDto.trAccLiqRec.labMode = DataBase.Token("GLOB_Betr2", calc.Options.Lang);

                _accessoryInputsDto.trAccLiqRec.Title = DataBase.Token("modtitle_ACC_FS", calc.Options.Lang);

                if (!accessory3.IsVisible)
                {
                    _accessoryInputsDto.trAccLiqRec.Visible = false;
                }
                else
                {
                    // The block's Enabled state and the add checkbox both follow the accessory's
                    // Enabled flag.
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Enabled = accessory3.Enabled;
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Initialize(accessory3);
                    _accessoryInputsDto.trAccLiqRec.chkAccLiqRec.Value = accessory3.Enabled;
                    _accessoryInputsDto.trAccLiqRec.chkAccLiqRec.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                    // The compound checkbox is always checked and locked for the receiver;
                    // chkAccLiqRec_CheckedChanged keeps it disabled too.
                    _accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Value = true;
                    _accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Enabled = false;

                    // The capacity dropdown is rebuilt from GetOptions. The option marked Selected
                    // sets the dropdown value, unit label, edit enabling and the edit's text and
                    // value; if several are marked, the last one wins, and if none is, those
                    // fields keep their old contents.
                    var options = accessory3.GetOptions();
                    _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Items.Clear();
                    foreach (var o in options)
                    {
                        _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Items.Add(new AccessorySelectItem
                        {
                            Text = o.Text,
                            Value = o.Value.ToString()
                        });
                        if (o.Selected)
                        {
                            _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Value = o.Value.ToString();
                            // Auto disables the capacity edit and every other option enables it;
                            // for example, CoolingPower leaves the edit editable.
                            _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Enabled = o.Value == enLiquidReceiverOption.Auto ? false : true;
                            _accessoryInputsDto.trAccLiqRec.lbAccLiqRecCapUnit.Text = o.Unit;
                            _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Text =
                                accessory3.GetOption(o.Value).ToString(CultureInfo.CurrentCulture);
                            _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Value = accessory3.GetOption(o.Value);
                        };
                    }

                    // Recalculates after the option fields are filled, then refreshes the result
                    // view.
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
                    _accessoryInputsDto.trAccLiqRec.Visible = true;
                    // Same candidate rules as the earlier sections: match on the last-viewed kind,
                    // otherwise first visible.
                    if (calc.LastViewedAccResult == accessory3.Type) uccParts1 = _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec;
                    if (uccParts2 == null) uccParts2 = _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec;
                }
            }
            else
            {
                _accessoryInputsDto.trAccLiqRec.Visible = false;
            }

            #endregion

            #region Oil cooler

            // Oil cooler section; it is shown whenever the accessory exists, but its enable state
            // and calculation depend on whether calc has output results.
            OilCooler? accessory4 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory4 != null)
            {
                _accessoryInputsDto.trAccOilCool.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccOilCool.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccOilCool.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);

                _accessoryInputsDto.trAccOilCool.labDesign = DataBase.Token("PAR_Design", calc.Options.Lang);

                _accessoryInputsDto.trAccOilCool.Title = DataBase.Token("modtitle_ACC_OC", calc.Options.Lang);

                // Initialization happens before the output check, so the block is set up even when
                // no calculation has run yet.
                _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Initialize(accessory4);

                // Without output, or with an empty CalcResList, the checkbox and block keep their
                // previous state and nothing is recalculated, but the section is still made
                // visible below.
                if (calc.Output != null && calc.Output.CalcResList.Count > 0)
                {
                    // When NeedsAdditionalCooling holds, chkAccOilCool_CheckedChanged fires an
                    // inspect, which sets LastViewedAccResult to this cooler's type. The test
                    // further down then picks the oil cooler block as uccParts1.
                    if (calc.NeedsAdditionalCooling)
                    {
                        _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Enabled = true;
                        accessory4.Enabled = true;
                        _accessoryInputsDto.trAccOilCool.chkAccOilCool.Value = true;
                        chkAccOilCool_CheckedChanged(calc);
                        _accessoryInputsDto.trAccOilCool.chkAccOilCool.Enabled = true;
                        _accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Value = accessory4.CombiUse;
                        // Combined use can only be edited with more than one compressor: one
                        // compressor leaves it disabled, and two or more enable it.
                        _accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Enabled = accessory4.Compressors.Count > 1;
                        // The temperature edit takes its text in the current culture and its value
                        // from the accessory's Option.
                        _accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Text =
                            accessory4.Option.ToString(CultureInfo.CurrentCulture);
                        _accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Value = accessory4.Option;
                    }
                    else
                    {
                        // The branch where no extra cooling is needed switches the cooler off and
                        // locks its checkbox; the handler then fires an inspect only if the block
                        // was already displayed.
                        _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Enabled = false;
                        accessory4.Enabled = false;
                        _accessoryInputsDto.trAccOilCool.chkAccOilCool.Value = false;
                        chkAccOilCool_CheckedChanged(calc);
                        _accessoryInputsDto.trAccOilCool.chkAccOilCool.Enabled = false;
                    }
                    // Calculation runs in both branches but only when output results exist.
                    _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                    _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                }
                _accessoryInputsDto.trAccOilCool.Visible = true;
                _accessoryInputsDto.trAccOilCool.chkAccOilCool.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);
                // The match test reads LastViewedAccResult after the checkbox handler may have
                // changed it.
                if (calc.LastViewedAccResult == accessory4.Type) uccParts1 = _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool;
                if (uccParts2 == null) uccParts2 = _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool;
            }
            else
            {
                _accessoryInputsDto.trAccOilCool.Visible = false;
            }

            #endregion

            #region Oil separator

            // Oil separator section; it is shown whenever the accessory exists, without an
            // IsVisible test.
            OilSeparator? accessory5 = calc.GetAccessoryType<OilSeparator>(false);
            if (accessory5 != null)
            {

                _accessoryInputsDto.trAccOilSep.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccOilSep.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccOilSep.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);
                _accessoryInputsDto.trAccOilSep.labDesign = DataBase.Token("PAR_Design", calc.Options.Lang);

                _accessoryInputsDto.trAccOilSep.Title = DataBase.Token("modtitle_ACC_OA", calc.Options.Lang);

                // The block is initialized before its enabled state is copied from the accessory.
                _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Initialize(accessory5);
                _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Enabled = accessory5.Enabled;
                _accessoryInputsDto.trAccOilSep.chkAccOilSep.Value = accessory5.Enabled;
                _accessoryInputsDto.trAccOilSep.chkAccOilSep.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);

                // The compound checkbox is forced on and locked here; chkAccOilSep_CheckedChanged
                // also keeps it disabled.
                _accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Value = true;
                _accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Enabled = false;

                // The accessory is calculated first, then its own list is rebuilt, then the
                // block's list is refreshed from it, and only then is the result redrawn.
                _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Calculate();
                accessory5.UpdateAccessoryList();
                _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateAccesoryList();
                _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateResult();
                _accessoryInputsDto.trAccOilSep.Visible = true;
                // Candidate selection follows the same rules as the other sections.
                if (calc.LastViewedAccResult == accessory5.Type) uccParts1 = _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep;
                if (uccParts2 == null) uccParts2 = _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep;
            }
            else
            {
                _accessoryInputsDto.trAccOilSep.Visible = false;
            }

            #endregion

            #region Water-cooled condenser

            // Water-cooled condenser section; shown whenever the accessory exists.
            WaterCooledCondenser? accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accessory6 != null)
            {

                _accessoryInputsDto.trAccWaCoCond.labProductSelection = DataBase.Token("GROUP_ProdSelection", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labCompressor = DataBase.Token("PAR_outCompr", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labDesign = DataBase.Token("PAR_Design", calc.Options.Lang);
                // The condenser has extra labels for heat-transfer fluid, water concentration and
                // condenser output; their texts come from the token keys shown.
                _accessoryInputsDto.trAccWaCoCond.labCoolingAngent = DataBase.Token("lab_hex_heattransferfluid", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labWaterConcentration = DataBase.Token("FWV_Conc", calc.Options.Lang);
                _accessoryInputsDto.trAccWaCoCond.labCondenzer = DataBase.Token("FWV_Ausg1", calc.Options.Lang);

                _accessoryInputsDto.trAccWaCoCond.Title = DataBase.Token("modtitle_ACC_WV", calc.Options.Lang);

                // Block setup, enabled flag and checkbox follow the accessory's Enabled state, as
                // for the oil separator.
                _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Initialize(accessory6);
                _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Enabled = accessory6.Enabled;
                _accessoryInputsDto.trAccWaCoCond.chkAccWaCoCond.Value = accessory6.Enabled;
                _accessoryInputsDto.trAccWaCoCond.chkAccWaCoCond.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);

                // Calculation, block list refresh and result update run in this order, without an
                // accessory-level list rebuild.
                _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList();
                _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                _accessoryInputsDto.trAccWaCoCond.Visible = true;
                if (calc.LastViewedAccResult == accessory6.Type) uccParts1 = _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond;
                if (uccParts2 == null) uccParts2 = _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond;
            }
            else
            {
                _accessoryInputsDto.trAccWaCoCond.Visible = false;
            }

            #endregion

            #region Compound options

            // every single option is located in database => initialize every single time
            GeneralOptions? accessory7 = calc.GetAccessoryType<GeneralOptions>(false);
            // The options section needs all three: the GeneralOptions accessory exists,
            // calc.ShowIQModul() returns true, and the accessory reports IsVisible; otherwise it
            // is hidden.
            if (accessory7 != null && calc.ShowIQModul() && accessory7.IsVisible)
            {
                _accessoryInputsDto.trAccOpt.labConfiguration = DataBase.Token("labRGConf", calc.Options.Lang);
                _accessoryInputsDto.trAccOpt.Title = DataBase.Token("modtitle_ACC_IQ", calc.Options.Lang);
                _accessoryInputsDto.trAccOpt.Visible = true;
                // The compressor label shows the calculation's compressor type text, not a
                // localized token.
                _accessoryInputsDto.trAccOpt.lbAccOptCompr.Text = calc.Input.ComprTypeTxt;
                _accessoryInputsDto.trAccOpt.chkAccOpt.Value = accessory7.Enabled;
                _accessoryInputsDto.trAccOpt.chkAccOpt.Text = DataBase.Token("Acc_AddToSysConfig", calc.Options.Lang);

                // The option list is emptied before BuildOptionList, which clears it again before
                // refilling.
                _accessoryInputsDto.trAccOpt.tdAccOpt.tdAccOptList.Clear();

                // The options are rebuilt from the database on every call, according to
                // calc.Input.ComprType.
                BuildOptionList(accessory7, calc);

                // The options take over the display when the last viewed kind is GeneralOptions,
                // when no block is visible (uccParts2 null), or when the last-viewed kind matched
                // no visible block (uccParts1 null). For example, a session with no "enAccKind"
                // entry always lands here when options are shown.
                if (calc.LastViewedAccResult == accessory7.Type || uccParts2 == null || uccParts1 == null)
                {
                    // Both candidates are cleared so that the line-up step below inspects no
                    // block; BtnInspectOpt_Click fills the results instead.
                    uccParts1 = null;
                    uccParts2 = null;
                    BtnInspectOpt_Click(calc);
                }
            }
            else
            {
                _accessoryInputsDto.trAccOpt.Visible = false;
            }

            #endregion

            // All six display flags are cleared after the sections ran; the line-up step sets
            // exactly one again, or none when the options took over.
            ResetActiveBlocks(_accessoryInputsDto);

            #region Line up the accessories

            // The preferred block is refreshed in a fixed order: list, block, result, then Inspect
            // with calc. After that it is marked as the displayed block, which later handlers
            // check before firing inspects.
            if (uccParts1 != null)
            {
                uccParts1.UpdateAccesoryList();
                uccParts1.UpdateBlock();
                uccParts1.UpdateResult();
                uccParts1.Inspect(calc);
                uccParts1.IsInitialDisplayedResult = true;
            }
            else if (uccParts2 != null)
            {
                uccParts2.UpdateAccesoryList();
                uccParts2.UpdateBlock();
                uccParts2.UpdateResult();
                uccParts2.Inspect(calc);
                uccParts2.IsInitialDisplayedResult = true;
            }

            #endregion
            // LanguageChanged runs last, so its dropdown lists and enabled rules reflect the state
            // left by every section and checkbox handler above.
            LanguageChanged(calc);
            // The stored DTO itself is returned, so callers that keep it see later changes made by
            // the handlers.
            return _accessoryInputsDto;
        }

        /// <summary>
        /// Clears IsInitialDisplayedResult on all six blocks of the passed DTO, which is not
        /// necessarily the stored one. The general options have no such flag and are not touched.
        /// </summary>
        private void ResetActiveBlocks(AccessoryInputsDto accessoryInputsDto)
        {
            accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult = false;
            accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult = false;
            accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult = false;
            accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult = false;
            accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult = false;
            accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult = false;
        }

        /// <summary>
        ///     Updates the language-dependent texts and lists.
        /// </summary>
        /// <param name="calc">The calculation.</param>
        public void LanguageChanged(CalculationBase calc)
        {
            // The options title and the two condenser labels are set even when those accessories
            // are absent.
            _accessoryInputsDto.trAccOpt.lbAccOptTitle.Text = DataBase.Token("modtitle_ACC_IQ", calc.Options.Lang);
         
            _accessoryInputsDto.trAccWaCoCond.lbAccWaCoCondWaterIn.Text = DataBase.Token("Acc_WaterTemp", calc.Options.Lang);
            _accessoryInputsDto.trAccWaCoCond.lbAccWaCoCondFoulFac.Text = DataBase.Token("FWV_Ri", calc.Options.Lang);

            // The oil separator's design and operating-point dropdowns are rebuilt. Each list is
            // cleared before refilling, so repeated calls do not duplicate items.
            OilSeparator? accessory5 = calc.GetAccessoryType<OilSeparator>(false);
            if (accessory5 != null)
            {
                _accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Items.Clear();
                foreach (var d in accessory5.GetDesigns())
                {
                    _accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Items.Add(new AccessorySelectItem
                    {
                        Text = d.Text,
                        Value = d.Value.ToString()
                    });

                    // The dropdown value follows the entry marked Selected; if several are marked
                    // the last wins, and if none is, the previous value stays.
                    if (d.Selected)
                        _accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Value = d.Value.ToString();
                };

                // The compound checkbox is captioned with the shared "GLOB_Together" token.
                _accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Text = DataBase.Token("GLOB_Together", calc.Options.Lang);

                // Operating-point label and entries come from the accessory, so their texts follow
                // the accessory's own language handling.
                _accessoryInputsDto.trAccOilSep.lblAccOilSepOpPoint.Text = accessory5.OpPointText;
                _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Items.Clear();

                foreach (AccessoryOption<enAccOpPoints> op in accessory5.GetOpPoints())
                {
                    _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Items.Add(new AccessorySelectItem
                    {
                        Text = op.Text,
                        Value = op.Value.ToString()
                    });
                    if (op.Selected)
                        _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Value = op.Value.ToString();
                };

                // A dropdown is editable only when it offers a real choice: one item disables it,
                // and two or more enable it. Because this method runs after the checkbox handlers
                // in GenerateAccessoryInputsDto, this count rule has the last word there.
                _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Enabled = _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Items.Count > 1;
            }

            // Oil cooler: type, series, operating point and water temperature difference lists are
            // refilled, and the label texts are refreshed from the accessory.
            OilCooler? accessory4 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory4 != null)
            {
                _accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Text = DataBase.Token("GLOB_Together", calc.Options.Lang);

                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolType.Items.Clear();
                // Types come from the accessory's Types collection, which
                // ddlAccOilCoolType_SelectedIndexChanged changes through SetType.
                foreach (AccessoryOption<enAccKind> t in accessory4.Types)
                {
                    _accessoryInputsDto.trAccOilCool.ddlAccOilCoolType.Items.Add(new AccessorySelectItem
                    {
                        Text = t.Text,
                        Value = t.Value.ToString()
                    });
                    if (t.Selected)
                        _accessoryInputsDto.trAccOilCool.ddlAccOilCoolType.Value = t.Value.ToString();
                }

                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Items.Clear();
                foreach (AccessoryOption<enSeries> t in accessory4.Series)
                {
                    _accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Items.Add(new AccessorySelectItem
                    {
                        Text = t.Text,
                        Value = t.Value.ToString()
                    });
                    if (t.Selected)
                        _accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Value = t.Value.ToString();
                };

                // The series label is localized through calc.User.GetToken rather than
                // DataBase.Token.
                _accessoryInputsDto.trAccOilCool.lblAccOilCoolSeries.Text = calc.User.GetToken("Series");
                
                // The temperature label and unit come from the accessory, so they change when
                // SetType switches the cooler type.
                _accessoryInputsDto.trAccOilCool.lbAccOilCoolTemp.Text = accessory4.OptionText;

                _accessoryInputsDto.trAccOilCool.lbAccOilCoolTempUnit.Text = accessory4.UnitText;


                _accessoryInputsDto.trAccOilCool.lblAccOilCoolWaterTempDiffUnit.Text = accessory4.WaterTempDiffUnitText;

                // Operating points are refilled the same way as for the separator.
                _accessoryInputsDto.trAccOilCool.lblAccOilCoolOpPoint.Text = accessory4.OpPointText;
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Items.Clear();

                foreach (AccessoryOption<enAccOpPoints> op in accessory4.GetOpPoints())
                {
                    _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Items.Add(new AccessorySelectItem
                    {
                        Text = op.Text,
                        Value = op.Value.ToString()
                    });
                    if (op.Selected)
                        _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Value = op.Value.ToString();
                };

                // The operating-point dropdown is editable only with more than one entry.
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Enabled = _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Items.Count > 1;

                // The water temperature difference edit takes the accessory's current value; its
                // Text uses the current culture.
                _accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Value = accessory4.WaterTempDiff;
                _accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Text = accessory4.WaterTempDiff.ToString(CultureInfo.CurrentCulture);;

                _accessoryInputsDto.trAccOilCool.lblAccOilCoolWaterTempDiff.Text = accessory4.WaterTempDiffText;

                // The water temperature difference modes, one of which is Manual, are listed from
                // GetWaterTempDiff.
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Items.Clear();
                foreach (AccessoryOption<enAccWaterTempDiff> op in accessory4.GetWaterTempDiff())
                {
                    _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Items.Add(new AccessorySelectItem
                    {
                        Text = op.Text,
                        Value = op.Value.ToString()
                    });
                    if (op.Selected)
                        _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Value = op.Value.ToString();
                }

                _accessoryInputsDto.trAccOilCool.chkAccOilCoolInclOldTypes.Text = DataBase.Token("FHHK_AllTypes", calc.Options.Lang);
                
                // The same count rule applies to the water temperature difference dropdown.
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Enabled = _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Items.Count > 1;

                // Visibility is keyed to calc.Input.Acc_Kind, which the inspect handlers and
                // DoCalculation set to the inspected accessory's kind.
                // ddlAccOilCoolType_SelectedIndexChanged calls the toggle directly with the kind
                // just selected.
                ToggleVisibilityForOilCoolerInputs(calc.Input.Acc_Kind);
            }
            
            // Frequency inverter: the title, ambient-temperature and sea-height labels, and the
            // operating-point and protection-class lists.
            ExtFrequInverter? accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accessory2 != null)
            {
                _accessoryInputsDto.trAccEFI.lbAccEFITitle.Text = accessory2.AccessoryType;
                _accessoryInputsDto.trAccEFI.labAmbTempEFI.Text = DataBase.Token("Acc_AmbTemp", calc.Options.Lang);
                // Units follow the unit system: Converter.Units gets true when UnitSystem is IP
                // and false otherwise, for temperature (T) and length (L).
                _accessoryInputsDto.trAccEFI.labAmbTempUnitEFI.Text = Converter.Units(enUnits.T, calc.Options.UnitSystem == enUnitSystem.IP);
                _accessoryInputsDto.trAccEFI.labSeaHeightEFI.Text = DataBase.Token("Acc_SeaHeight", calc.Options.Lang);
                _accessoryInputsDto.trAccEFI.labSeaHeightUnitEFI.Text = Converter.Units(enUnits.L, calc.Options.UnitSystem == enUnitSystem.IP);
                _accessoryInputsDto.trAccEFI.lbAccEFIOpPoint.Text = accessory2.OpPointText;
                _accessoryInputsDto.trAccEFI.ddlAccEFIOpPoint.Items.Clear();
                foreach (AccessoryOption<enAccOpPoints> t in accessory2.GetOpPoints())
                {
                    _accessoryInputsDto.trAccEFI.ddlAccEFIOpPoint.Items.Add(new AccessorySelectItem
                    {
                        Text = t.Text,
                        Value = t.Value.ToString()
                    });
                    if (t.Selected)
                        _accessoryInputsDto.trAccEFI.ddlAccEFIOpPoint.Value = t.Value.ToString();
                };

                // The protection-class label and its entries come from OptionText and GetOptions.
                _accessoryInputsDto.trAccEFI.lbAccEFIProtCl.Text = accessory2.OptionText;


                _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Items.Clear();
                foreach (var option in accessory2.GetOptions())
                {
                    _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Items.Add(new AccessorySelectItem
                    {
                        Text = option.Text,
                        Value = option.Value.ToString()
                    });
                    if (option.Selected)
                        _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Value = option.Value.ToString();
                };

                _accessoryInputsDto.trAccEFI.chkAccInclOldTypes.Text = DataBase.Token("FHHK_AllTypes", calc.Options.Lang);

                // Items?.Count yields null when Items is null, and null > 1 is false, so a missing
                // list leaves the dropdown disabled.
                _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Enabled = _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Items?.Count > 1;
            }

            // Liquid receiver: type, capacity and operating-point lists; the capacity block
            // repeats the rules used in GenerateAccessoryInputsDto.
            LiquidReceiver? accessory3 = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accessory3 != null)
            {
                _accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Text = DataBase.Token("GLOB_Together", calc.Options.Lang);

                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecType.Items.Clear();
                foreach (AccessoryOption<enAccKind> o in accessory3.Types)
                {
                    _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecType.Items.Add(new AccessorySelectItem
                    {
                        Text = o.Text,
                        Value = o.Value.ToString()
                    });
                    if (o.Selected)
                        _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecType.Value = o.Value.ToString();
                }

                // GetOptions is read into a local so that the loop and the selected-entry fields
                // work on one enumeration.
                var options = accessory3.GetOptions();
                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Items.Clear();
                foreach (AccessoryOption<enLiquidReceiverOption> o in options)
                {
                    _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Items.Add(new AccessorySelectItem
                    {
                        Text = o.Text,
                        Value = o.Value.ToString()
                    });
                    if (o.Selected)
                    {
                        _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Value = o.Value.ToString();
                        // Auto keeps the capacity edit disabled; any other selected option enables
                        // it and shows its value and unit.
                        _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Enabled = o.Value == enLiquidReceiverOption.Auto ? false : true;
                        _accessoryInputsDto.trAccLiqRec.lbAccLiqRecCapUnit.Text = o.Unit;
                        _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Text = accessory3.GetOption(o.Value).ToString(CultureInfo.CurrentCulture);;
                        _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Value = accessory3.GetOption(o.Value);
                    }
                }

                _accessoryInputsDto.trAccLiqRec.lbAccLiqRecOpPoint.Text = accessory3.OpPointText;
                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Items.Clear();
                foreach (AccessoryOption<enAccOpPoints> t in accessory3.GetOpPoints())
                {
                    _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Items.Add(new AccessorySelectItem
                    {
                        Text = t.Text,
                        Value = t.Value.ToString()
                    });
                    if (t.Selected)
                        _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Value = t.Value.ToString();
                };

                // The operating-point dropdown is editable only with more than one entry.
                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Enabled = _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Items.Count > 1;
            }

            // Motor coupling: the title, protection-class list, efficiency-class list and
            // operating points.
            MotorCoupling? accessory1 = calc.GetAccessoryType<MotorCoupling>(false);
            if (accessory1 != null)
            {
                _accessoryInputsDto.trAccMotCpl.lbAccMotCplTitle.Text = accessory1.AccessoryType;
                _accessoryInputsDto.trAccMotCpl.lbAccMotCplProtCl.Text = accessory1.OptionText;
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplProtCl.Items.Clear();
                
                foreach (var option in accessory1.GetOptions())
                {
                    _accessoryInputsDto.trAccMotCpl.ddlAccMotCplProtCl.Items.Add(new AccessorySelectItem
                    {
                        Text = option.Text,
                        Value = option.Value.ToString()
                    });
                    if (option.Selected)
                        _accessoryInputsDto.trAccMotCpl.ddlAccMotCplProtCl.Value = option.Value.ToString();
                };

                // init
                _accessoryInputsDto.trAccMotCpl.lbAccMotCplEfficCl.Text = accessory1.EfficClassText;
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Items.Clear();
                // Efficiency classes come from GetEfficClasses, and the entry marked Selected sets
                // the dropdown value.
                foreach (AccessoryOption<enEfficClass> op in accessory1.GetEfficClasses())
                {
                    _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Items.Add(new AccessorySelectItem
                    {
                        Text = op.Text,
                        Value = op.Value.ToString()
                    });
                    if (op.Selected)
                        _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Value = op.Value.ToString();
                }

                // Because this runs after both the module check and chkAccMotCpl_CheckedChanged in
                // GenerateAccessoryInputsDto, the item count decides Enabled there. Visibility
                // still comes from the module check.
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Enabled = _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Items.Count > 1;

                // init
                _accessoryInputsDto.trAccMotCpl.lbAccMotCplOpPoint.Text = accessory1.OpPointText;
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Items.Clear();
                foreach (AccessoryOption<enAccOpPoints> op in accessory1.GetOpPoints())
                {
                    _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Items.Add(new AccessorySelectItem
                    {
                        Text = op.Text,
                        Value = op.Value.ToString()
                    });
                    if (op.Selected)
                        _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Value = op.Value.ToString();
                };

                // Same count rule for the coupling's operating points.
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Enabled = _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Items.Count > 1;
            }

            // Water-cooled condenser: the series and medium lists come from the accessory's
            // WVCalc, followed by the edits for concentration, water inlet temperature and
            // fouling.
            WaterCooledCondenser? accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accessory6 != null)
            {
                //initialize
                _accessoryInputsDto.trAccWaCoCond.lbAccWaCoCond.Text = accessory6.AccessoryType;
                // GetSeriesList returns entries plus NewItemIndex. Every entry is listed, and the
                // entry at NewItemIndex becomes the value, so that index must lie inside Data.
                GetSeriesListResult serList = accessory6.WVCalc.GetSeriesList();

                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondSerie.Items.Clear();

                foreach (GetSeriesListResult.seriesdata sr in serList.Data)
                {
                    _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondSerie.Items.Add(new AccessorySelectItem
                    {
                        Text = sr.text,
                        Value = sr.type.ToString()
                    });
                }

                // The dropdown value is the entry's type as text, matching the Value written for
                // each item above.
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondSerie.Value = serList.Data[serList.NewItemIndex].type.ToString();

                // The cooling-medium list uses the same entries-plus-index pattern as the series
                // list.
                var medList = accessory6.WVCalc.GetCoolingMediumList();
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondMedium.Items.Clear();

                foreach (GetCoolingMediumListResult.cmdata med in medList.Data)
                {
                    _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondMedium.Items.Add(new AccessorySelectItem
                    {
                        Text = med.text,
                        Value = med.type.ToString()
                    });
                }

                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondMedium.Value = medList.Data[medList.NewItemIndex].type.ToString();

                // The concentration edit is editable only if the accessory is enabled and WVCalc
                // allows it.
                EditResult wc = accessory6.WVCalc.GetWaterConcEdit(true);
                bool wce = accessory6.Enabled && wc.Enabled;
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Enabled = wce;
                // With the edit enabled, the value is shown rounded to a whole number, so 35.6
                // displays as "36". With it disabled, the text is empty and the value null.
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Text = wce ? wc.Value.ToString("0") : "";
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Value = wce ? wc.Value : null;

                // The water inlet temperature and fouling edits take their text and value exactly
                // as WVCalc returns them.
                EditResult wt = accessory6.WVCalc.GetWaterInTempEdit(true);
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondWaterIn.Text = wt.Text;
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondWaterIn.Value = wt.Value;

                EditResult fw = accessory6.WVCalc.GetFoulingEdit(true);
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondFoulFac.Text = fw.Text;
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondFoulFac.Value = fw.Value;

                // The condenser's operating points are listed like those of the other accessories.
                _accessoryInputsDto.trAccWaCoCond.lbAccWaCoCondOpPoint.Text = accessory6.OpPointText;
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Items.Clear();
                foreach (AccessoryOption<enAccOpPoints> op in accessory6.GetOpPoints())
                {
                    _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Items.Add(new AccessorySelectItem
                    {
                        Text = op.Text,
                        Value = op.Value.ToString()
                    });
                    if (op.Selected)
                        _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Value = op.Value.ToString();
                };

                // Editable only when more than one operating point exists.
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Enabled = _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Items.Count > 1;
            }
        }

        /// <summary>
        /// True only for the water variant of the oil cooler.
        /// </summary>
        private bool IsOilCoolerWater(enAccKind accKind) => accKind == enAccKind.OilCoolerWater;

        /// <summary>
        /// Shows the water-specific oil cooler inputs (series, water temperature difference and
        /// include-old-types) only for the water variant; for any other kind they are hidden.
        /// </summary>
        private void ToggleVisibilityForOilCoolerInputs(enAccKind accKind)
        {
            _accessoryInputsDto.trAccOilCool.lblAccOilCoolSeries.Visible = IsOilCoolerWater(accKind);
            _accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Visible = IsOilCoolerWater(accKind);
            _accessoryInputsDto.trAccOilCool.lblAccOilCoolWaterTempDiff.Visible = IsOilCoolerWater(accKind);
            _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Visible = IsOilCoolerWater(accKind);
            // The manual edit needs both conditions: a water cooler and a dropdown value whose
            // text equals "Manual". An air cooler hides it whatever the dropdown says.
            _accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Visible = (IsOilCoolerWater(accKind) && _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Value?.ToString() == enAccWaterTempDiff.Manual.ToString());

            _accessoryInputsDto.trAccOilCool.chkAccOilCoolInclOldTypes.Visible = IsOilCoolerWater(accKind);
        }

        /// <summary>
        /// Does the calculation.
        /// </summary>
        /// <param name="calc">The calculate.</param>
        public void DoCalculation(CalculationBase calc)
        {
            // Sections are checked in order: motor coupling, inverter, liquid receiver, oil
            // cooler, oil separator, condenser. UccAccParts1 and Accessory1 take the first
            // accessory present. UccAccParts2 and Accessory2 take the last block flagged as
            // displayed, and initial records that some flag was found.
            bool initial = false;
            UcAccBlock UccAccParts1 = null;
            UcAccBlock UccAccParts2 = null;
            AccessoryBase Accessory1 = null;
            AccessoryBase Accessory2 = null;

            #region MotorCoupling

            // initialize compressor selections first
            MotorCoupling accessory1 = calc.GetAccessoryType<MotorCoupling>(false);

            // Present accessories are recalculated whatever their Enabled state; only a block
            // without an accessory skips Calculate.
            if (accessory1 != null)
            {
                // If several blocks carry the flag, later sections overwrite earlier ones, so the
                // last flagged block in section order wins.
                if (_accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult)
                {
                    initial = true;
                    UccAccParts2 = _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl;
                    Accessory2 = accessory1;
                }

                // Only the first section that has an accessory fills these, so the motor coupling,
                // when present, is the default.
                if (UccAccParts1 == null)
                {
                    UccAccParts1 = _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl;
                    Accessory1 = accessory1;
                }
                
                _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Calculate();
            }
            #endregion

            #region Extern frequency converter 

            // Inverter: the same flag and default checks, then recalculation.
            ExtFrequInverter accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accessory2 != null)
            {

                if (_accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                {
                    initial = true;
                    UccAccParts2 = _accessoryInputsDto.trAccEFI.UcAccBlockEFI;
                    Accessory2 = accessory2;
                }

                if (UccAccParts1 == null)
                {
                    UccAccParts1 = _accessoryInputsDto.trAccEFI.UcAccBlockEFI;
                    Accessory1 = accessory2;
                }
                //inspection
                _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
            }

            #endregion

            #region Liquid receiver

            // Liquid receiver: the same flag and default checks, then recalculation.
            LiquidReceiver accessory3 = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accessory3 != null)
            {
                if (_accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                {
                    initial = true;
                    UccAccParts2 = _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec;
                    Accessory2 = accessory3;
                }

                if (UccAccParts1 == null)
                {
                    UccAccParts1 = _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec;
                    Accessory1 = accessory3;
                }
                //inspection
                _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
            }

            #endregion

            #region Oil cooler

            // Oil cooler: the same flag and default checks, then recalculation.
            OilCooler accessory4 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory4 != null)
            {
                if (_accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                {
                    initial = true;
                    UccAccParts2 = _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool;
                    Accessory2 = accessory4;
                }

                if (UccAccParts1 == null)
                {
                    UccAccParts1 = _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool;
                    Accessory1 = accessory4;
                }
                //inspection
                _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
            }

            #endregion

            #region Oil separator

            // Oil separator: the same flag and default checks, then recalculation.
            OilSeparator accessory5 = calc.GetAccessoryType<OilSeparator>(false);
            if (accessory5 != null)
            {
                if (_accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult)
                {
                    initial = true;
                    UccAccParts2 = _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep;
                    Accessory2 = accessory5;
                }

                if (UccAccParts1 == null)
                {
                    UccAccParts1 = _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep;
                    Accessory1 = accessory5;
                }
                //inspection
                _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Calculate();
            }

            #endregion

            #region Water-cooled condenser

            // Condenser: the same flag and default checks, then recalculation.
            WaterCooledCondenser accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accessory6 != null)
            {
                if (_accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                {
                    initial = true;
                    UccAccParts2 = _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond;
                    Accessory2 = accessory6;
                }

                if (UccAccParts1 == null)
                {
                    UccAccParts1 = _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond;
                    Accessory1 = accessory6;
                }
                //inspection
                _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
            }

            #endregion

            // With no flagged block, the first present block becomes the displayed one. For
            // example, with a coupling and a separator present and nothing flagged, the coupling
            // is marked and inspected.
            if (!initial)
            {
                if (UccAccParts1 != null)
                    UccAccParts1.IsInitialDisplayedResult = true;
                UccAccParts2 = UccAccParts1;
                Accessory2 = Accessory1;
            }

            // Null only when the calculation has none of the six accessories; nothing is then
            // inspected.
            if (UccAccParts2 != null)
            {
                UccAccParts2.IsInitialDisplayedResult = true;
                if (Accessory2 is not null)
                {
                    // Acc_Kind is set before the refresh and Inspect, so it names the accessory
                    // whose block is inspected.
                    calc.Input.Acc_Kind = Accessory2.Type;
                }

                UccAccParts2.UpdateAccesoryList();
                UccAccParts2.UpdateBlock();
                UccAccParts2.UpdateResult();
                UccAccParts2.Inspect(calc);
            }
        }

        /// <summary>
        /// The add-to-configuration checkbox of the motor coupling. An explicit value wins over the
        /// stored checkbox Value, and a null stored value counts as unchecked.
        /// </summary>
        public void chkAccMotCpl_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            // Any switch of an accessory on or off clears the selected tech-data type in
            // calc.Input.
            calc.Input.TechData_SelectedType = string.Empty;
            bool chkAccMotCpl = value ?? ((bool?)_accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Value).GetValueOrDefault();

            var accessory1 = calc.GetAccessoryType<MotorCoupling>(false);

            // Without a coupling in calc, the checkbox value is not stored, but the block and
            // dropdown enabled states still follow the computed flag.
            if (accessory1 != null)
            {
                _accessoryInputsDto.trAccMotCpl.chkAccMotCpl.Value = chkAccMotCpl;
                accessory1.Enabled = chkAccMotCpl;
            } // End If

            // The block and the three coupling dropdowns are enabled or disabled together with the
            // checkbox.
            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Enabled = chkAccMotCpl;
            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateBlock();
            _accessoryInputsDto.trAccMotCpl.ddlAccMotCplProtCl.Enabled = chkAccMotCpl;
            _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Enabled = chkAccMotCpl;
            _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Enabled = chkAccMotCpl;
            _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateResult();

            // The inspect fires when the block is the displayed one or has just been checked, so
            // checking always brings the coupling's results up. With a null accessory1,
            // FireInspectEvent does nothing.
            if (_accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult || chkAccMotCpl)
                FireInspectEvent(calc, accessory1, _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Protection class change for the coupling. A null text is ignored. The dropdown stores
        /// the text even when it maps to the current class, but recalculation only follows a real
        /// change.
        /// </summary>
        public void ddlAccMotCplProtCl_SelectedIndexChanged(CalculationBase calc, string ip)
        {
            var accessory1 = calc.GetAccessoryType<MotorCoupling>(false);
            if (accessory1 == null) return;

            if (ip is not null)
            {
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplProtCl.Value = ip;
                enAccIP selected = Converter.IPProtClass(ip);
                // Converter.IPProtClass turns the dropdown text into an enAccIP value; an equal
                // class skips Calculate and the inspect.
                if (selected != accessory1.Option)
                {
                    accessory1.Option = selected;
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Calculate();
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateResult();
                    // As in every change handler here, an inspect fires only for the block that
                    // carries IsInitialDisplayedResult, so edits on a background block do not
                    // replace the shown results.
                    if (_accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory1, _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Efficiency class change: the same pattern, compared against SelectedEfficClass.
        /// </summary>
        public void ddlAccMotCplEfficCl_SelectedIndexChanged(CalculationBase calc, string ec)
        {
            var accessory1 = calc.GetAccessoryType<MotorCoupling>(false);
            if (accessory1 == null) return;

            if (ec is not null)
            {
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplEfficCl.Value = ec;
                enEfficClass selected = Converter.EfficClass(ec);

                if (selected != accessory1.SelectedEfficClass)
                {
                    accessory1.SelectedEfficClass = selected;
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Calculate();
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateResult();
                    if (_accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory1, _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Operating point change: the same pattern, compared against SelectedOpPoint.
        /// </summary>
        public void ddlAccMotCplOpPoint_SelectedIndexChanged(CalculationBase calc, string op)
        {
            var accessory1 = calc.GetAccessoryType<MotorCoupling>(false);
            if (accessory1 == null) return;

            if (op is not null)
            {
                _accessoryInputsDto.trAccMotCpl.ddlAccMotCplOpPoint.Value = op;
                enAccOpPoints selected = Converter.OpPoint(op);
                if (selected != accessory1.SelectedOpPoint)
                {
                    accessory1.SelectedOpPoint = selected;
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Calculate();
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.UpdateResult();
                    if (_accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory1, _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// The oil cooler's checkbox. It enables or disables the block and every oil cooler input
        /// together, and fires an inspect when the block is displayed or has just been checked.
        /// </summary>
        public void chkAccOilCool_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            calc.Input.TechData_SelectedType = string.Empty;
            // An explicit value overrides the stored checkbox value; a null stored value counts as
            // false.
            bool chkAccOilCool = value ?? ((bool?)_accessoryInputsDto.trAccOilCool.chkAccOilCool.Value).GetValueOrDefault();

            var accessory1 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory1 != null)
            {
                _accessoryInputsDto.trAccOilCool.chkAccOilCool.Value = chkAccOilCool;
                accessory1.Enabled = chkAccOilCool;
            } // End If

            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Enabled = chkAccOilCool;
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateBlock();
            _accessoryInputsDto.trAccOilCool.ddlAccOilCoolType.Enabled = chkAccOilCool;
            _accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Enabled = chkAccOilCool;
            _accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Enabled = chkAccOilCool;
            _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Enabled = chkAccOilCool;
            // The water temperature difference inputs and the series dropdown follow the checkbox
            // here, while their visibility stays with ToggleVisibilityForOilCoolerInputs.
            _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Enabled = chkAccOilCool;
            _accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Enabled = chkAccOilCool;
            _accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Enabled = chkAccOilCool;
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();

            if (_accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult || chkAccOilCool)
                FireInspectEvent(calc, accessory1, _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Type change for the oil cooler. Any non-null text is applied through SetType, with no
        /// equality check, so choosing the same type again still recalculates.
        /// </summary>
        public void ddlAccOilCoolType_SelectedIndexChanged(CalculationBase calc, string tp)
        {
            var accessory1 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory1 == null) return;

            if (tp is not null)
            {
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolType.Value = tp;
                enAccKind selected = Converter.AccKind(tp);
                accessory1.SetType(selected);

                // Visibility uses the newly selected kind directly, without waiting for an inspect
                // to update Acc_Kind.
                ToggleVisibilityForOilCoolerInputs(selected);

                // OptionText, UnitText and WaterTempDiffUnitText are read again after SetType, and
                // the temperature edit text is refreshed from Option.
                _accessoryInputsDto.trAccOilCool.lbAccOilCoolTemp.Text = accessory1.OptionText;
                _accessoryInputsDto.trAccOilCool.lbAccOilCoolTempUnit.Text = accessory1.UnitText;
                _accessoryInputsDto.trAccOilCool.lblAccOilCoolWaterTempDiffUnit.Text = accessory1.WaterTempDiffUnitText;
                _accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Text = accessory1.Option.ToString(CultureInfo.CurrentCulture);
                // The block's list is refreshed before Calculate, so the calculation sees the
                // accessory list of the new type.
                _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateAccesoryList();

                _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                if (_accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                    FireInspectEvent(calc, accessory1, _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
            }
        }

        /// <summary>
        /// Temperature edit of the oil cooler. The DTO always takes the new value, and the
        /// accessory is recalculated only when Option actually changes.
        /// </summary>
        public void edAccOilCoolTemp_TextChanged(CalculationBase calc, double value)
        {
            OilCooler? accessory4 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory4 == null)
                return;

            _accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Value = value;
            _accessoryInputsDto.trAccOilCool.edAccOilCoolTemp.Text = value.ToString();
            // Equal values return early. A NaN, which UpdateAccessoryInput sends for a null input,
            // never compares equal, so it is always written through.
            if (accessory4.Option == value) return;
            accessory4.Option = value;
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
            if (_accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                FireInspectEvent(calc, accessory4, _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Water temperature difference edit; the same store, compare and recalculate steps as the
        /// temperature edit.
        /// </summary>
        public void edAccOilCoolWaterTempDiff_TextChanged(CalculationBase calc, double value)
        {
            var accessory4 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory4 == null)
                return;

            _accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Value = value;
            _accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Text = value.ToString();
            
            if (accessory4.WaterTempDiff == value) return;
            accessory4.WaterTempDiff = value;
            
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
            
            if (_accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                FireInspectEvent(calc, accessory4, _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Combined use of the oil cooler. There is no equality check, so every call recalculates,
        /// redraws the block and fires an inspect if the block is displayed.
        /// </summary>
        public void chkAccOilCoolCompound_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            OilCooler? accessory4 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory4 == null) return;

            accessory4.CombiUse = value ?? ((bool?)_accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Value).GetValueOrDefault();
            _accessoryInputsDto.trAccOilCool.chkAccOilCoolCompound.Value = accessory4.CombiUse;
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateBlock();
            _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
            if (_accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                FireInspectEvent(calc, accessory4, _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Operating point of the oil cooler; recalculates only on a real change.
        /// </summary>
        public void ddlAccOilCoolOpPoint_SelectedIndexChanged(CalculationBase calc, string op)
        {
            OilCooler? accessory4 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory4 == null) return;

            if (op is not null)
            {
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolOpPoint.Value = op;
                enAccOpPoints selected = Converter.OpPoint(op);
                if (selected != accessory4.SelectedOpPoint)
                {
                    accessory4.SelectedOpPoint = selected;
                    _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                    _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                    if (_accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory4, _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Water temperature difference mode. On a real change the accessory reinitializes its
        /// value, and LanguageChanged rebuilds all dropdowns and labels so the edit shows the new
        /// value.
        /// </summary>
        public void ddlAccOilCoolWaterTempDiff_SelectedIndexChanged(CalculationBase calc, string waterTempDiff)
        {
            var accessory4 = calc.GetAccessoryType<OilCooler>(false);
            
            if (accessory4 == null) return;
            
            if (waterTempDiff is not null)
            {
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Value = waterTempDiff;
                
                var selected = Converter.WaterTempDiff(waterTempDiff);
                
                if (selected != accessory4.SelectedWaterTempDiff)
                {
                    accessory4.SelectedWaterTempDiff = selected;
                    accessory4.InitWaterTempDiff();
                    LanguageChanged(calc);

                    // Only the dropdown value is tested here, without the water-variant check in
                    // ToggleVisibilityForOilCoolerInputs; for example, "Manual" shows the edit.
                    _accessoryInputsDto.trAccOilCool.edAccOilCoolWaterTempDiff.Visible = (_accessoryInputsDto.trAccOilCool.ddlAccOilCoolWaterTempDiff.Value?.ToString() == enAccWaterTempDiff.Manual.ToString());

                    _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                    _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                    
                    if (_accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory4, _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Series change for the oil cooler. The compressor list is rebuilt first, then the block's
        /// list, then the calculation.
        /// </summary>
        public void ddlAccOilCoolSeries_SelectedIndexChanged(CalculationBase calc, string serie)
        {
            var accessory4 = calc.GetAccessoryType<OilCooler>(false);
            if (accessory4 == null) return;

            if (serie is not null)
            {
                _accessoryInputsDto.trAccOilCool.ddlAccOilCoolSeries.Value = serie;
                var selected = Converter.Series(serie);
                if (selected != accessory4.SelectedSerie)
                {
                    accessory4.SelectedSerie = selected;
                    accessory4.UpdateCompressorList();
                    _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateAccesoryList();
                    _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Calculate();
                    _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.UpdateResult();
                    if (_accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory4, _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Include-old-types for the oil cooler. The accessory list is rebuilt on the accessory
        /// when it exists, and the block list is refreshed with true in any case. A missing
        /// accessory makes FireInspectEvent a no-op.
        /// </summary>
        public void chkAccOilCoolInclOldTypes_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            var olacc = calc.GetAccessoryType<OilCooler>(false);
            bool oldTypes = value ?? ((bool?)_accessoryInputsDto.trAccOilCool.chkAccOilCoolInclOldTypes.Value).GetValueOrDefault();

            if (olacc != null)
            {
                _accessoryInputsDto.trAccOilCool.chkAccOilCoolInclOldTypes.Value = oldTypes;
                olacc.IncludeOldTypes = oldTypes;
                olacc.UpdateAccessoryList();
            }

            var ucc = _accessoryInputsDto.trAccOilCool.UcAccBlockOilCool;
            ucc.UpdateAccesoryList(true);
            ucc.Accessory?.Calculate();
            ucc.UpdateBlock();
            ucc.UpdateResult();

            if (ucc.IsInitialDisplayedResult)
                FireInspectEvent(calc, olacc, ucc.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// The inverter's checkbox. It sets the accessory flag, enables or disables the block,
        /// dropdowns and labels, and fires an inspect when the block is displayed or has just been
        /// checked.
        /// </summary>
        public void chkAccEFI_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            calc.Input.TechData_SelectedType = string.Empty;
            bool chkAccEFI = value ?? ((bool?)_accessoryInputsDto.trAccEFI.chkAccEFI.Value).GetValueOrDefault();

            var accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);

            if (accessory2 != null)
            {
                _accessoryInputsDto.trAccEFI.chkAccEFI.Value = chkAccEFI;
                accessory2.Enabled = chkAccEFI;
            } // End If

            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Enabled = chkAccEFI;
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateBlock();
            _accessoryInputsDto.trAccEFI.ddlAccEFIOpPoint.Enabled = chkAccEFI;
            _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Enabled = chkAccEFI;
            // Label controls are toggled along with the inputs here, which the other checkbox
            // handlers do not do.
            _accessoryInputsDto.trAccEFI.lbAccEFIProtCl.Enabled = chkAccEFI;

            _accessoryInputsDto.trAccEFI.labAmbTempEFI.Enabled = chkAccEFI;
            _accessoryInputsDto.trAccEFI.labSeaHeightEFI.Enabled = chkAccEFI;
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();

            if (_accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult || chkAccEFI)
                FireInspectEvent(calc, accessory2, _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Ambient temperature of the inverter. The value and text are stored, and a recalculation
        /// and possible inspect follow only when TempAmbient changes.
        /// </summary>
        public void tbAmbTempEFI_TextChanged(CalculationBase calc, double value)
        {
            var accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);

            if (accessory2 == null)
                return;

            _accessoryInputsDto.trAccEFI.tbAmbTempEFI.Value = value;
            _accessoryInputsDto.trAccEFI.tbAmbTempEFI.Text = value.ToString();
            
            if (accessory2.TempAmbient == value) return;
            accessory2.TempAmbient = value;
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
            
            if (_accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                FireInspectEvent(calc, accessory2, _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Sea height of the inverter; the same pattern as the ambient temperature.
        /// </summary>
        public void tbSeaHeightEFI_TextChanged(CalculationBase calc, double value)
        {
            var accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);
            
            if (accessory2 == null)
                return;

            _accessoryInputsDto.trAccEFI.tbSeaHeightEFI.Value = value;
            _accessoryInputsDto.trAccEFI.tbSeaHeightEFI.Text = value.ToString();

            if (accessory2.SeaHeight == value) return;
            accessory2.SeaHeight = value;
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
            
            if (_accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                FireInspectEvent(calc, accessory2, _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Operating point of the inverter; recalculates only on a real change.
        /// </summary>
        public void ddlAccEFIOpPoint_SelectedIndexChanged(CalculationBase calc, string op)
        {
            var accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accessory2 == null) return;

            if (op is not null)
            {
                _accessoryInputsDto.trAccEFI.ddlAccEFIOpPoint.Value = op;
                enAccOpPoints selected = Converter.OpPoint(op);
                if (selected != accessory2.SelectedOpPoint)
                {
                    accessory2.SelectedOpPoint = selected;
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
                    if (_accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory2, _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Protection class of the inverter. A change rebuilds the compressor list and the
        /// accessory list before Calculate, and include-old-types stays editable only for IP20.
        /// </summary>
        public void ddlAccEFIProtCl_SelectedIndexChanged(CalculationBase calc, string op)
        {
            var accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accessory2 == null) return;

            if (op is not null)
            {
                _accessoryInputsDto.trAccEFI.ddlAccEFIProtCl.Value = op;
                enAccIP selected = Converter.IPProtClass(op);
                if (selected != accessory2.ProtectionClass)
                {
                    accessory2.ProtectionClass = selected;
                    accessory2.UpdateCompressorList();
                    accessory2.UpdateAccessoryList();

                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
                    _accessoryInputsDto.trAccEFI.chkAccInclOldTypes.Enabled = (accessory2.ProtectionClass == enAccIP.IP20);

                    // The block's list is refreshed after the accessory lists, so it shows the
                    // entries valid for the new class.
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateAccesoryList();
                    _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
                    if (_accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory2, _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Include-old-types for the inverter: the same order as the oil cooler variant. The
        /// accessory list is rebuilt, then the block list with true, then the calculation, block
        /// and result.
        /// </summary>
        public void chkAccInclOldTypes_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            bool oldTypes = value ?? ((bool?)_accessoryInputsDto.trAccEFI.chkAccInclOldTypes.Value).GetValueOrDefault();
            var olacc = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (olacc != null)
            {
                _accessoryInputsDto.trAccEFI.chkAccInclOldTypes.Value = oldTypes;
                olacc.IncludeOldTypes = oldTypes;
                olacc.UpdateAccessoryList();
            }

            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateAccesoryList(true);
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateBlock();
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
            if (_accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult)
                FireInspectEvent(calc, olacc, _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// A quieter ambient-temperature variant. It stores only Value, leaves Text unchanged,
        /// recalculates on a change and never fires an inspect.
        /// </summary>
        public void tbTempAmb_TextChanged(CalculationBase calc, double value)
        {
            var accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);

            if (accessory2 == null)
                return;

            _accessoryInputsDto.trAccEFI.tbAmbTempEFI.Value = value;
            if (accessory2.TempAmbient == value) return;

            accessory2.TempAmbient = value;
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
        }

        /// <summary>
        /// Sea-height variant with the same behaviour: no Text update and no inspect.
        /// </summary>
        public void tbSeaHeight_TextChanged(CalculationBase calc, double value)
        {
            var accessory2 = calc.GetAccessoryType<ExtFrequInverter>(false);
            if (accessory2 == null)
                return;

            _accessoryInputsDto.trAccEFI.tbSeaHeightEFI.Value = value;
            if (accessory2.SeaHeight == value) return;

            accessory2.SeaHeight = value;
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.Accessory?.Calculate();
            _accessoryInputsDto.trAccEFI.UcAccBlockEFI.UpdateResult();
        }

        /// <summary>
        /// The liquid receiver's checkbox. It switches the accessory and its inputs, with two
        /// exceptions: the capacity edit stays disabled while the option is Auto, and the compound
        /// checkbox stays locked.
        /// </summary>
        public void chkAccLiqRec_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            calc.Input.TechData_SelectedType = string.Empty;
            bool chkAccLiqRec = value ?? ((bool?)_accessoryInputsDto.trAccLiqRec.chkAccLiqRec.Value).GetValueOrDefault();

            var accessory3 = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accessory3 != null)
            {
                _accessoryInputsDto.trAccLiqRec.chkAccLiqRec.Value = chkAccLiqRec;
                accessory3.Enabled = chkAccLiqRec;
            } // End If

            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Enabled = chkAccLiqRec;
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateBlock();
            _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecType.Enabled = chkAccLiqRec;
            _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Enabled = chkAccLiqRec;
            // Auto overrides the checkbox for the capacity edit; for example, checking the
            // receiver with option CoolingPower enables the edit, but with Auto it stays disabled.
            if (accessory3 != null && accessory3.SelectedOption == enLiquidReceiverOption.Auto)
            {
                _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Enabled = false;
            }
            else
            {
                _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Enabled = chkAccLiqRec;
            }          
            _accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Enabled = false;
            _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Enabled = chkAccLiqRec;
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();

            // Fires an inspect when the block is displayed or has just been checked.
            if (_accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult || chkAccLiqRec)
                FireInspectEvent(calc, accessory3, _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Type change for the liquid receiver. Any non-null text is applied through SetType and
        /// recalculated, with no equality check.
        /// </summary>
        public void ddlAccLiqRecType_SelectedIndexChanged(CalculationBase calc, string tp)
        {
            var accessory3 = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accessory3 == null) return;

            if (tp is not null)
            {
                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecType.Value = tp;
                enAccKind selected = Converter.AccKind(tp);
                accessory3.SetType(selected);
                _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateAccesoryList();
                _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
                _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
                if (_accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                    FireInspectEvent(calc, accessory3, _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
            }
        }

        /// <summary>
        /// Capacity edit for the liquid receiver. The value goes into the currently selected option
        /// through SetOption, with no equality check, so each call recalculates.
        /// </summary>
        public void edAccLiqRecCap_TextChanged(CalculationBase calc, double value)
        {
            var accessory3 = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accessory3 == null)
                return;

            _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Value = value;
            _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Text = value.ToString();
            accessory3.SetOption(accessory3.SelectedOption, value);
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
            if (_accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                FireInspectEvent(calc, accessory3, _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Combined use for the liquid receiver. Every call writes the value back, redraws the
        /// block before Calculate, then refreshes the result.
        /// </summary>
        public void chkAccLiqRecCompound_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            LiquidReceiver? accessory3 = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accessory3 == null) return;

            accessory3.CombiUse = value ?? ((bool?)_accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Value).GetValueOrDefault();
            _accessoryInputsDto.trAccLiqRec.chkAccLiqRecCompound.Value = accessory3.CombiUse;
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateBlock();
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
            _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
            if (_accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                FireInspectEvent(calc, accessory3, _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Capacity mode for the liquid receiver. The text is matched against the enum names, and
        /// any other text falls back to Auto: "RefrigerantMass" selects RefrigerantMass, while
        /// "xyz" gives Auto.
        /// </summary>
        public void ddlAccLiqRecCap_SelectedIndexChanged(CalculationBase calc, string cp)
        {
            var accessory3 = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accessory3 == null) return;

            if (cp is not null)
            {
                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecCap.Value = cp;
                enLiquidReceiverOption selected = enLiquidReceiverOption.Auto;
                if (cp == enLiquidReceiverOption.CoolingPower.ToString()) selected = enLiquidReceiverOption.CoolingPower;
                if (cp == enLiquidReceiverOption.RefrigerantMass.ToString()) selected = enLiquidReceiverOption.RefrigerantMass;

                if (selected != accessory3.SelectedOption)
                {
                    accessory3.SelectedOption = selected;
                    // The capacity edit, its value and unit label are refreshed for the new mode;
                    // Auto disables the edit.
                    _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Enabled = selected == enLiquidReceiverOption.Auto ? false : true;
                    _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Text = accessory3.GetOption(selected).ToString(CultureInfo.CurrentCulture);
                    _accessoryInputsDto.trAccLiqRec.edAccLiqRecCap.Value = accessory3.GetOption(selected);
                    _accessoryInputsDto.trAccLiqRec.lbAccLiqRecCapUnit.Text = accessory3.GetOptionUnit();
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
                    if (_accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory3, _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Operating point of the liquid receiver; recalculates only on a real change.
        /// </summary>
        public void ddlAccLiqRecOpPoint_SelectedIndexChanged(CalculationBase calc, string op)
        {
            var accessory3 = calc.GetAccessoryType<LiquidReceiver>(false);
            if (accessory3 == null) return;

            if (op is not null)
            {
                _accessoryInputsDto.trAccLiqRec.ddlAccLiqRecOpPoint.Value = op;
                enAccOpPoints selected = Converter.OpPoint(op);
                if (selected != accessory3.SelectedOpPoint)
                {
                    accessory3.SelectedOpPoint = selected;
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Calculate();
                    _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.UpdateResult();
                    if (_accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory3, _accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Design change for the oil separator. Calculate runs before the accessory list is
        /// rebuilt, and the block list, result and block are redrawn afterwards.
        /// </summary>
        public void ddlAccOilSepDesign_SelectedIndexChanged(CalculationBase calc, string d)
        {
            var accessory5 = calc.GetAccessoryType<OilSeparator>(false);
            if (accessory5 == null) return;

            if (d is not null)
            {
                _accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Value = d;
                enAccOSDesign selected = Converter.OsDesign(d);
                if (selected != accessory5.Design)
                {
                    accessory5.Design = selected;
                    _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Calculate();
                    accessory5.UpdateAccessoryList();
                    _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateAccesoryList();
                    _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateResult();
                    _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateBlock();
                    if (_accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory5, _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// The oil separator's checkbox. The design dropdown follows the checkbox only when there
        /// is more than one design, and the compound checkbox stays locked.
        /// </summary>
        public void chkAccOilSep_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            calc.Input.TechData_SelectedType = string.Empty;
            bool chkAccOilSep = value ?? ((bool?)_accessoryInputsDto.trAccOilSep.chkAccOilSep.Value).GetValueOrDefault();

            var accessory5 = calc.GetAccessoryType<OilSeparator>(false);
            if (accessory5 != null)
            {
                _accessoryInputsDto.trAccOilSep.chkAccOilSep.Value = chkAccOilSep;
                accessory5.Enabled = chkAccOilSep;
            } // End If

            // With a single design, the dropdown stays disabled even when the separator is
            // checked.
            if (_accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Items.Count > 1)
            {
                _accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Enabled = chkAccOilSep;
            }
            else
            {
                _accessoryInputsDto.trAccOilSep.ddlAccOilSepDesign.Enabled = false;
            }
            
            _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Enabled = chkAccOilSep;
            _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateBlock();
            _accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Enabled = false;
            _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Enabled = chkAccOilSep;
            _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateResult();

            if (_accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult || chkAccOilSep)
                FireInspectEvent(calc, accessory5, _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Combined use for the oil separator. Unlike the cooler and receiver handlers, it acts
        /// only when the value differs from the accessory's CombiUse.
        /// </summary>
        public void chkAccOilSepCompound_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            var accessory5 = calc.GetAccessoryType<OilSeparator>(false);
            if (accessory5 != null)
            {
                bool c = value ?? ((bool?)_accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Value).GetValueOrDefault();

                if (accessory5.CombiUse != c)
                {
                    _accessoryInputsDto.trAccOilSep.chkAccOilSepCompound.Value = c;
                    accessory5.CombiUse = c;
                    _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Calculate();
                    _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateBlock();
                    _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateResult();
                    if (_accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory5, _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Operating point of the oil separator; recalculates only on a real change.
        /// </summary>
        public void ddlAccOilSepOpPoint_SelectedIndexChanged(CalculationBase calc, string op)
        {
            var accessory5 = calc.GetAccessoryType<OilSeparator>(false);
            if (accessory5 == null) return;

            if (op is not null)
            {
                _accessoryInputsDto.trAccOilSep.ddlAccOilSepOpPoint.Value = op;
                enAccOpPoints selected = Converter.OpPoint(op);
                if (selected != accessory5.SelectedOpPoint)
                {
                    accessory5.SelectedOpPoint = selected;
                    _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Calculate();
                    _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.UpdateResult();
                    if (_accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory5, _accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// The condenser's checkbox. Every condenser input follows the checkbox directly, including
        /// the concentration edit, which LanguageChanged also gates on WVCalc.
        /// </summary>
        public void chkAccWaCoCond_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            calc.Input.TechData_SelectedType = string.Empty;
            bool chkAccWaCoCond = value ?? ((bool?)_accessoryInputsDto.trAccWaCoCond.chkAccWaCoCond.Value).GetValueOrDefault();

            var accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accessory6 != null)
            {
                _accessoryInputsDto.trAccWaCoCond.chkAccWaCoCond.Value = chkAccWaCoCond;
                accessory6.Enabled = chkAccWaCoCond;
            } // End If

            _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Enabled = chkAccWaCoCond;
            _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
            _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondSerie.Enabled = chkAccWaCoCond;
            _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondMedium.Enabled = chkAccWaCoCond;
            _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Enabled = chkAccWaCoCond;
            _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondWaterIn.Enabled = chkAccWaCoCond;
            _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondFoulFac.Enabled = chkAccWaCoCond;
            _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Enabled = chkAccWaCoCond;
            _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
            if (_accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult || chkAccWaCoCond)
                FireInspectEvent(calc, accessory6, _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
        }

        /// <summary>
        /// Series change for the condenser. LanguageChanged runs right after the new series is
        /// stored, so the medium list and edits are rebuilt from WVCalc before recalculation.
        /// </summary>
        public void ddlAccWaCoCondSerie_SelectedIndexChanged(CalculationBase calc, string sel)
        {
            var accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accessory6 == null) return;

            if (sel is not null)
            {
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondSerie.Value = sel;
                enSeries selected = Converter.Series(sel);
                if (selected != accessory6.WVCalc.Input.Series)
                {
                    accessory6.WVCalc.Input.Series = selected;
                    LanguageChanged(calc);
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (_accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory6, _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Cooling-medium change for the condenser, in the same order as the series handler.
        /// </summary>
        public void ddlAccWaCoCondMedium_SelectedIndexChanged(CalculationBase calc, string sel)
        {
            var accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accessory6 == null) return;

            if (sel is not null)
            {
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondMedium.Value = sel;
                enCoolMedium selected = Converter.CoolMedium(sel);
                if (selected != accessory6.WVCalc.Input.CoolingMedium)
                {
                    accessory6.WVCalc.Input.CoolingMedium = selected;
                    LanguageChanged(calc);
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (_accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory6, _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Concentration edit for the condenser, which is applied only while the edit is enabled.
        /// When it is disabled, WaterConc is set to 0 without storing the value, recalculating or
        /// firing an inspect.
        /// </summary>
        public void edAccWaCoCondConz_TextChanged(CalculationBase calc, double value)
        {
            if (_accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Enabled)
            {
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Value = value;
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondConz.Text = value.ToString();

                var accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
                // A recalculation happens only when the condenser exists and the concentration
                // actually differs.
                if (accessory6 != null && accessory6.WVCalc.Input.WaterConc != value)
                {
                    accessory6.WVCalc.Input.WaterConc = value;
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (_accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory6, _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                }
            }
            else
            {
                var accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
                if (accessory6 != null)
                {
                    accessory6.WVCalc.Input.WaterConc = 0;
                }
            }
        }

        /// <summary>
        /// Water inlet temperature for the condenser. The value and text are stored, and the rest
        /// runs only when WaterInTemp changes.
        /// </summary>
        public void edAccWaCoCondWaterIn_TextChanged(CalculationBase calc, double value)
        {
            var accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accessory6 != null)
            {
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondWaterIn.Value = value;
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondWaterIn.Text = value.ToString();
                if (accessory6.WVCalc.Input.WaterInTemp != value)
                {
                    accessory6.WVCalc.Input.WaterInTemp = value;
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (_accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory6, _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Fouling factor for the condenser; the same pattern as the inlet temperature.
        /// </summary>
        public void edAccWaCoCondFoulFac_TextChanged(CalculationBase calc, double value)
        {
            var accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accessory6 != null)
            {
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondFoulFac.Value = value;
                _accessoryInputsDto.trAccWaCoCond.edAccWaCoCondFoulFac.Text = value.ToString();
                if (accessory6.WVCalc.Input.Fouling != value)
                {
                    accessory6.WVCalc.Input.Fouling = value;
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (_accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory6, _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Operating point for the condenser. A change also refreshes the block's list and redraws
        /// the block.
        /// </summary>
        public void ddlAccWaCoCondOpPoint_SelectedIndexChanged(CalculationBase calc, string sel)
        {
            var accessory6 = calc.GetAccessoryType<WaterCooledCondenser>(false);
            if (accessory6 == null) return;

            if (sel is not null)
            {
                _accessoryInputsDto.trAccWaCoCond.ddlAccWaCoCondOpPoint.Value = sel;
                enAccOpPoints selected = Converter.OpPoint(sel);
                if (selected != accessory6.SelectedOpPoint)
                {
                    accessory6.SelectedOpPoint = selected;
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Calculate();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateAccesoryList();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateBlock();
                    _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.UpdateResult();
                    if (_accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult)
                        FireInspectEvent(calc, accessory6, _accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Accessory?.Compressors[0]);
                }
            }
        }

        /// <summary>
        /// Turns the database option rows for the current compressor type into input DTOs. "cb"
        /// rows become checkboxes, "dd" rows dropdowns and "tt" rows titles; any other row type is
        /// skipped.
        /// </summary>
        private void BuildOptionList(GeneralOptions opts, CalculationBase calc)
        {
            _accessoryInputsDto.trAccOpt.tdAccOpt.tdAccOptList.Clear();

            // Rows are read for calc.Input.ComprType, so a different compressor type gives a
            // different option list.
            AccOptionsResultList l = calc.GetAccOptionsList(calc.Input.ComprType);
            foreach (var item in l.Data)
            {
                switch (item.type)
                {
                    //constructs the input list with its corresponding values
                    case ("cb"):
                        var checkbox = new AccessoryInputDto() { Type = InputTypes.CheckBox.ToString() };
                        checkbox.Id = item.id;
                        checkbox.Text = DataBase.Token(item.title, calc.Options.Lang);
                        // SetCheckboxValue sets Value and Enabled from the row's numeric value.
                        // Enabled is then assigned again from item.enabled, so the row's own
                        // enabled flag wins.
                        SetCheckboxValue(checkbox, item);
                        checkbox.Enabled = item.enabled;

                        _accessoryInputsDto.trAccOpt.tdAccOpt.tdAccOptList.Add(checkbox);
                        break;

                    case ("dd"):
                        var dd = new AccessoryInputDto() { Type = InputTypes.Select.ToString() };
                        dd.Id = item.id;
                        dd.Enabled = item.enabled;
                        // Items and the preselected value are filled before the caption.
                        SetDropDownValue(dd, item);
                        dd.Text = DataBase.Token(item.title, calc.Options.Lang);

                        _accessoryInputsDto.trAccOpt.tdAccOpt.tdAccOptList.Add(dd);
                        break;

                    case ("tt"):
                        // Title rows use the untranslated title key as their Id and the translated
                        // text as their Text.
                        var title = new AccessoryInputDto() { Id = item.title, Type = InputTypes.Text.ToString() };
                        title.Text = DataBase.Token(item.title, calc.Options.Lang);

                        _accessoryInputsDto.trAccOpt.tdAccOpt.tdAccOptList.Add(title);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the general-options results. It resets the images, sets the options kind and fires
        /// an inspect with no compressor, so results are cleared rather than copied.
        /// </summary>
        public void BtnInspectOpt_Click(CalculationBase calc)
        {
            if (calc != null)
            {
                GeneralOptions accessory7 = calc.GetAccessoryType<GeneralOptions>(false);
                if (accessory7 != null)
                {
                    _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();
                    // The kind is set through the accessory's own Calculation.Input, not through
                    // calc.Input.
                    accessory7.Calculation.Input.Acc_Kind = enAccKind.GeneralOptions;
                    // The args pair the options accessory with a null compressor. FireInspectEvent
                    // therefore sets the image and LastViewedAccResult but leaves the result list
                    // empty.
                    ResultEventArgs args = new ResultEventArgs(accessory7, null);

                    FireInspectEvent(calc, args.accessory, args.compr);
                }
            }
        }

        /// <summary>
        /// Maps a row value to checkbox state: 0 gives unchecked and editable, 1 checked and
        /// editable, 2 checked and locked, 3 unchecked and locked. Any other value leaves the DTO's
        /// defaults.
        /// </summary>
        private void SetCheckboxValue(AccessoryInputDto cb, AccOptionsResultList.datarow opt)
        {
            switch (opt.value)
            {
                case 0:
                    cb.Value = false;
                    cb.Enabled = true;
                    break;

                case 1:
                    cb.Value = true;
                    cb.Enabled = true;
                    break;

                case 3:
                    cb.Value = false;
                    cb.Enabled = false;
                    break;

                case 2:
                    cb.Value = true;
                    cb.Enabled = false;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Lists every entry of the row's dropDownList as an item whose text and value are the
        /// entry's own text.
        /// </summary>
        private void SetDropDownValue(AccessoryInputDto dd, AccOptionsResultList.datarow opt)
        {
            dd.Items = opt.dropDownList.Select(item => new AccessorySelectItem
            {
                Text = item.ToString(),
                Value = item.ToString()
            }).ToList();

            // The current value is preselected only when it appears in the list. For example, with
            // entries 0, 1 and 2, a value of 1 selects "1", while a value of 5 leaves the dropdown
            // without a value.
            int index = opt.dropDownList.IndexOf(opt.value);
            if (index != -1)
                dd.Value = opt.value.ToString();
        }

        /// <summary>
        ///     Handles the index changed event of the dropdown options
        /// </summary>
        /// <param name="calc">The calculation.</param>
        /// <param name="dropdownId">The id of the changed dropdown.</param>
        /// <param name="value">The selected value.</param>
        public void ddlAccOpt_SelectedIndexChanged(CalculationBase calc, string dropdownId, int value)
        {
            var opts = calc.GetAccessoryType<GeneralOptions>(false);
            if (opts != null)
            {
                // The options accessory records the change under the dropdown's id, and the
                // results are shown again.
                opts.OptionChanged(dropdownId, value);
                BtnInspectOpt_Click(calc);
            }
        }



        /// <summary>
        ///     Handles the CheckedChanged event of the cbAccOpt checkbox options controls.
        /// </summary>
        /// <param name="calc">The calculation.</param>
        /// <param name="checkboxId">The id of the changed checkbox.</param>
        /// <param name="value">The checked state.</param>
        public void cbAccOpt_CheckedChanged(CalculationBase calc, string checkboxId, bool value)
        {
            var opts = calc.GetAccessoryType<GeneralOptions>(false);
            if (opts != null)
            {
                // A checkbox is stored as the integer 1 when checked and 0 when unchecked, the
                // form OptionChanged takes.
                opts.OptionChanged(checkboxId, value ? 1 : 0);
                BtnInspectOpt_Click(calc);
            }
        }

        /// <summary>
        ///     Handles the CheckedChanged event of the chkAccOpt checkbox control.
        /// </summary>
        /// <param name="calc">The calculation.</param>
        /// <param name="value">The checked state; if null, the stored value is used.</param>
        public void ChkAccOpt_CheckedChanged(CalculationBase calc, bool? value = null)
        {
            var accessory7 = calc.GetAccessoryType<GeneralOptions>(false);
            if (accessory7 != null)
            {
                // An explicit value wins over the stored checkbox value; the stored value is then
                // synced back from the accessory.
                accessory7.Enabled = value ?? ((bool?)_accessoryInputsDto.trAccOpt.chkAccOpt.Value).GetValueOrDefault();
                _accessoryInputsDto.trAccOpt.chkAccOpt.Value = accessory7.Enabled;
                calc.Input.TechData_SelectedType = string.Empty;
                BtnInspectOpt_Click(calc);
            } // End If
        }

        /// <summary>
        /// Inspects a block handed in directly. The block must not be null, and its accessory needs
        /// at least one compressor for index 0.
        /// </summary>
        public void ucAccParts_InspectEvent(CalculationBase calc, UcAccBlock ucAccBlock)
        {
            if (ucAccBlock.Accessory is not null)
            {
                _accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.ResetAllInspectImages();
                calc.Input.Acc_Kind = ucAccBlock.Accessory.Type;
                FireInspectEvent(calc, ucAccBlock.Accessory, ucAccBlock.Accessory.Compressors[0]);
            }
        }

        /// <summary>
        /// Moves one accessory's results into calc.Output.AccRes and records it as the last viewed
        /// result. A null accessory does nothing.
        /// </summary>
        public void FireInspectEvent(CalculationBase calc, AccessoryBase accessory, AccessoryCompressor compr)
        {
            if (accessory != null)
            {
                // The product image is chosen from the type of the first combined result; with no
                // results the type stays empty.
                var rw = accessory.CombiResult.FirstOrDefault();
                string type = string.Empty;
                if (rw?.Type != null)
                {
                    type = rw.Type;
                }

                // RC-02 has no result type => hard coded
                if (accessory.Type == enAccKind.GeneralOptions)
                    type = "CM-RC-02";

                // An empty image name clears the image; otherwise the URL is UrlHelper.BaseUrl
                // followed by "img/products/" and the name.
                string image = calc.GetAccessoryImg(type);
                _accessoryInputsDto.AccessoryImg = string.IsNullOrEmpty(image)
                                        ? string.Empty 
                                        : UrlHelper.BaseUrl + "img/products/" + image;

                // The result list is cleared whether or not a compressor is passed, so a null
                // compressor leaves calc.Output.AccRes.ResList empty. calc.Output must exist here.
                calc.Output.AccRes.ResList.Clear();
                if (compr != null)
                {
                    // Results are added, and the error state is reset to 0 with empty text before
                    // any errors are applied.
                    calc.Output.AccRes.ResList.AddRange(accessory.CombiResult);
                    calc.Output.AccRes.Error = 0;
                    calc.Output.AccRes.ErrorText = "";
                    // Any error sets Error to -1, and each message is appended followed by "\r\n".
                    // For example, two errors "A" and "B" give "A\r\nB\r\n".
                    if (accessory.CombiError.Count > 0)
                    {
                        calc.Output.AccRes.Error = -1;
                        foreach (var item in accessory.CombiError)
                        {
                            calc.Output.AccRes.ErrorText += item + "\r\n";
                        }
                    }

                    // Hints are replaced, not accumulated: the list is cleared, then every hint of
                    // the accessory is added.
                    calc.Output.AccRes.HintText.Clear();
                    if (accessory.CombiHint.Count > 0)
                    {
                        foreach (var item in accessory.CombiHint)
                        {
                            calc.Output.AccRes.HintText.Add(item);
                        }
                    }

                    // GetPresetList and GetResultMatrixAcc run only after new results were copied
                    // in.
                    calc.GetPresetList();
                    calc.GetResultMatrixAcc();
                }
                // LastViewedAccResult is set even when no compressor was passed;
                // GenerateAccessoryInputsDto reads it to choose the block to show.
                calc.LastViewedAccResult = accessory.Type;
            }
        }

        /// <summary>
        /// Applies each changed key from the client to its handler in list order, so later keys see
        /// the effects of earlier ones. Block keys act on the passed DTO while the named handlers
        /// act on the stored one; the two coincide when the caller passes what
        /// GenerateAccessoryInputsDto returned.
        /// </summary>
        public async Task<AccessoryInputsDto> UpdateAccessoryInput(CalculationBase calc, AccessoryInputsDto accessoryInputsDto, List<KeyValuePair<string, object>> keyValues)
        {
            foreach (var (key, val) in keyValues)
            {
                switch (key)
                {
                    case "chkAccMotCpl":
                        // Checkbox values are turned into a JSON document with Json.More's
                        // ToJsonDocument and deserialized as bool before the handler runs.
                        var chkAccMotCpl = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccMotCpl_CheckedChanged(calc, chkAccMotCpl);
                        break;
                    case "ddlAccMotCplProtCl":
                        // Dropdown values are passed on as their text; the handler converts and
                        // compares them.
                        ddlAccMotCplProtCl_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "ddlAccMotCplEfficCl":
                        ddlAccMotCplEfficCl_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "ddlAccMotCplOpPoint":
                        ddlAccMotCplOpPoint_SelectedIndexChanged(calc, val.ToString()!);
                        break;

                    case "chkAccOilCool":
                        var chkAccOilCool = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccOilCool_CheckedChanged(calc, chkAccOilCool);
                        break;
                    case "ddlAccOilCoolType":
                        ddlAccOilCoolType_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "edAccOilCoolTemp":
                        // Numeric inputs default to NaN when the value is null; otherwise the JSON
                        // is deserialized as a double. A NaN then reaches the handler as a value
                        // that never equals the stored one.
                        double doubleValueAccOilCoolTemp = double.NaN;
                        if (val != null)
                        {
                            var newvalAccOilCoolTemp = JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(double));
                            doubleValueAccOilCoolTemp = Convert.ToDouble(newvalAccOilCoolTemp);
                        }
                        edAccOilCoolTemp_TextChanged(calc, doubleValueAccOilCoolTemp);
                        break;
                    case "edAccOilCoolWaterTempDiff":
                        double doubleValueAccOilCoolWaterTempDiff = double.NaN;
                        if (val != null)
                        {
                            var newvalAccOilCoolWaterTempDiff = JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(double));
                            doubleValueAccOilCoolWaterTempDiff = Convert.ToDouble(newvalAccOilCoolWaterTempDiff);
                        }
                        edAccOilCoolWaterTempDiff_TextChanged(calc, doubleValueAccOilCoolWaterTempDiff);
                        break;
                    case "chkAccOilCoolCompound":
                        var chkAccOilCoolCompound = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccOilCoolCompound_CheckedChanged(calc, chkAccOilCoolCompound);
                        break;
                    case "ddlAccOilCoolOpPoint":
                        ddlAccOilCoolOpPoint_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "ddlAccOilCoolWaterTempDiff":
                        ddlAccOilCoolWaterTempDiff_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "ddlAccOilCoolSeries":
                        ddlAccOilCoolSeries_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "chkAccOilCoolInclOldTypes":
                        var chkAccOilCoolInclOldTypes = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccOilCoolInclOldTypes_CheckedChanged(calc, chkAccOilCoolInclOldTypes);
                        break;

                    case "chkAccEFI":
                        var chkAccEFI = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccEFI_CheckedChanged(calc, chkAccEFI);
                        break;
                    case "ddlAccEFIOpPoint":
                        ddlAccEFIOpPoint_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "ddlAccEFIProtCl":
                        ddlAccEFIProtCl_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "chkAccInclOldTypes":
                        var chkAccInclOldTypes = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccInclOldTypes_CheckedChanged(calc, chkAccInclOldTypes);
                        break;
                    case "tbAmbTempEFI":
                        double doubleValueAmbTempEFI = double.NaN;
                        if (val != null)
                        {
                            var newvalAmbTempEFI = JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(double));
                            doubleValueAmbTempEFI = Convert.ToDouble(newvalAmbTempEFI);
                        }
                        tbAmbTempEFI_TextChanged(calc, doubleValueAmbTempEFI);
                        break;
                    case "tbSeaHeightEFI":
                        double doubleValueSeaHeightEFI = double.NaN;
                        if (val != null)
                        {
                            var newvalSeaHeightEFI = JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(double));
                            doubleValueSeaHeightEFI = Convert.ToDouble(newvalSeaHeightEFI);
                        }
                        tbSeaHeightEFI_TextChanged(calc, doubleValueSeaHeightEFI);
                        break;

                    case "chkAccLiqRec":
                        var chkAccLiqRec = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccLiqRec_CheckedChanged(calc, chkAccLiqRec);
                        break;
                    case "ddlAccLiqRecType":
                        ddlAccLiqRecType_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "edAccLiqRecCap":
                        double doubleValueAccLiqRecCap = double.NaN;
                        if (val != null)
                        {
                            var newval = JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(double));
                            doubleValueAccLiqRecCap = Convert.ToDouble(newval);
                        }
                        edAccLiqRecCap_TextChanged(calc, doubleValueAccLiqRecCap);
                        break;
                    case "chkAccLiqRecCompound":
                        var chkAccLiqRecCompound = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccLiqRecCompound_CheckedChanged(calc, chkAccLiqRecCompound);
                        break;
                    case "ddlAccLiqRecCap":
                        ddlAccLiqRecCap_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "ddlAccLiqRecOpPoint":
                        ddlAccLiqRecOpPoint_SelectedIndexChanged(calc, val.ToString()!);
                        break;

                    case "chkAccOilSep":
                        var chkAccOilSep = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccOilSep_CheckedChanged(calc, chkAccOilSep);
                        break;
                    case "ddlAccOilSepDesign":
                        ddlAccOilSepDesign_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "chkAccOilSepCompound":
                        var chkAccOilSepCompound = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccOilSepCompound_CheckedChanged(calc, chkAccOilSepCompound);
                        break;
                    case "ddlAccOilSepOpPoint":
                        ddlAccOilSepOpPoint_SelectedIndexChanged(calc, val.ToString()!);
                        break;

                    case "chkAccWaCoCond":
                        var chkAccWaCoCond = Convert.ToBoolean(JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(bool)));
                        chkAccWaCoCond_CheckedChanged(calc, chkAccWaCoCond);
                        break;
                    case "ddlAccWaCoCondSerie":
                        ddlAccWaCoCondSerie_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "ddlAccWaCoCondMedium":
                        ddlAccWaCoCondMedium_SelectedIndexChanged(calc, val.ToString()!);
                        break;
                    case "edAccWaCoCondConz":
                        double doubleValueAccWaCoCondConz = double.NaN;
                        if (val != null)
                        {
                            var newvalAccWaCoCondConz = JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(double));
                            doubleValueAccWaCoCondConz = Convert.ToDouble(newvalAccWaCoCondConz);
                        }
                        edAccWaCoCondConz_TextChanged(calc, doubleValueAccWaCoCondConz);
                        break;
                    case "edAccWaCoCondWaterIn":
                        double doubleValueAccWaCoCondWaterIn = double.NaN;
                        if (val != null)
                        {
                            var newvalAccWaCoCondWaterIn = JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(double));
                            doubleValueAccWaCoCondWaterIn = Convert.ToDouble(newvalAccWaCoCondWaterIn);
                        }
                        edAccWaCoCondWaterIn_TextChanged(calc, doubleValueAccWaCoCondWaterIn);
                        break;
                    case "edAccWaCoCondFoulFac":
                        double doubleValueAccWaCoCondFoulFac = double.NaN;
                        if (val != null)
                        {
                            var newvalAccWaCoCondFoulFac = JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(double));
                            doubleValueAccWaCoCondFoulFac = Convert.ToDouble(newvalAccWaCoCondFoulFac);
                        }
                        edAccWaCoCondFoulFac_TextChanged(calc, doubleValueAccWaCoCondFoulFac);
                        break;
                    case "ddlAccWaCoCondOpPoint":
                        ddlAccWaCoCondOpPoint_SelectedIndexChanged(calc, val.ToString()!);
                        break;

                    // Block keys carry a JSON object with InputIdx and SelectedIdx. The block
                    // applies the selection, and the block's inspect handler runs right after.
                    case "UcAccBlockMotCpl":
                        var InputsValueSelectInputBlockMotCpl = JsonSerializer.Deserialize<JsonElement>(val.ToJsonDocument());
                        // A JSON null skips this key with continue, which moves straight to the
                        // next pair.
                        if (InputsValueSelectInputBlockMotCpl.ValueKind == JsonValueKind.Null) continue;

                        AccessorySelectInputBlockDto selectInputsValueMotCpl = new();

                        // A missing InputIdx or SelectedIdx keeps the default of the new
                        // AccessorySelectInputBlockDto.
                        if (InputsValueSelectInputBlockMotCpl.TryGetProperty("InputIdx", out JsonElement InputIdxValueMotCpl))
                        {
                            // The element's text is parsed as int: JSON 3 or "3" both give 3,
                            // while a non-integer text throws FormatException.
                            selectInputsValueMotCpl.InputIdx = int.Parse(InputIdxValueMotCpl.ToString());
                        }
                        if (InputsValueSelectInputBlockMotCpl.TryGetProperty("SelectedIdx", out JsonElement SelectedIdxValueMotCpl))
                        {
                            selectInputsValueMotCpl.SelectedIdx = int.Parse(SelectedIdxValueMotCpl.ToString());
                        }
                        accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl
                            .DdlAccSelectInputChanged(
                                selectInputsValueMotCpl.InputIdx,
                                selectInputsValueMotCpl.SelectedIdx);
                        // The handler gets the BlockEventArgs as sender, matching the cast it
                        // performs, and a null e.
                        UcAccBlockMotCpl_InspectEvent(
                            new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl)
                            , null);
                        break;
                    case "UcAccBlockLiqRec":
                        var InputsValueSelectInputBlockLiqRec = JsonSerializer.Deserialize<JsonElement>(val.ToJsonDocument());
                        if (InputsValueSelectInputBlockLiqRec.ValueKind == JsonValueKind.Null) continue;

                        AccessorySelectInputBlockDto selectInputsValueLiqRec = new();

                        if (InputsValueSelectInputBlockLiqRec.TryGetProperty("InputIdx", out JsonElement InputIdxValueLiqRec))
                        {
                            selectInputsValueLiqRec.InputIdx = int.Parse(InputIdxValueLiqRec.ToString());
                        }
                        if (InputsValueSelectInputBlockLiqRec.TryGetProperty("SelectedIdx", out JsonElement SelectedIdxValueLiqRec))
                        {
                            selectInputsValueLiqRec.SelectedIdx = int.Parse(SelectedIdxValueLiqRec.ToString());
                        }
                        accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec
                            .DdlAccSelectInputChanged(
                                selectInputsValueLiqRec.InputIdx,
                                selectInputsValueLiqRec.SelectedIdx);
                        UcAccBlockLiqRec_InspectEvent(
                            new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec)
                            , null);
                        break;
                    case "UcAccBlockEFI":
                        var InputsValueSelectInputBlockEFI = JsonSerializer.Deserialize<JsonElement>(val.ToJsonDocument());
                        if (InputsValueSelectInputBlockEFI.ValueKind == JsonValueKind.Null) continue;

                        AccessorySelectInputBlockDto selectInputsValueEFI = new();

                        if (InputsValueSelectInputBlockEFI.TryGetProperty("InputIdx", out JsonElement InputIdxValueEFI))
                        {
                            selectInputsValueEFI.InputIdx = int.Parse(InputIdxValueEFI.ToString());
                        }
                        if (InputsValueSelectInputBlockEFI.TryGetProperty("SelectedIdx", out JsonElement SelectedIdxValueEFI))
                        {
                            selectInputsValueEFI.SelectedIdx = int.Parse(SelectedIdxValueEFI.ToString());
                        }
                        accessoryInputsDto.trAccEFI.UcAccBlockEFI
                            .DdlAccSelectInputChanged(
                                selectInputsValueEFI.InputIdx,
                                selectInputsValueEFI.SelectedIdx);
                        UcAccBlockEFI_InspectEvent(
                            new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccEFI.UcAccBlockEFI)
                            , null);
                        break;

                    default:
                        // The oil cooler block key is matched with Contains, so any key containing
                        // that name lands here; the separator and condenser keys must match
                        // exactly.
                        if (key.Contains("UcAccBlockOilCool"))
                        {
                            var InputsValueSelectInputBlockOilCool = JsonSerializer.Deserialize<JsonElement>(val.ToJsonDocument());
                            if (InputsValueSelectInputBlockOilCool.ValueKind == JsonValueKind.Null) continue;

                            AccessorySelectInputBlockDto selectInputsValueOilCool = new();

                            if (InputsValueSelectInputBlockOilCool.TryGetProperty("InputIdx", out JsonElement InputIdxValueOilCool))
                            {
                                selectInputsValueOilCool.InputIdx = int.Parse(InputIdxValueOilCool.ToString());
                            }
                            if (InputsValueSelectInputBlockOilCool.TryGetProperty("SelectedIdx", out JsonElement SelectedIdxValueOilCool))
                            {
                                selectInputsValueOilCool.SelectedIdx = int.Parse(SelectedIdxValueOilCool.ToString());
                            }
                            accessoryInputsDto.trAccOilCool.UcAccBlockOilCool
                                .DdlAccSelectInputChanged(
                                    selectInputsValueOilCool.InputIdx,
                                    selectInputsValueOilCool.SelectedIdx);
                            UcAccBlockOilCool_InspectEvent(
                                new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccOilCool.UcAccBlockOilCool)
                                , null);
                        }
                        else if (key.Equals("UcAccBlockOilSep"))
                        {
                            var InputsValueSelectInputBlockOilSep = JsonSerializer.Deserialize<JsonElement>(val.ToJsonDocument());
                            if (InputsValueSelectInputBlockOilSep.ValueKind == JsonValueKind.Null) continue;

                            AccessorySelectInputBlockDto selectInputsValueOilSep = new();

                            if (InputsValueSelectInputBlockOilSep.TryGetProperty("InputIdx", out JsonElement InputIdxValueOilSep))
                            {
                                selectInputsValueOilSep.InputIdx = int.Parse(InputIdxValueOilSep.ToString());
                            }
                            if (InputsValueSelectInputBlockOilSep.TryGetProperty("SelectedIdx", out JsonElement SelectedIdxValueOilSep))
                            {
                                selectInputsValueOilSep.SelectedIdx = int.Parse(SelectedIdxValueOilSep.ToString());
                            }
                            accessoryInputsDto.trAccOilSep.UcAccBlockOilSep
                                .DdlAccSelectInputChanged(
                                    selectInputsValueOilSep.InputIdx,
                                    selectInputsValueOilSep.SelectedIdx);
                            UcAccBlockOilSep_InspectEvent(
                                new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccOilSep.UcAccBlockOilSep)
                                , null);
                        }
                        else if (key.Equals("UcAccBlockWaCoCond"))
                        {
                            var InputsValueSelectInputBlockWaCoCond = JsonSerializer.Deserialize<JsonElement>(val.ToJsonDocument());
                            if (InputsValueSelectInputBlockWaCoCond.ValueKind == JsonValueKind.Null) continue;

                            AccessorySelectInputBlockDto selectInputsValueWaCoCond = new();

                            if (InputsValueSelectInputBlockWaCoCond.TryGetProperty("InputIdx", out JsonElement InputIdxValueWaCoCond))
                            {
                                selectInputsValueWaCoCond.InputIdx = int.Parse(InputIdxValueWaCoCond.ToString());
                            }
                            if (InputsValueSelectInputBlockWaCoCond.TryGetProperty("SelectedIdx", out JsonElement SelectedIdxValueWaCoCond))
                            {
                                selectInputsValueWaCoCond.SelectedIdx = int.Parse(SelectedIdxValueWaCoCond.ToString());
                            }
                            accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond
                                .DdlAccSelectInputChanged(
                                    selectInputsValueWaCoCond.InputIdx,
                                    selectInputsValueWaCoCond.SelectedIdx);
                            UcAccBlockWaCoCond_InspectEvent(
                                new UcAccBlockService.BlockEventArgs(calc, accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond)
                                , null);
                        }
                        else if (key.Equals("chkAccOpt"))
                        {
                            //Checked changed
                            var AccessoryDtoData = JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(AccessoryInputDto));
                            // The general options checkbox arrives as a whole AccessoryInputDto; a
                            // value that does not deserialize to one skips the key.
                            if (AccessoryDtoData is not AccessoryInputDto accessoryDto) continue;

                            if (accessoryDto.Value is JsonElement value)
                            {
                                // GetBoolean throws unless the element is JSON true or false.
                                bool boolValue = Convert.ToBoolean(value.GetBoolean());
                                ChkAccOpt_CheckedChanged(calc, boolValue);
                                // After the change, the whole page is regenerated, and the local
                                // DTO now refers to the result.
                                accessoryInputsDto = await GenerateAccessoryInputsDto(calc);
                            }
                        }
                        else if (key.Equals("enAccKind"))
                        {
                            // "enAccKind" switches the displayed result to the named accessory
                            // without changing any inputs.
                            AccessoryResultDetails(calc, val.ToString()!, accessoryInputsDto);
                        }
                        else
                        {
                            // Any other key is taken as a single general-option input, either a
                            // CheckBox or a Select, identified by its Id.
                            var accessoryDtoData = JsonSerializer.Deserialize(val.ToJsonDocument(), typeof(AccessoryInputDto));
                            if (accessoryDtoData is not AccessoryInputDto accessoryDto)
                                continue;

                            if (accessoryDto.Type == "CheckBox")
                            {
                                if (accessoryDto.Id == null) continue;

                                if (accessoryDto.Value is not JsonElement jsonElement) continue;

                                cbAccOpt_CheckedChanged(calc, accessoryDto.Id, jsonElement.GetBoolean());
                                accessoryInputsDto = await GenerateAccessoryInputsDto(calc);
                            }
                            else if (accessoryDto.Type == "Select")
                            {
                                if (accessoryDto.Value is not JsonElement jsonElement) continue;

                                // A Select value arrives as a JSON string and must parse as an
                                // integer; for example, "2" applies option value 2, while a
                                // non-numeric text is ignored.
                                string project = jsonElement.GetString()!;
                                int intVal;
                                if (accessoryDto.Id != null && int.TryParse(project, out intVal))
                                {
                                    ddlAccOpt_SelectedIndexChanged(calc, accessoryDto.Id, intVal);
                                    accessoryInputsDto = await GenerateAccessoryInputsDto(calc);
                                }
                            }
                        }
                        break;
                }
            }

            // Tabs are rebuilt after all keys are processed, so they reflect the final Acc_Kind
            // and module.
            accessoryInputsDto.AccessoryTabs = GetAccessoriesTabs(calc);
            return accessoryInputsDto;
        }

        /// <summary>
        /// Builds the five result tabs with localized names; the limits tab is hidden under certain
        /// modes.
        /// </summary>
        private List<TabDto> GetAccessoriesTabs(CalculationBase calc)
        {
            UserData u = calc.User;
            enLanguage lang = calc.Options.Lang;
            string limitsTabName = DataBase.Token("WEB_Limits", lang);

            var tabs = new List<TabDto>
            {
                new("results", DataBase.Token("PAR_Res", lang)),
                new("limits", limitsTabName),
                new("techData", DataBase.Token("Dat_TDat", lang)),
                new("dimensions", DataBase.Token("WEB_Dimensions", lang)),
                new("documentation", DataBase.Token("PAR_Doku", lang))
            };

            // The condition holds in accessory mode for any kind except the external frequency
            // inverter, or for modules WV or SQD. When it holds, the limits tab is set invisible;
            // for example, ModeACC with Acc_Kind OilSepar hides it.
            var showLimitsTab = (calc.Input.ModeACC && calc.Input.Acc_Kind != enAccKind.ExtFrequInverter) || calc.Input.ModulID == enModulID.WV || calc.Input.ModulID == enModulID.SQD;

            if (showLimitsTab)
            {
                // The tab is found by comparing Name with the localized limits text computed
                // above.
                var limitsTab = tabs.First(x => x.Name == limitsTabName);
                limitsTab.Visible = false;
            }

            return tabs;
        }

        /// <summary>
        /// Switches the displayed result to one accessory by name. The block is inspected, all
        /// flags are cleared, and that block is marked displayed; an unknown name changes nothing.
        /// </summary>
        public void AccessoryResultDetails(CalculationBase calc, string resultView, AccessoryInputsDto accessoryInputsDto)
        {
            switch (resultView)
            {
                // The horizontal and vertical receiver names both map to the receiver block.
                case "LiqReceiverHoriz":
                case "LiqReceiverVert":
                    accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.Inspect(calc);
                    ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccLiqRec.UcAccBlockLiqRec.IsInitialDisplayedResult = true;
                    break;
                case "MotorCoupl":
                    accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.Inspect(calc);
                    ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccMotCpl.UcAccBlockMotCpl.IsInitialDisplayedResult = true;
                    break;
                case "OilSepar":
                    accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.Inspect(calc);
                    ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccOilSep.UcAccBlockOilSep.IsInitialDisplayedResult = true;
                    break;
                // Both the air and the water cooler names map to the oil cooler block.
                case "OilCoolerAir":
                case "OilCoolerWater":
                    accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.Inspect(calc);
                    ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccOilCool.UcAccBlockOilCool.IsInitialDisplayedResult = true;
                    break;
                case "WaterCooledCondenser":
                    accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.Inspect(calc);
                    ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccWaCoCond.UcAccBlockWaCoCond.IsInitialDisplayedResult = true;
                    break;
                case "ExtFrequInverter":
                    accessoryInputsDto.trAccEFI.UcAccBlockEFI.Inspect(calc);
                    ResetActiveBlocks(accessoryInputsDto);
                    accessoryInputsDto.trAccEFI.UcAccBlockEFI.IsInitialDisplayedResult = true;
                    break;
                // General options have no block or flag; their results are shown through
                // BtnInspectOpt_Click, and the block flags stay as they were.
                case "GeneralOptions":
                    BtnInspectOpt_Click(calc);
                    break;
            }
        }
    }
}
