/*
 * Data for saving a project: inputs, module id, title, options and date. The constructor takes the
 * global options, so they are supplied at creation, though the setter can still replace them.
 */
using Tordalio;

namespace DRATAREN.DTOs
{
    public class SaveProjectInformationDto
    {
        public SaveProjectInformationDto(GlobalOptions options)
        {
            Options = options;
        }

        public CalculationInput? Inputs { get; set; }
        public enModulID ModuleId { get; set; }
        public string? ProjectTitle { get; set; }
        public GlobalOptions? Options  { get; set; }
        public DateTime Date { get; set; }
    }
}
