/*
 * Carries the options page payload with version, culture, decimal separator and user permissions,
 * which are non-null by default. It also defines a smaller response holding the chosen language
 * and culture.
 */
namespace DRATAREN.DTOs
{
    public class OptionDataDto
    {
        public List<OptionDto> Options { get; set; }
        public string Version { get; set; }
        public string Culture { get; set; }
        public string DecimalSeparatorChar { get; set; }
        public UserPermissionsObjectDto UserPermissions { get; set; } = new();
    }

    public class OptionsResponseDto
    {
        public string Language { get; set; }
        public string Culture { get; set; }
    }
}
