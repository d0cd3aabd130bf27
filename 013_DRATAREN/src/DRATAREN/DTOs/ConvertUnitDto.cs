namespace DRATAREN.DTOs
{
    /// <summary>
    /// Request to convert From into the unit named by Value.
    /// </summary>
    public class ConvertUnitDto
    {
        //The new unit where the value is going to convert to
        public string Value { get; set; }

        //Current value that needs to be converted
        public double From { get; set; }
    }
}
