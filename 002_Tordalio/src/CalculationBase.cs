using Tordalio.Accessories;
using TordalioTypes.Queries;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
    {
        /// <summary>
        /// Error code of a result that holds no error.
        /// </summary>
        public const int ERR_SUCCESS = 0;
        public const int BASERESULT_OK = ERR_SUCCESS;

        /// <summary>
        /// The order matters. The user is stored first because Options reads it, and Reset runs
        /// last because it needs the input data and the UILogic created on demand by GetUILogic.
        /// </summary>
        protected CalculationBase(UserData user = null)
        {
            this.user = user;
            InitInputData();
            GetCapTabRange();
            RegisterInputEvents();

            Reset();
        }
        public virtual enModulID InheritedModule
        {
            get { throw new NotImplementedException("Property ModelType not implemented in base class"); }
        }

        /// <summary>
        /// Flags_IPUnits is only set here when a user exists. Reset sets it again from Options
        /// either way.
        /// </summary>
        protected virtual void InitInputData()
        {
            if (User != null)
            {
                Input.Flags_IPUnits = (User.Options.UnitSystem == enUnitSystem.IP);
            }

            InitAccessoryInputData();
        }
        /// <summary>
        /// The defaults depend on the unit system, so IP and non-IP users start with different
        /// numbers for sea height and ambient temperature.
        /// </summary>
        public virtual void InitAccessoryInputData()
        {
            Input.EfiSeaHeight = (Options.UnitSystem == enUnitSystem.IP ? 3000 : 1000);
            Input.EfiTempAmbient = (Options.UnitSystem == enUnitSystem.IP ? 100 : 40);
            Input.LiquidReceiverCoolingPower = 6.78;
        }
        public virtual void Dispose()
        {
            UnregisterInputEvents();
        }
        /// <summary>
        /// This must remove exactly the handlers that RegisterInputEvents adds. Otherwise a
        /// disposed calculation keeps receiving Input events.
        /// </summary>
        protected virtual void UnregisterInputEvents()
        {
            Input.ModePARChanged -= Input_ModePARChanged;
            Input.PowerCtrlTypeChanged -= Input_PowerCtrlTypeChanged;
            Input.WithIQModuleChanged -= WithIQModuleChanged;
        }
        protected virtual void RegisterInputEvents()
        {
            Input.ModePARChanged += Input_ModePARChanged;
            Input.PowerCtrlTypeChanged += Input_PowerCtrlTypeChanged;
            Input.WithIQModuleChanged += WithIQModuleChanged;
        }
        private void Input_ModePARChanged(object sender, EventArgs e)
        {
            ResetAccessorySettings();
        }
        /// <summary>
        /// Any control type other than VarSpeed or EFS forces the capacity setting back to 100.
        /// </summary>
        private void Input_PowerCtrlTypeChanged(object sender, EventArgs e)
        {
            if (Input.PowerCtrlType != enPowCtrlType.CRStepless && Input.PowerCtrlType != enPowCtrlType.CRSteps)
            {
                Input.CapReg = 100;
            }
        }
        /// <summary>
        /// This removes the compressor data stored for the currently selected type whenever the IQ
        /// module setting changes.
        /// </summary>
        private void WithIQModuleChanged(object sender, EventArgs e)
        {
            ComprData.Set.Remove(Input.TechData_SelectedType);
        }

        private Guid sessionGuid = Guid.NewGuid();
        public Guid SessionGuid
        {
            get { return sessionGuid; }
            set { sessionGuid = value; }
        }

        long calcid = 0;
        public long CalcID
        {
            get { return calcid; }
            set { calcid = value; }
        }

        #region UILogic
        private UILogicBase uiLogic;
        public UILogicBase UILogic
        {
            // UILogic is created on first access and then reused for the lifetime of this
            // calculation.
            get
            {
                if (uiLogic == null)
                {
                    uiLogic = GetUILogic();
                }
                return uiLogic;
            }
        }

        public bool NeedsAdditionalCooling
        {
            // This is false when there is no output or no result list. It is true as soon as one
            // operating point has a CapacityAddc above 0.
            get
            {
                bool bNeedsAdditionalCooling = false;

                if ((Output != null) && (Output.CalcResList != null))
                {
                    foreach (OpPointResult calcRes in Output.CalcResList)
                    {
                        if (calcRes.CapacityAddc > 0)
                        {
                            bNeedsAdditionalCooling = true;
                            break;
                        }
                    }
                }

                return bNeedsAdditionalCooling;
            }
        }
        #endregion

        #region Accessory

        private List<Tordalio.Accessories.AccessoryBase> accessories = new List<Tordalio.Accessories.AccessoryBase>();
        /// <summary>
        /// Liste mit zugehörigen Kälteanlagenkomponenten
        /// </summary>
        public List<Tordalio.Accessories.AccessoryBase> Accessories
        {
            get
            {
                return accessories;
            }
            set
            {
                accessories = value;
            }
        }

        enAccKind _lastViewedAccResult = enAccKind.undefined;
        public enAccKind LastViewedAccResult
        {
            get { return _lastViewedAccResult; }
            set { _lastViewedAccResult = value; }
        }

        protected virtual void CreateAccessories()
        {

        }

        // Löschen aller KK-Komponenten und des Berechnungsergebnisses
        protected virtual void DestroyAccessories()
        {
            if (accessories != null)
                accessories.Clear();
        }

        /// <summary>
        /// The `is` check also matches subclasses of TAcc, and the first match in the list wins.
        /// With create set and no match, a new accessory is initialised with this calculation and
        /// added, so each call adds at most one.
        /// </summary>
        public TAcc GetAccessoryType<TAcc>(bool create = false) where TAcc : Accessories.AccessoryBase, new()
        {
            TAcc acc = default(TAcc);

            foreach (Tordalio.Accessories.AccessoryBase _aks in accessories)
            {
                if (_aks is TAcc)
                {
                    acc = (TAcc)_aks;
                    break;
                }
            }
            if (acc == null && create)
            {
                acc = new TAcc();
                acc.Init(this);
                accessories.Add(acc);
            }
            return acc;
        }

        #region Create Acessories
        protected virtual LiquidReceiver CreateLiquidReceiver() { return GetAccessoryType<Accessories.LiquidReceiver>(true); }

        protected virtual OilCooler CreateOilCooler() { return GetAccessoryType<Accessories.OilCooler>(true); }

        protected virtual OilSeparator CreateOilSeparator() { return GetAccessoryType<Accessories.OilSeparator>(true); }

        protected virtual MotorCoupling CreateMotorCoupling() { return GetAccessoryType<Accessories.MotorCoupling>(true); }

        protected virtual WaterCooledCondenser CreateWaterCooledCondenser() { return GetAccessoryType<Accessories.WaterCooledCondenser>(true); }

        protected virtual ExtFrequInverter CreateExtFrequInverter() { return GetAccessoryType<Accessories.ExtFrequInverter>(true); }

        protected virtual GeneralOptions CreateGeneralOptions() { return GetAccessoryType<Accessories.GeneralOptions>(true); }
        #endregion

        // Kompressordaten an KK-Komponenten weiterleiten
        public virtual void UpdateAccessories()
        {
            foreach (Tordalio.Accessories.AccessoryBase _aks in accessories)
            {
                _aks.UpdateCompressorList();
            }
        }

        // Reset und Löschen der KK-Konfiguration entspricht Neustart der Berechnung
        public void ResetAccessorySettings()
        {
            foreach (Tordalio.Accessories.AccessoryBase _aks in accessories)
            {
                _aks.Reset();
                _aks.ResetSelectedAccessory();
            }
        }

        public bool HasAccessories
        {
            get { return accessories.Count > 0; }
        }

        /// <summary>
        /// Every token from the database becomes one input, filled with the current calculation
        /// value. The combination rows for compressorType then decide, for each input, whether it
        /// is shown, enabled and which values it offers. If the combination query fails, all tokens
        /// come back enabled and unfiltered.
        /// </summary>
        public virtual AccOptionsResultList GetAccOptionsList(string compressorType)
        {
            AccOptionsResultList accInputList = new AccOptionsResultList();

            #region Get data into the AccOptionsResultList

            #region get token data

            // Get all possible token values from the DB
            SqlDataBase dbItf = new SqlDataBase();
            var tokenDataQuery = dbItf.SqlQuery(TordalioDataQueries.GetCMRC02TokensQuery());

            if (tokenDataQuery.Success)
            {
                foreach (var inputRow in tokenDataQuery.Data)
                {
                    var type = inputRow["objType"].s;

                    var input = new AccOptionsResultList.datarow()
                    {
                        type = type,
                        value = Input.GetGeneralAccessoryOption(inputRow["OptionID"].s, 0), // get the value from the calculation input
                        title = inputRow["token_input"].s,
                        id = inputRow["OptionID"].s,
                        enabled = true
                    };

                    // Only CRII and SU get a fixed value list here. For other dropdowns this list
                    // is replaced later from the combination data.
                    if (inputRow["OptionID"].s == "CRII")
                    {
                        input.dropDownList = new List<int>() { 0, 1, 2, 3, 4, 5, 6 }; // for CRII combo-object in UI
                    }
                    else if (inputRow["OptionID"].s == "SU")
                    {
                        input.dropDownList = new List<int>() { 0, 1 }; // for SU drop-down-list in UI
                    }

                    accInputList.Data.Add(input);
                }
            }
            #endregion

            #region get combination data

            string sql = TordalioDataQueries.GetCMRC02CombinationsQuery();
            var pars = new Dictionary<string, object> { { "@compressorType", compressorType } };
            var result = dbItf.SqlQuery(sql, pars); // Get all possible combinations of accessory inputs from DB

            if (!result.Success)
                return accInputList; // no valid combination data -> Handle in UI

            #endregion

            foreach (var accOptionInputDataRow in accInputList.Data)
            {
                var inputName = accOptionInputDataRow.id;

                // all possible values for this accessory input where could have been selected before
                var possibleValues = result.Data.Select(x =>
                    x.FirstOrDefault(y => y.Key == inputName).Value.s).Distinct().ToList(); // take the specific input key

                var input = accInputList.Data.First(x => x.id == accOptionInputDataRow.id);

                // enable input if it is possible to choose between at least two different values
                input.enabled = possibleValues.Count > 1;

                // set possible combos
                if (possibleValues.Count == 1) // only one combination possible
                {
                    input.value = Int32.Parse(possibleValues.First());
                    input.isVisible = input.value != 0; // Dropdowns and CheckBoxes with value 0 are not available as input for the calculation -> don't display it
                }
                // Validity is always judged against the current values of all other inputs.
                // Because earlier inputs may already have been changed in this loop, the result
                // depends on the row order.
                var otherInputDataRows = accInputList.Data.Where(x => x.id != input.id).ToList(); // All other accessory inputs from the data set, always without the current input

                if (input.type == "dd" || input.type == "cb") //remove impossible combos in the dropdownlist or checkbox for this accessory
                {
                    // Example: the combinations allow 0, 2 and 4, and the current value is 3. The
                    // value switches to 0. Then 2 and 4 stay only if some combination pairs them
                    // with the present values of every other input. Parse requires numeric
                    // strings.
                    if (input.type == "dd")
                    {
                        input.dropDownList.Clear(); // Remove current dropdown data
                        var possibleValuesList = possibleValues.Select(s => int.Parse(s)).ToList();
                        input.dropDownList.AddRange(possibleValuesList); // Add the correct initial value range -> remove currently impossible intermediate values from result

                        input.value = possibleValuesList.Contains(input.value) ? input.value : possibleValuesList.First(); // If the current input.value is not avail for CMRC02 switch to first avail value

                        // iterate through all input combis for current accessory input
                        foreach (var tmpValue in possibleValuesList.Where(x => x != input.value)) // remove the impossible combos in the dropdownlist
                        {
                            // Remove current value if no valid combination exists
                            if (!CMRC02CombinationExists(result.Data, otherInputDataRows, input.id, tmpValue))
                            {
                                input.dropDownList.Remove(tmpValue);
                            }
                        }

                        input.enabled = input.dropDownList.Count > 1; // enable the dropdowns if more than one valid combo exists
                    }
                    else if (input.type == "cb")
                    {
                        int nextNotCurrentValue = (input.value == 0) ? 1 : 0; // get the value from the checkbox which is not the current one

                        // check if there is a valid combination with the not current value of the input in the DB
                        bool combinationAvailable = CMRC02CombinationExists(result.Data, otherInputDataRows, input.id, nextNotCurrentValue);

                        input.enabled = combinationAvailable; // just show checkboxes if there are different valid combos possible
                    }
                }
            }

            // Only the remaining visible inputs take part in the match below.
            accInputList.Data.RemoveAll(x => !x.isVisible); // remove all input with single combos in the data

            // This finds the combination whose values match every visible input, comparing by
            // string. The first match supplies the module settings. If there is no match,
            // BasicModule, Mode and ExtensionBoard stay unset.
            var cmrc02combinationForSetComponents = result.Data.Where(accessoryInputCombination =>
                    accInputList.Data.All(accessoryInput =>
                    {
                        var inputId = accessoryInput.id; // i.e. DF, RE, ...
                        return accessoryInputCombination.ContainsKey(inputId) &&
                        accessoryInputCombination[inputId].s.Equals(accessoryInput.value.ToString()); // search the combination with the set components
                    }
                )
            ).FirstOrDefault(); // get the first - should be the only match available, theoretically

            if (cmrc02combinationForSetComponents != null)
            {
                accInputList.BasicModule = cmrc02combinationForSetComponents["BasicModule"].s;
                accInputList.Mode = cmrc02combinationForSetComponents["Mode"].s;
                accInputList.ExtensionBoard = cmrc02combinationForSetComponents["ExtensionBoard"].s;
            }
            #endregion

            return accInputList;
        }

        /// <summary>
        /// This is true when at least one combination has inputId at inputValue and agrees with the
        /// current value of every other input.
        /// </summary>
        private bool CMRC02CombinationExists(List<Dictionary<string, SqlDBResult.value>> cmrc02CombinationsData, List<AccOptionsResultList.datarow> otherInputDataRows, string inputId, int inputValue)
        {
            return cmrc02CombinationsData.Where(combi => combi.First(x => x.Key == inputId).Value.i == inputValue) // search valid combination with the not current value
                                    .Any(inputCombis => otherInputDataRows.All(inputDataRow => inputDataRow.value == inputCombis.First(inputCombi => inputCombi.Key == inputDataRow.id).Value.i)); // check if all other current input values are valid in the combination
        }

        #endregion

        #region Input / Output Data /Compressor

        private GlobalOptions localOptions = new GlobalOptions();
        /// <summary>
        /// Without a user, a private GlobalOptions instance is used, so unit settings then belong
        /// to this calculation alone.
        /// </summary>
        public GlobalOptions Options
        {
            get
            {
                if (user == null)
                {
                    return localOptions;
                }
                else
                {
                    return user.Options;
                }
            }
        }

        private UserData user;
        public UserData User
        {
            get { return user; }
            set { user = value; }
        }

        private CalculationInput input = new CalculationInput();
        public CalculationInput Input
        {
            get { return input; }
            set { input = value; }
        }

        private CalculationOutput output = new CalculationOutput();
        public CalculationOutput Output
        {
            get { return output; }
            set { output = value; }
        }

        private CalculationComprData comprData = new CalculationComprData();
        public CalculationComprData ComprData
        {
            get { return comprData; }
        }

        private CalculationModulData modulData = new CalculationModulData();
        public CalculationModulData ModulData
        {
            get { return modulData; }
        }

        /// <summary>
        /// Units are taken from Options again because the user's options may have changed since
        /// construction. Then all inputs are refreshed.
        /// </summary>
        public void Reset()
        {
            //updated units
            Input.Flags_IPUnits = (Options.UnitSystem == enUnitSystem.IP);
            //updates all inputs
            UILogic.UpdateAll(true);
        }

        public virtual void CalculateSingle() { }

        /// <summary>
        /// For example, a module ID Abc with unit system IP gives "abc_ip.defdata" in the default
        /// data directory.
        /// </summary>
        public virtual string GetResetFileName()
        {
            string filename = Input.ModulID.ToString().ToLower();
            filename += "_" + Options.UnitSystem.ToString().ToLower() + ".defdata";
            filename = System.IO.Path.Combine(GlobalOptions.PathToDefaultDataDirectory, filename);
            return filename;
        }

        #endregion

        #region HTML Report
        public enCO2Step co2step = enCO2Step.undefined;

        #region DrawPattern
        Dictionary<string, List<string>> drawlegpool = new Dictionary<string, List<string>>();

        double schema_t5_c1 = -200d, schema_t5_c2 = -200d;
        protected double schema_t7_c1 = -200d;
        double schema_t7_c2 = -200d;

        int resmxrowcnt = 0;
        #endregion

        #endregion
    }
}
