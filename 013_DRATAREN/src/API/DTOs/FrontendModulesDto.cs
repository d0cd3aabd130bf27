/*
 * Module selection data for the frontend: a selection label and a module list that starts empty.
 * Each ModuleDto's Label list has no initializer.
 */
namespace API.DTOs
{
    public class ModuleDto
    {
        public string? Name { get; set; }
        public List<string> Label { get; set; }
        public string? Url { get; set; }
        public string? FullName { get; set; }
        public string? Link { get; set; }
    }

    public class ModulesDto
    {
        public string? ModuleSelectionLabel { get; set; }
        public List<ModuleDto> ModuleList { get; set; } = new List<ModuleDto>();
    }
}
