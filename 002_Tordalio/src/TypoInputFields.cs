/*
 * Models form fields as objects with a type tag, an untyped Value, and enabled, visible and
 * validation state for each field. InputField supplies the shared state and defaults. Subclasses
 * override Type, Value and ToString for labels, radio and check buttons, numbers, text, combo
 * boxes and buttons. Labels, buttons and combo entries turn tokens into display text through
 * DataBase.Token and a language. InputNumber clamps assignments to its limits and validates
 * strings. The combo box and number fields raise events when their list, selection or limits
 * change, and small EventArgs classes carry changes, enable masks and visibility.
 */
using System;
using System.Globalization;

namespace Tordalio {
    public enum InputFieldType {
        Label,
        Header,
        Number,
        TextBox,
        RadioButton,
        CheckButton,
        ComboBox,
        Button,
        Disabled,
    }

    public class InputField {
        public enLanguage Lang {
            get;
            set;
        }

        /// <summary>
        /// A field starts disabled unless its constructor argument says otherwise, and starts
        /// visible.
        /// </summary>
        bool enabled = false;
        bool visible = true;
        protected bool validationFailed;

        /// <summary>
        /// A failure is reported only while the field is enabled and visible. Hiding or disabling
        /// the field masks the stored flag without clearing it.
        /// </summary>
        public bool ValidationFailed {
            get { return validationFailed && enabled && visible; }
        }

        /// <summary>
        /// Base fields report Disabled, and each subclass overrides this with its own kind.
        /// </summary>
        public virtual InputFieldType Type {
            get { return InputFieldType.Disabled; }
        }

        public bool Enabled {
            get { return enabled; }
            set { enabled = value; }
        }
        public bool Visible {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// The base Value holds nothing: reads give null and writes are discarded.
        /// </summary>
        public virtual object Value {
            get { return null; }
            set { }
        }

        public bool changing;

        public InputField(enLanguage lang, bool enabled = false) {
            this.enabled = enabled;
            Lang = lang;
        }

        /// <summary>
        /// Base validation accepts any value and clears an earlier failure.
        /// </summary>
        public virtual bool Validate(object value) {
            validationFailed = false;
            return true;
        }

        public override string ToString() {
            return "";
        }
    }

    public class InputLabel : InputField {
        string nameOrToken = string.Empty;
        bool localize;

        public string NameOrToken { get { return nameOrToken; } }
        /// <summary>
        /// With localize on, the part before the first CR is looked up through DataBase.Token in
        /// Lang, and the part after it is appended unchanged. Any further parts are dropped. For
        /// example, Speed followed by CR and " [rpm]" shows the token text for Speed plus " [rpm]".
        /// </summary>
        public string Text {
            get {
                if (localize && !string.IsNullOrEmpty(nameOrToken)) {
                    string[] tok = nameOrToken.Split("\r".ToCharArray());
                    if (tok.Length > 0) {
                        tok[0] = DataBase.Token(tok[0], Lang);
                        if (tok.Length > 1) tok[0] += tok[1];
                        return tok[0];
                    }
                }
                return nameOrToken;
            }
        }

        public override InputFieldType Type {
            get { return InputFieldType.Label; }
        }

        public void UpdateText(string nameOrToken,bool localize) {
            this.nameOrToken = nameOrToken;
            this.localize = localize;
        }

        public InputLabel(enLanguage lang, string nameOrToken = "", bool localize = true, bool enabled = true) : base(lang, enabled) {
            this.nameOrToken = nameOrToken;
            this.localize = localize;
        }

        /// <summary>
        /// Assigning Value stores the text literally and turns localization off. UpdateText can
        /// turn it back on.
        /// </summary>
        public override object Value {
            get { return Text; }
            set {
                nameOrToken = value.ToString();
                localize = false;
            }
        }

        public override string ToString() {
            return Text;
        }
    }

    /// <summary>
    /// Adds a bool state to a label, while the label text still comes from InputLabel.
    /// </summary>
    public class InputRadioButton : InputLabel {
        bool value;

        public bool State { get { return value; } set { this.value = value; } }

        public override object Value {
            get { return value; }
            // Unboxes directly, so only a bool may be assigned; any other type throws
            // InvalidCastException.
            set { this.value = (bool)value; }
        }

        public override InputFieldType Type {
            get { return InputFieldType.RadioButton; }
        }

        public InputRadioButton(enLanguage lang, string nameOrToken, bool localize, bool value, bool enabled = true) : base(lang, nameOrToken, localize, enabled) {
            this.value = value;
        }
    }

    /// <summary>
    /// Uses the same state and text handling as the radio button; only Type differs.
    /// </summary>
    public class InputCheckButton : InputRadioButton {
        public override InputFieldType Type {
            get { return InputFieldType.CheckButton; }
        }

        public InputCheckButton(enLanguage lang, string token, bool localize, bool value, bool enabled = true) : base(lang, token, localize, value, enabled) {
        }
    }

    public class InputNumber : InputField {
        double value;
        double minimum = double.NegativeInfinity;
        double maximum = double.PositiveInfinity;

        string autoText = "";

        string unit = "";

        public string Unit {
            get { return unit; }
            set { unit = value; }
        }

        public event EventHandler LimitsChangedEvent;
        /// <summary>
        /// Values at or beyond a limit are stored as that limit. For example, with limits 0 and 10,
        /// 12 stores 10 and -3 stores 0. NaN fails both comparisons and is stored unchanged.
        /// </summary>
        public double Number { 
            get { return value; }
            set { 
                if (value <= minimum)
                    this.value = minimum;
                else if(value >= maximum)
                    this.value = maximum;
                else
                    this.value = value;
            }
        }
        /// <summary>
        /// Setting one limit here neither re-clamps the current number nor raises
        /// LimitsChangedEvent.
        /// </summary>
        public double Minimum {
            get { return minimum; }
            set { minimum = value; }
        }
        public double Maximum { 
            get { return maximum; }
            set { maximum = value; }
        }

        public string AutoText {
            get { return autoText; }
            set { autoText = value; }
        }

        /// <summary>
        /// Replaces both limits and then notifies listeners. The stored number is not re-clamped to
        /// the new range.
        /// </summary>
        public void SetLimits(double min, double max) {
            minimum = min;
            maximum = max;
            if (LimitsChangedEvent != null) {
                LimitsChangedEvent(this, new EventArgs());
            }
        }

        public override object Value {
            get { return value; }
            set {
                // Converts first, so an unparsable string becomes NaN and is stored as NaN.
                Number = ConvertObjectToDouble(value);
            }
        }

        public override InputFieldType Type {
            get { return InputFieldType.Number; }
        }

        public InputNumber(enLanguage lang, double value, bool enabled = true, double min = double.NegativeInfinity, double max = double.PositiveInfinity) : base(lang, enabled) {
            this.value = value;
            minimum = min;
            maximum = max;
        }

        /// <summary>
        /// Disabled fields always pass. Enabled ones pass when the value lies within the inclusive
        /// limits or is NaN. A conversion that throws leaves ok false, so a failure is recorded.
        /// The value is only checked, never stored.
        /// </summary>
        public override bool Validate(object value) {
            bool ok = false;
            try {
                if (Enabled) {
                    double v = ConvertObjectToDouble(value);
                    ok = v >= minimum && v <= maximum || double.IsNaN(v);
                } else {
                    ok = true;
                }
            } catch { }
            validationFailed = !ok;
            return ok;
        }

        /// <summary>
        /// In strings every '.' becomes ',' and parsing uses German culture, so 1.5 and 1,5 both
        /// give 1.5. NumberStyles.Float allows no group separators, so 1,234.5 turns into 1,234,5
        /// and yields NaN. Other types go through Convert.ChangeType.
        /// </summary>
        private double ConvertObjectToDouble(object value) {
            double v = double.NaN;
            if (value is double) {
                v = (double)value;
            } else if (value is string) {
                string sVal = ((string)value).Replace('.', ',');
                NumberStyles st = NumberStyles.Float;
                CultureInfo ci = CultureInfo.CreateSpecificCulture("de-DE");
                if (!double.TryParse(sVal, st, ci, out v)) v = double.NaN;
            } else {
                v = (double)Convert.ChangeType(value, TypeCode.Double);
            }
            return v;
        }

        /// <summary>
        /// A disabled field with AutoText shows that text instead of the number. Otherwise up to
        /// six decimals are shown with the current culture's separator; for example, 1/3 gives
        /// 0.333333 and 2.5 gives 2.5.
        /// </summary>
        public override string ToString() {
            if (!Enabled && !string.IsNullOrEmpty(autoText))
                return autoText;
            return value.ToString("0.######");
        }
    }

    public class InputText : InputField {
        string value = string.Empty;
        string autoText = "";

        public string Text {
            get { return value; }
            set { this.value = value; }
        }

        public string AutoText {
            get { return autoText; }
            set { autoText = value; }
        }

        /// <summary>
        /// Accepts any object and stores its ToString result.
        /// </summary>
        public override object Value {
            get { return value; }
            set {
                Text = value.ToString();
            }
        }

        public override InputFieldType Type {
            get { return InputFieldType.TextBox; }
        }

        public InputText(enLanguage lang, string value, bool enabled) : base(lang, enabled) {
            this.value = value;
        }

        /// <summary>
        /// A disabled field with AutoText shows that text instead of its own value.
        /// </summary>
        public override string ToString() {
            if (!Enabled && !string.IsNullOrEmpty(autoText))
                return autoText;
            return value.ToString();
        }
    }

    /// <summary>
    /// Localized entries resolve through DataBase.Token at each ToString call, using the language
    /// of the shared options rather than a field's Lang.
    /// </summary>
    public class ComboBoxElement {
        public GlobalOptions options;
        public bool localize;
        public string nameOrToken;
        public object value;

        public ComboBoxElement(GlobalOptions options, string nameOrToken, bool localize, object value) { this.options = options; this.nameOrToken = nameOrToken; this.localize = localize; this.value = value; }

        public override string ToString() {
            if (localize) {
                return DataBase.Token(nameOrToken, options.Lang);
            }
            return nameOrToken;
        }
    }

    public class ComboBoxChangeEventArgs : EventArgs {
        public int selectedIndex;
        public ComboBoxElement[] elements;

        public ComboBoxChangeEventArgs(ComboBoxElement[] elements, int selectedIndex) { this.elements = elements; this.selectedIndex = selectedIndex; }
    }

    public class InputComboBox : InputField {
        object value;
        ComboBoxElement[] elements = new ComboBoxElement[0];
        int selectedIndex;

        public event EventHandler<ComboBoxChangeEventArgs> ChangedEvent;
        /// <summary>
        /// Setting Elements or SelectedIndex raises ChangedEvent at once, but Value is not updated
        /// to match.
        /// </summary>
        public ComboBoxElement[] Elements { get { return elements; } set { elements = value; FireChangeEvent(); } }
        public int SelectedIndex { get { return selectedIndex; } set { selectedIndex = value; FireChangeEvent(); } }

        /// <summary>
        /// Replaces the list and the index together and raises a single event. Value follows the
        /// element only when the index is in range; otherwise it keeps its old object.
        /// </summary>
        public void UpdateComboBox(ComboBoxElement[] elements, int selectedIndex) {
            this.elements = elements;
            this.selectedIndex = selectedIndex;
            if (selectedIndex >= 0 && selectedIndex < elements.Length) Value = elements[selectedIndex].value;
            FireChangeEvent();
        }

        private void FireChangeEvent() {
            if (ChangedEvent != null) {
                ChangedEvent(this, new ComboBoxChangeEventArgs(elements, selectedIndex));
            }
        }

        /// <summary>
        /// Selects the first element whose value is the same object under object ==, which compares
        /// references. A separately boxed equal number or a distinct equal string therefore does
        /// not match. Without a match, selectedIndex is unchanged, and no event fires either way.
        /// </summary>
        public override object Value {
            get { return this.value; }
            set {
                for (int i = 0; i < elements.Length; i++) {
                    if (elements[i].value == value) { selectedIndex = i; break; }
                }
                this.value = value;
            }
        }

        public override InputFieldType Type {
            get { return InputFieldType.ComboBox; }
        }

        public InputComboBox(enLanguage lang, object value, bool enabled = true) : base(lang, enabled) {
            this.value = value;
        }
    }

    public class InputButton : InputField {
        string nameOrToken = string.Empty;
        bool localize;
        UILogicButtonType buttonType;
        UILogicButtonAction buttonAction;

        public UILogicButtonType ButtonType { get { return buttonType; } set { buttonType = value; } }
        public UILogicButtonAction ButtonAction { get { return buttonAction; } set { buttonAction = value; } }

        public string NameOrToken { get { return nameOrToken; } }
        /// <summary>
        /// Unlike InputLabel, the whole token is looked up, with no CR split.
        /// </summary>
        public string Text {
            get {
                if (localize) { 
                    return DataBase.Token(nameOrToken, Lang);
                }
                return nameOrToken;
            }
        }

        public override InputFieldType Type {
            get { return InputFieldType.Button; }
        }

        public void UpdateText(string nameOrToken, bool localize) {
            this.nameOrToken = nameOrToken;
            this.localize = localize;
        }

        public InputButton(enLanguage lang, string nameOrToken, bool localize = true, bool enabled = true) : base(lang, enabled) {
            this.nameOrToken = nameOrToken;
            this.localize = localize;
        }

        /// <summary>
        /// Assigning Value stores the text literally and disables localization.
        /// </summary>
        public override object Value {
            get { return Text; }
            set {
                nameOrToken = value.ToString();
                localize = false;
            }
        }

        public override string ToString() {
            return Text;
        }
    }

    /// <summary>
    /// Carries the changed field, its index and the new value to listeners.
    /// </summary>
    public class InputChangeEventArgs : EventArgs {
        public InputField field;
        public object value;
        public int fieldIndex;

        public InputChangeEventArgs(InputField f, int index, object v) {
            field = f;
            fieldIndex = index;
            value = v;
        }
    }

    public class InputEnabledEventArgs : EventArgs {
        bool[] enabled;

        public InputEnabledEventArgs(bool[] enabled) {
            this.enabled = enabled;
        }

        /// <summary>
        /// Returns false for a missing mask or an index outside it, so callers may ask about any
        /// field number.
        /// </summary>
        public bool GetFieldEnable(int field) {
            if (enabled == null || field < 0 || field >= enabled.Length) return false;
            return enabled[field];
        }
    }

    public class InputVisibleEventArgs : EventArgs {
        public bool visible;
        public InputVisibleEventArgs(bool visible) {
            this.visible = visible;
        }
    }
}
