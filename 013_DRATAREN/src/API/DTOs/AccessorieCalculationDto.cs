/*
 * Shapes for a unit converter: a header with notes and selectable value/label units, plus a
 * request carrying a unit value and the number to convert.
 */
namespace API.DTOs
{
    public class UnitConverterDto
    {
        public string? Header { get; set; }
        public string? ExtraText { get; set; }
        public string? ExtraNote { get; set; }
        public List<UnitsDto>? UnitOptions { get; set; }
    }

    public class UnitsDto
    {
        public string? Value { get; set; } 
        public string? Label { get; set; } 
    }

    public class ConvertUnitDto
    {
        public string? Value { get; set; } 
        public double From { get; set; }
    }
}
