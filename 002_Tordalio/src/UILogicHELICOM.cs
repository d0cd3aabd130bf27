/*
 * Builds the HELICOM compressor input form and keeps its fields consistent with the calculation
 * input. The constructor adds each element in display order, and each AddInput_ method fills its
 * element at once with an unchained reset update. Each Update_ method rebuilds its field from
 * Calculation.Input, writes the value it picked back, and when chained calls a ChainUpdate_ hook
 * that starts the next Update_, so one change cascades down the form and ends in
 * Update_Visibility. Change handlers wrap their update in BeginDataUpdate/EndDataUpdate, and
 * ChainUpdate_First counts its nesting to stop runaway recursion.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio
{
    public class UILogicHELICOM : UILogicBase
    {
        /// <summary>
        /// Position i is shown for enHELICOMApplication value i, because Update_Application casts
        /// the list index straight to the enum. Reordering or inserting entries therefore changes
        /// which application each label selects.
        /// </summary>
        private static readonly string[] ApplicationLabels = new string[]
        {
            "Chiller A/C + Process Cooling HT A/C",
            "Chiller W/C + Process Cooling HT W/C",
            "Process Cooling MT",
            "Process Cooling MT W/C",
            "Data Center Cooling",
            "Heating/Reversible",
            "District Heating HT",
            "District Heating LT"
        };

        /// <summary>
        /// Text shown in the combo paired with the enum value it stands for.
        /// Update_VolumeDisplacement looks entries up by value, so the order here only sets the
        /// display order.
        /// </summary>
        private static readonly (string Text, enHELICOMVolumeDisplacement Value)[] VolumeDisplacementOptions = new[]
        {
            ("0", enHELICOMVolumeDisplacement.Size0),
            ("5", enHELICOMVolumeDisplacement.Size5)
        };

        /// <summary>
        /// Only one entry, so the slider combo offers a single choice and Update_Slider can only
        /// select index 0.
        /// </summary>
        private static readonly (string Text, enHELICOMSlider Value)[] SliderOptions = new[]
        {
            ("Vi-Slider", enHELICOMSlider.ViSlider)
        };

        /// <summary>
        /// Full list of VI setups. Update_ViSetup narrows it to the setups allowed for the current
        /// application and refrigerant, and falls back to this whole list when that leaves nothing.
        /// </summary>
        private static readonly (string Text, enHELICOMViSetup Value)[] ViSetupOptions = new[]
        {
            ("C", enHELICOMViSetup.C),
            ("E", enHELICOMViSetup.E),
            ("H", enHELICOMViSetup.H),
            ("M", enHELICOMViSetup.M),
            ("P", enHELICOMViSetup.P)
        };

        /// <summary>
        /// Nesting depth of ChainUpdate_First. It goes up on entry and down on exit, and at 10 or
        /// more the chain is logged instead of restarted.
        /// </summary>
        private int updateFirstCounter = 0;

        /// <summary>
        /// The order of the AddInput_ calls is the order elements are added to InputElements. Each
        /// AddInput_ reads Calculation.Input values set by earlier ones, so it also matters for the
        /// data: AddInput_ViSetup needs the application and refrigerant already set, and
        /// AddInput_MotorVersion needs the slider type.
        /// </summary>
        public UILogicHELICOM(CalculationBase calc) : base(calc)
        {
            AddInput_Application();
            AddInput_Refrigerant();
            AddInput_BaseTemp();
            AddInput_UsageType();
            AddInput_Group(5, "GROUP_ComprSelection", true, true);
            AddInput_Capacity();
            AddInput_ComprType();
            AddInput_IncOldTypes();
            // Title bars 40000 and 40001 head the two circle compressor lists. Update_Visibility
            // sets their visibility with ShowCircleComprListElements(1) and (2) on every call.
            AddInput_TitleBar(40000, "PAR_Circle\r 1", true);
            AddInput_CircleComprList(1, false);   
            AddInput_TitleBar(40001, "PAR_Circle\r 2", true);
            AddInput_CircleComprList(2, false);   
            AddInput_Group(9, "GROUP_OperatingPoint", true, true);
            AddInput_CalcMethod();
            AddInput_Temp0();
            AddInput_TempCond();
            AddInput_OpPointsMatrix();
            AddInput_Group(122, "GROUP_CompressorSetup", true, true);
            AddInput_VolumeDisplacement();
            AddInput_Slider();
            AddInput_ViSetup();
            AddInput_MotorVersion();
            AddInput_Group(15, "GROUP_OperatingConditions", true, true);
            AddInput_Economizer();
            AddInput_SubcMethod(); 
            AddInput_TempLiquid();
            AddInput_TempLiquidSubc();
            AddInput_TempSuction();
            AddInput_TempUsefulSuperheat();
            AddInput_TempDiffCond();
            AddInput_AdditionalCooling();                                         
            AddInput_TempMaxDischarge();
            AddInput_HelicomFrequency();
            AddInput_CapacityRegulation();
            AddInput_SlidingPowerControl();
            AddInput_ExpandedLimits();
            AddInput_Group(38, "GROUP_PowerSupply", true, true);
            AddInput_PowerFrequence();            
            AddInput_MotorVoltage();
            AddInput_Motorfrequence();
        }

        /// <summary>
        /// Clears the circle compressor selection before the base handling runs, so the base logic
        /// does not work with a circle entry left over from the previous compressor.
        /// </summary>
        protected override void CompressorChanged()
        {
            ResetCircleCompressor();
            base.CompressorChanged();
        }

        // =======================================================
        // InternalUpdateAll
        // =======================================================
        protected override void InternalUpdateAll(bool reset = false)
        {
            // Starts the whole cascade at the application element. The reset flag becomes
            // UIResetMode.Reset for every element down the chain, so for example VI setup and
            // motor version take their defaults instead of keeping current values.
            Update_Application(UIChainMode.Chained, reset ? UIResetMode.Reset : UIResetMode.Normal);
        }
        // =======================================================
        // Application
        // =======================================================

        protected void AddInput_Application()
        {
            // Element 4 has a label in field 0 and the combo in field 1, which is why the update
            // and the change handler both use index 1.
            var el = new InputElement(4, InputElementType.LabelComboBox, true,
                new InputLabel(Calculation.Options.Lang, "GLOB_Application", true),
                new InputComboBox(Calculation.Options.Lang, InputData.HelicomApplicationType, true)
                );
            el.ChangeEvent += ChangeEvent_Application;
            InputElements.Add(el);
            // Unchained, so filling this element during construction does not trigger updates of
            // elements that have not been added yet.
            this.Update_Application(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        /// <summary>
        /// Without an element argument it looks up element 4 and does nothing if the form lacks it.
        /// It rebuilds the combo from ApplicationLabels and validates the stored application. It
        /// then writes the result to both the combo and the input, so neither can keep an
        /// out-of-range value.
        /// </summary>
        protected void Update_Application(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(4);
                if (el == null) return;
            }

            var combo = (InputComboBox)el.Fields[1];
            List<ComboBoxElement> cbxes = new List<ComboBoxElement>();
            for (int i = 0; i < ApplicationLabels.Length; i++)
                cbxes.Add(new ComboBoxElement(Calculation.Options, ApplicationLabels[i], false, (enHELICOMApplication)i));

            int index = (int)Calculation.Input.HelicomApplicationType;
            // A stored value outside the list falls back to the InputData default. For example,
            // with eight labels a stored value of 9 fails the range check, and the default index
            // is used instead.
            if (index < 0 || index >= cbxes.Count) index = (int)InputData.HelicomApplicationType;

            combo.UpdateComboBox(cbxes.ToArray(), index);
            // Writing the corrected index back keeps the combo and Calculation.Input in agreement
            // after a fallback.
            combo.Value = (enHELICOMApplication)index;
            Calculation.Input.HelicomApplicationType = (enHELICOMApplication)index;

            // When chained, this continues through ChainUpdate_Application into the refrigerant
            // list.
            if (chain == UIChainMode.Chained)
                ChainUpdate_Application(chain, reset);
        }

        /// <summary>
        /// Handles only field 1, the combo. The value is cast through int to the enum. An unchanged
        /// selection returns early, so re-selecting the same entry does not rerun the whole chain.
        /// </summary>
        private void ChangeEvent_Application(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                var val = (enHELICOMApplication)(int)e.value;
                if (Calculation.Input.HelicomApplicationType != val)
                {
                    // The try/finally pairs every BeginDataUpdate with an EndDataUpdate, even when
                    // an update further down the chain throws.
                    BeginDataUpdate(false, false);
                    try
                    {
                        Calculation.Input.HelicomApplicationType = val;
                        Update_Application(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        // =======================================================
        // VolumeDisplacement
        // =======================================================
        protected void AddInput_VolumeDisplacement()
        {
            // The translated label is resolved here, and the English fallback is used when the
            // token gives an empty or null text.
            string labelText = DataBase.Token("GLOB_VolumeDisplacement", Calculation.Options.Lang);
            if (string.IsNullOrEmpty(labelText))
                labelText = "VolumeDisplacement";
            var el = new InputElement(126, InputElementType.LabelComboBox, true,
                new InputLabel(Calculation.Options.Lang, labelText,  false, true),
                new InputComboBox(Calculation.Options.Lang, InputData.HelicomVolumeDisplacement, true)
                );
            el.ChangeEvent += ChangeEvent_VolumeDisplacement;
            InputElements.Add(el);
            this.Update_VolumeDisplacement(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        /// <summary>
        /// Builds the combo from VolumeDisplacementOptions and locates the stored value by value,
        /// not by position. If the stored value is not listed, the InputData default is selected.
        /// The chosen option's value is written back to the input.
        /// </summary>
        protected void Update_VolumeDisplacement(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(126);
                if (el == null) return;
            }

            var combo = (InputComboBox)el.Fields[1];
            List<ComboBoxElement> cbxes = new List<ComboBoxElement>();
            foreach (var opt in VolumeDisplacementOptions)
                cbxes.Add(new ComboBoxElement(Calculation.Options, opt.Text, false, opt.Value));

            var current = Calculation.Input.HelicomVolumeDisplacement;
            int index = Array.FindIndex(VolumeDisplacementOptions, o => o.Value == current);
            if (index < 0) index = Array.FindIndex(VolumeDisplacementOptions,
                o => o.Value == InputData.HelicomVolumeDisplacement);

            combo.UpdateComboBox(cbxes.ToArray(), index);
            // Stores the value of the selected option, so after a fallback the input holds the
            // default and not the unlisted value.
            Calculation.Input.HelicomVolumeDisplacement = VolumeDisplacementOptions[index].Value;

            if (chain == UIChainMode.Chained)
                ChainUpdate_VolumeDisplacement(chain, reset);
        }

        /// <summary>
        /// Volume displacement comes first in the compressor setup group, so the chain continues
        /// with the slider.
        /// </summary>
        protected virtual void ChainUpdate_VolumeDisplacement(UIChainMode chain, UIResetMode reset)
        {
            Update_Slider(chain, reset);
        }

        /// <summary>
        /// Handles only the combo field. It skips the update when the value is unchanged, and
        /// otherwise updates the chain inside a data-update bracket.
        /// </summary>
        private void ChangeEvent_VolumeDisplacement(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                var val = (enHELICOMVolumeDisplacement)e.value;
                if (Calculation.Input.HelicomVolumeDisplacement != val)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        Calculation.Input.HelicomVolumeDisplacement = val;
                        Update_VolumeDisplacement(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        // =======================================================
        // Slider
        // =======================================================
        protected void AddInput_Slider()
        {
            // The same token-and-fallback label resolution as the other compressor setup fields.
            string labelText = DataBase.Token("GLOB_Slider", Calculation.Options.Lang);
            if (string.IsNullOrEmpty(labelText))
                labelText = "Slider";
            var el = new InputElement(123, InputElementType.LabelComboBox, true,
                new InputLabel(Calculation.Options.Lang, labelText, false, true),
                new InputComboBox(Calculation.Options.Lang, InputData.HelicomSliderType, true)
                );
            el.ChangeEvent += ChangeEvent_Slider;
            InputElements.Add(el);
            this.Update_Slider(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        /// <summary>
        /// Works like Update_VolumeDisplacement: it looks up the stored slider type by value, falls
        /// back to the InputData default, and writes the chosen value back.
        /// </summary>
        protected void Update_Slider(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(123);
                if (el == null) return;
            }

            var combo = (InputComboBox)el.Fields[1];
            List<ComboBoxElement> cbxes = new List<ComboBoxElement>();
            foreach (var opt in SliderOptions)
                cbxes.Add(new ComboBoxElement(Calculation.Options, opt.Text, false, opt.Value));

            var current = Calculation.Input.HelicomSliderType;
            int index = Array.FindIndex(SliderOptions, o => o.Value == current);
            if (index < 0) index = Array.FindIndex(SliderOptions,
                o => o.Value == InputData.HelicomSliderType);

            combo.UpdateComboBox(cbxes.ToArray(), index);
            Calculation.Input.HelicomSliderType = SliderOptions[index].Value;

            if (chain == UIChainMode.Chained)
                ChainUpdate_Slider(chain, reset);
        }

        /// <summary>
        /// The VI setup list comes next because the VI setup and motor version options further down
        /// depend on what is chosen before them.
        /// </summary>
        protected virtual void ChainUpdate_Slider(UIChainMode chain, UIResetMode reset)
        {
            Update_ViSetup(chain, reset);
        }

        private void ChangeEvent_Slider(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                var val = (enHELICOMSlider)e.value;
                if (Calculation.Input.HelicomSliderType != val)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        Calculation.Input.HelicomSliderType = val;
                        // Unlike the other handlers, a slider change passes UIResetMode.Reset. The
                        // VI setup then takes the application default when one exists, and the
                        // motor version takes the default index for the new slider, instead of
                        // keeping their old selections.
                        Update_Slider(UIChainMode.Chained, UIResetMode.Reset);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        // =======================================================
        // VI-Setup
        // =======================================================
        protected void AddInput_ViSetup()
        {
            // The label text is resolved with the same token lookup and fallback as the other
            // setup fields.
            string labelText = DataBase.Token("GLOB_ViSetup", Calculation.Options.Lang);
            if (string.IsNullOrEmpty(labelText))
                labelText = "VI-Setup";
            var el = new InputElement(124, InputElementType.LabelComboBox, true,
                new InputLabel(Calculation.Options.Lang, labelText, false, true),
                new InputComboBox(Calculation.Options.Lang, InputData.HelicomViSetupType, true)
                );
            el.ChangeEvent += ChangeEvent_ViSetup;
            InputElements.Add(el);
            this.Update_ViSetup(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        /// <summary>
        /// Looks up element 124 when none is passed and returns if it is absent. The offered setups
        /// are the intersection of ViSetupOptions with the set allowed for the current application
        /// and refrigerant. The selected setup is always one of the offered entries.
        /// </summary>
        protected void Update_ViSetup(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(124);
                if (el == null) return;
            }
            var combo = (InputComboBox)el.Fields[1];
            
            // Get allowed ViSetups based on application and refrigerant
            var allowedViSetups = CalculationHELICOM.GetAllowedViSetupsForApplicationAndRefrigerant(
                Calculation.Input.HelicomApplicationType, Calculation.Input.Refrigerant);
            
            // Filter ViSetupOptions to only include allowed ones
            var availableOptions = allowedViSetups != null && allowedViSetups.Count > 0 
                ? Array.FindAll(ViSetupOptions, o => allowedViSetups.Contains(o.Value))
                : ViSetupOptions; // Fallback: if no ViSetups found, show all
            
            // Covers an allowed set that shares no value with ViSetupOptions, which would
            // otherwise leave an empty combo and no valid index.
            if (availableOptions.Length == 0)
                availableOptions = ViSetupOptions; // Final fallback
            
            List<ComboBoxElement> cbxes = new List<ComboBoxElement>();
            foreach (var opt in availableOptions)
                cbxes.Add(new ComboBoxElement(Calculation.Options, opt.Text, false, opt.Value));
            // On reset, the application default is selected if it is offered; otherwise the
            // current value is kept if it is offered. For example, with allowed setups {E, H} and
            // a current value of C in normal mode, FindIndex returns -1. The next line then
            // selects index 0, and E is stored.
            var defaultViSetup = CalculationHELICOM.GetDefaultViSetupForApplication(Calculation.Input.HelicomApplicationType);
            var current = Calculation.Input.HelicomViSetupType;
            int index = reset == UIResetMode.Reset && defaultViSetup.HasValue
                ? Array.FindIndex(availableOptions, o => o.Value == defaultViSetup.Value)
                : Array.FindIndex(availableOptions, o => o.Value == current);
            // A default that the filtered list does not contain also ends here, so the first
            // offered setup wins.
            if (index < 0) index = 0; // Select first available instead of theoretical default

            combo.UpdateComboBox(cbxes.ToArray(), index);
            // Writing back the offered value means Calculation.Input never keeps a VI setup that
            // the combo does not show.
            Calculation.Input.HelicomViSetupType = availableOptions[index].Value;

            if (chain == UIChainMode.Chained)
                ChainUpdate_ViSetup(chain, reset);
        }

        /// <summary>
        /// Motor version options depend on the slider, and this hook follows the slider in the
        /// chain.
        /// </summary>
        protected virtual void ChainUpdate_ViSetup(UIChainMode chain, UIResetMode reset)
        {
            Update_MotorVersion(chain, reset);
        }

        /// <summary>
        /// Handles only the combo field, skips an unchanged value, and otherwise reruns the chain
        /// from the VI setup onward inside a data-update bracket.
        /// </summary>
        private void ChangeEvent_ViSetup(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                var val = (enHELICOMViSetup)e.value;
                if (Calculation.Input.HelicomViSetupType != val)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        Calculation.Input.HelicomViSetupType = val;
                        Update_ViSetup(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        // =======================================================
        // Motor Setup
        // =======================================================
        protected void AddInput_MotorVersion()
        {
            // The label text uses the same token lookup with an English fallback.
            string labelText = DataBase.Token("GLOB_MotorVersion", Calculation.Options.Lang);
            if (string.IsNullOrEmpty(labelText))
                labelText = "Motor Version";
            var el = new InputElement(125, InputElementType.LabelComboBox, true,
                new InputLabel(Calculation.Options.Lang, labelText, false, true),
                new InputComboBox(Calculation.Options.Lang, InputData.HelicomMotorVersionType, true)
                );
            el.ChangeEvent += ChangeEvent_MotorVersion;
            InputElements.Add(el);
            this.Update_MotorVersion(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        /// <summary>
        /// The motor version list comes from CalculationHELICOM and depends on the current slider
        /// type, so the slider must be settled first. On reset, the calculation's default index for
        /// that slider is used; otherwise the current version is looked up in the new list.
        /// </summary>
        protected void Update_MotorVersion(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(125);
                if (el == null) return;
            }
            var combo = (InputComboBox)el.Fields[1];

            var motorVersionOptions = CalculationHELICOM.GetMotorVersionOptionsForSlider(Calculation.Input.HelicomSliderType);
            List<ComboBoxElement> cbxes = new List<ComboBoxElement>();
            foreach (var opt in motorVersionOptions)
                cbxes.Add(new ComboBoxElement(Calculation.Options, opt.Text, false, opt.Value));

            var currentMotorVersion = Calculation.Input.HelicomMotorVersionType;
            int index = reset == UIResetMode.Reset
                ? CalculationHELICOM.GetDefaultMotorVersionIndexForSlider(Calculation.Input.HelicomSliderType)
                : Array.FindIndex(motorVersionOptions, o => o.Value == currentMotorVersion);

            // Covers a current version that is not in the slider's list, as well as a negative
            // default index. Either way the first option is selected and stored.
            if (index < 0) index = 0;

            combo.UpdateComboBox(cbxes.ToArray(), index);
            Calculation.Input.HelicomMotorVersionType = motorVersionOptions[index].Value;

            if (chain == UIChainMode.Chained)
                ChainUpdate_MotorVersion(chain, reset);
        }

        /// <summary>
        /// After the compressor setup group, the chain moves to the operating conditions group,
        /// starting with the economizer.
        /// </summary>
        protected virtual void ChainUpdate_MotorVersion(UIChainMode chain, UIResetMode reset)
        {
            Update_Economizer(chain, reset);
        }

        /// <summary>
        /// Handles only the combo field. An unchanged value is ignored; otherwise the new value is
        /// stored and the chain reruns from here.
        /// </summary>
        private void ChangeEvent_MotorVersion(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                var val = (enHELICOMMotorVersion)e.value;
                if (Calculation.Input.HelicomMotorVersionType != val)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        Calculation.Input.HelicomMotorVersionType = val;
                        Update_MotorVersion(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        // =======================================================
        // Frequency
        // =======================================================

        protected void AddInput_HelicomFrequency()
        {
            string labelText = DataBase.Token("FLH_ComprFreq", Calculation.Options.Lang);
            if (string.IsNullOrEmpty(labelText))
                labelText = "Frequency";
            // The element has three fields: the caption label, a label showing the value as text,
            // and a number slider, initially limited to 50 to 160. Field indexes 1 and 2 in the
            // update and the handler refer to these last two.
            var el = new InputElement(127, InputElementType.LabelLabelSlider, true,
                new InputLabel(Calculation.Options.Lang, labelText, false, true),
                new InputLabel(Calculation.Options.Lang, InputData.HelicomFrequency.ToString("#")),
                new InputNumber(Calculation.Options.Lang, InputData.HelicomFrequency, true, 50d, 160d)
                );
            el.ChangeEvent += ChangeEvent_HelicomFrequency;
            InputElements.Add(el);
            this.Update_HelicomFrequency(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        /// <summary>
        /// Visible only while InputData's slider type is ViSlider. When visible, the limits, unit,
        /// text and value come from the calculation's EditResult, and the reset flag is passed so
        /// it can return a default. The chain continues whether or not the element is shown.
        /// </summary>
        protected void Update_HelicomFrequency(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(127);
                if (el == null) return;
            }


            el.IsVisible = InputData.HelicomSliderType == enHELICOMSlider.ViSlider;
            if (el.IsVisible)
            {
                EditResult editResult = ((CalculationHELICOM)Calculation).GetHelicomFrequencySlider(reset == UIResetMode.Reset);
                var slider = el.Fields[2] as InputNumber;
                slider.SetLimits(editResult.Min, editResult.Max);
                slider.Unit = editResult.Unit;
                el.SetField(1, editResult.Text); // Value as text
                el.SetField(2, editResult.Value); // Value as number

                // The stored frequency drops its fractional part. For example, an EditResult value
                // of 87.6 is stored as 87, while the slider field keeps the untruncated value.
                InputData.HelicomFrequency = Math.Truncate(editResult.Value);
                // The first two fields stay enabled, and only the slider follows
                // EditResult.Enabled.
                el.EnableFields(new[] { true, true, editResult.Enabled });
            }

            if (chain == UIChainMode.Chained)
            {
                this.ChainUpdate_HelicomFrequency(chain, reset);
            }
        }

        /// <summary>
        /// The frequency is the last field in the operating conditions chain, so the cascade moves
        /// on to the expanded limits and from there to the visibility pass.
        /// </summary>
        protected virtual void ChainUpdate_HelicomFrequency(UIChainMode chain, UIResetMode reset)
        {
            Update_ExpandedLimits(chain, reset);
        }

        /// <summary>
        /// Reacts only to the slider, field 2. The value is truncated and then clamped to 50–160:
        /// 172.4 becomes 172 and then 160, and 49.9 becomes 49 and then 50. Passing the sender lets
        /// the update skip the lookup when the sender is the element itself.
        /// </summary>
        private void ChangeEvent_HelicomFrequency(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 2)
            {
                var val = Math.Truncate((double)e.value);
                if (val < 50) val = 50;
                else if (val > 160) val = 160;
                if (InputData.HelicomFrequency != val)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.HelicomFrequency = val;
                        Update_HelicomFrequency(UIChainMode.Chained, UIResetMode.Normal, sender as InputElement);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        // =======================================================
        // ChainUpdate
        // =======================================================

        protected override void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
        {
            try
            {
                // Each entry raises the depth. Below 10 nested calls the chain restarts at the
                // application; a deeper call only writes a log entry, which ends the recursion at
                // that level.
                updateFirstCounter++;
                if (updateFirstCounter < 10)
                {
                    Update_Application(chain, reset);
                }
                else
                {
                    var log = new string[] { "UILogicHELICOM::ChainUpdate_First()", "Rekursive Aufrufe erkannt" };

                    GlobalOptions.WriteLog(log);
                }
                // The depth is lowered on the way out and clamped at zero, so unbalanced calls
                // cannot leave the counter negative.
                updateFirstCounter--;
                if (updateFirstCounter < 0)
                    updateFirstCounter = 0;
            }
            catch
            {
                // An exception resets the depth to zero before it is rethrown, so one failed
                // cascade does not leave later restarts blocked or logged.
                updateFirstCounter = 0;
                throw;
            }
        }

        /// <summary>
        /// Both the series and the application hooks lead into the refrigerant list, so either one
        /// reruns everything below it.
        /// </summary>
        protected override void ChainUpdate_Series(UIChainMode chain, UIResetMode reset)
        {
            Update_Refrigerants(chain, reset);
        }

        protected override void ChainUpdate_Application(UIChainMode chain, UIResetMode reset)
        {
            Update_Refrigerants(chain, reset);
        }

        /// <summary>
        /// The following hooks chain the upper part of the form in this order: refrigerants, base
        /// temperature, calculation method, usage type, capacity, compressor type,
        /// include-old-types, then the circle compressor lists.
        /// </summary>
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
            Update_CircleComprList(chain, reset, false);
        }

        /// <summary>
        /// The three circle list hooks all continue at the evaporating temperature, so which list
        /// triggered the update does not change the rest of the chain.
        /// </summary>
        protected override void ChainUpdate_CircleComprList1(UIChainMode chain, UIResetMode reset)
        {
            Update_Temp0(chain, reset);
        }

        protected override void ChainUpdate_CircleComprList2(UIChainMode chain, UIResetMode reset)
        {
            Update_Temp0(chain, reset);
        }
        protected override void ChainUpdate_CircleComprList3(UIChainMode chain, UIResetMode reset)
        {
            Update_Temp0(chain, reset);
        }

        protected override void ChainUpdate_Temp0(UIChainMode chain, UIResetMode reset)
        {
            Update_TempCond(chain, reset);
        }

        /// <summary>
        /// After the condensing temperature comes the operating point matrix, whose hooks lead into
        /// the compressor setup group.
        /// </summary>
        protected override void ChainUpdate_TempCond(UIChainMode chain, UIResetMode reset)
        {
            Update_OpPointsMatrix(chain, reset);
        }

        /// <summary>
        /// The headline hook and the line hook of the operating point matrix both continue with
        /// volume displacement, so either path runs the compressor setup fields.
        /// </summary>
        protected override void ChainUpdate_OpPointsMatrix_Hdln(UIChainMode chain, UIResetMode reset)
        {
            Update_VolumeDisplacement(chain, reset);
        }

        protected override void ChainUpdate_OpPointsMatrix_Line(UIChainMode chain, UIResetMode reset)
        {
            Update_VolumeDisplacement(chain, reset);
        }

        /// <summary>
        /// Economizer, subcooling method, liquid temperature, subcooled liquid temperature, suction
        /// temperature and useful superheat follow each other in the order they are displayed.
        /// </summary>
        protected override void ChainUpdate_Economizer(UIChainMode chain, UIResetMode reset)
        {
            Update_SubcMethod(chain, reset);
        }
        protected override void ChainUpdate_SubcMethod(UIChainMode chain, UIResetMode reset)
        {
            Update_TempLiquid(chain, reset);
        }
        protected override void ChainUpdate_TempLiquid(UIChainMode chain, UIResetMode reset)
        {
            Update_TempLiquidSubc(chain, reset);
        }
        protected override void ChainUpdate_TempLiquidSubc(UIChainMode chain, UIResetMode reset)
        {
            Update_TempSuction(chain, reset);
        }
        protected override void ChainUpdate_TempSuction(UIChainMode chain, UIResetMode reset)
        {
            Update_TempUsefulSuperheat(chain, reset);
        }
        protected override void ChainUpdate_TempUsefulSuperheat(UIChainMode chain, UIResetMode reset)
        {
            Update_TempDiffCond(chain, reset);
        }

        /// <summary>
        /// From here the chain order differs from the display order. It jumps to the power supply
        /// group (power frequency, motor voltage, motor frequency), then returns to additional
        /// cooling, maximum discharge temperature and the compressor frequency.
        /// </summary>
        protected override void ChainUpdate_TempDiffCond(UIChainMode chain, UIResetMode reset)
        {
            Update_PowerFrequence(chain, reset);
        }

        protected override void ChainUpdate_PowerFrequence(UIChainMode chain, UIResetMode reset)
        {
            Update_MotorVoltage(chain, reset);
        }

        protected override void ChainUpdate_MotorVoltage(UIChainMode chain, UIResetMode reset)
        {
            Update_MotorFrequence(chain, reset);
        }
        protected override void ChainUpdate_MotorFrequence(UIChainMode chain, UIResetMode reset)
        {
            Update_AdditionalCooling(chain, reset);
        }

        protected override void ChainUpdate_AdditionalCooling(UIChainMode chain, UIResetMode reset)
        {
            Update_TempMaxDischarge(chain, reset);
        }

        protected override void ChainUpdate_TempMaxDischarge(UIChainMode chain, UIResetMode reset)
        {
            Update_HelicomFrequency(chain, reset);
        }

        /// <summary>
        /// Empty, so the chain stops here. Capacity regulation and sliding power control are
        /// refreshed from Update_Visibility while they are visible.
        /// </summary>
        protected override void ChainUpdate_CapacityRegulation(UIChainMode chain, UIResetMode reset)
        {
        }

        protected override void ChainUpdate_SlidingPowerControl(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// The cascade ends in the visibility pass once all values above have been settled.
        /// </summary>
        protected override void ChainUpdate_ExpandedLimits(UIChainMode chain, UIResetMode reset)
        {
            Update_Visibility(chain, reset);
        }

        /// <summary>
        /// Recomputes which optional elements are shown, from the calculation results and the
        /// PAR/EER mode flags. Most elements are refreshed unchained and only when their visibility
        /// flips, so this pass does not restart the cascade. Capacity regulation, sliding power
        /// control and the frequency are refreshed on every pass while they are visible.
        /// </summary>
        private void Update_Visibility(UIChainMode chain, UIResetMode reset)
        {
            InputElement el = FindElement(29);
            if (el != null)
            {
                // Capacity regulation visibility comes from the calculation's list result, and the
                // element is refilled unchained each time it is visible.
                GetCapacityRegulationListResult list = this.Calculation.GetCapacityRegulationList();
                if (el.IsVisible != list.Visible)
                {
                    el.IsVisible = list.Visible;
                }
                if (el.IsVisible)
                {
                    Update_CapacityRegulation(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
            el = FindElement(58);
            if (el != null)
            {
                // Sliding power control is shown only when the calculation reports stepless
                // capacity control. Unlike the other refreshes here, its update passes the
                // caller's chain and reset modes.
                bool sc = ((CalculationHELICOM)Calculation).HasSteplessCapacityControl;
                if (el.IsVisible != sc)
                {
                    el.IsVisible = sc;
                }
                if (el.IsVisible)
                {
                    Update_SlidingPowerControl(chain, reset);
                }
            }

            el = FindElement(127);
            if (el != null)
            {
                // The same visibility rule as in Update_HelicomFrequency. The element is refreshed
                // unchained so its limits follow the latest calculation.
                bool sc = InputData.HelicomSliderType == enHELICOMSlider.ViSlider;

                if (el.IsVisible != sc)
                    el.IsVisible = sc;
                if (el.IsVisible)
                    Update_HelicomFrequency(UIChainMode.Unchained, UIResetMode.Normal, el);
            }

            el = FindElement(27);
            if (el != null)
            {
                // The expanded limits and include-old-types elements are updated only when the
                // visibility reported by the calculation check changes.
                CheckResult expLimits = this.Calculation.GetExpandedLimitsCheck(true);
                if (el.IsVisible != expLimits.Visible)
                {
                    el.IsVisible = expLimits.Visible;
                    Update_ExpandedLimits(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
            el = FindElement(8);
            if (el != null)
            {
                CheckResult inclOld = this.Calculation.GetInclOldCheck(true);
                if (el.IsVisible != inclOld.Visible)
                {
                    el.IsVisible = inclOld.Visible;
                    Update_IncOldTypes(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
            el = FindElement(36);
            if (el != null)
            {
                // Element 36, the calculation method, is shown in PAR or EER mode. Element 37, the
                // usage type, is shown only in EER mode.
                bool parOrEer = InputData.ModePAR || InputData.ModeEER;
                if (el.IsVisible != parOrEer)
                {
                    el.IsVisible = parOrEer;
                    Update_CalcMethod(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
            el = FindElement(37);
            if (el != null)
            {
                bool eer = InputData.ModeEER;
                if (el.IsVisible != eer)
                {
                    el.IsVisible = eer;
                    Update_UsageType(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
            el = FindElement(23);
            if (el != null)
            {
                // Economizer, evaporating temperature and condensing temperature are shown only
                // when neither PAR nor EER mode is active. The subcooling method is shown in
                // either of those modes.
                bool packsolutions = !InputData.ModePAR && !InputData.ModeEER;
                if (el.IsVisible != packsolutions)
                {
                    el.IsVisible = packsolutions;
                    Update_Economizer(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
            el = FindElement(35);
            if (el != null)
            {
                bool parOrEer = InputData.ModePAR || InputData.ModeEER;
                if (el.IsVisible != parOrEer)
                {
                    el.IsVisible = parOrEer;
                    Update_SubcMethod(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
            // Both circle title bars are set on every pass without a change check, because their
            // visibility comes from ShowCircleComprListElements.
            el = FindElement(40000);
            if (el != null)
            {
                el.IsVisible = ShowCircleComprListElements(1);
            }
            el = FindElement(40001);
            if (el != null)
            {
                el.IsVisible = ShowCircleComprListElements(2);
            }
            el = FindElement(10);
            if (el != null)
            {
                bool packsolutions = !InputData.ModePAR && !InputData.ModeEER;
                if (el.IsVisible != packsolutions)
                {
                    el.IsVisible = packsolutions;
                    Update_Temp0(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
            el = FindElement(11);
            if (el != null)
            {
                bool packsolutions = !InputData.ModePAR && !InputData.ModeEER;
                if (el.IsVisible != packsolutions)
                {
                    el.IsVisible = packsolutions;
                    Update_TempCond(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
            // The operating point matrix handles its own element visibility, between the
            // condensing temperature and the subcooling fields.
            this.ShowOpPointsMatrixElements();
            el = FindElement(50);
            if (el != null)
            {
                // The subcooled liquid temperature is shown only when the subcooling method is
                // ECO. The condensing temperature difference, element 39, is shown only in EER
                // mode.
                bool packsolutions = InputData.SubcMethod == enSubcMethod.ECO;
                if (el.IsVisible != packsolutions)
                {
                    el.IsVisible = packsolutions;
                    Update_TempLiquidSubc(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
            el = FindElement(39);
            if (el != null)
            {
                bool eer = InputData.ModeEER;
                if (el.IsVisible != eer)
                {
                    el.IsVisible = eer;
                    Update_TempDiffCond(UIChainMode.Unchained, UIResetMode.Normal, el);
                }
            }
        }
    }
}
