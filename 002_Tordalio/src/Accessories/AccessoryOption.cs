namespace Tordalio.Accessories
{
    /// <summary>
    /// One choice an accessory offers: the text shown, the value it stands for, whether it is the
    /// current choice and, for numeric options, the unit of the value.
    /// </summary>
    public class AccessoryOption<T>
    {
        public string Text { get; set; }
        public T Value { get; set; }
        public bool Selected { get; set; }
        public string Unit { get; set; }

        public AccessoryOption(string text, T value, bool selected)
            : this(text, value, selected, "")
        {
        }

        public AccessoryOption(string text, T value, bool selected, string unit)
        {
            Text = text;
            Value = value;
            Selected = selected;
            Unit = unit;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
