/*
 * Carries data for the limits view: an input element, legend label and items, a count and drawing
 * data, a CO2 step, and note, error and title texts. It also holds a diagram URL.
 */
using Tordalio;

namespace DRATAREN.DTOs
{
    public class LimitDto
    {
        public InputElementsDto InputElement { get; set; }

        public string LegendLabel { get; set; }
        public Dictionary<string, string> LegendItems { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// The count starts at 0 and the drawing data at null until they are filled in.
        /// </summary>
        public int LimitsNo { get; set; } = 0;

        public LimitsDrawingDataResult Limits { get; set; } = null;

        public enCO2Step CO2step { get; set; }

        public string EfiNote { get; set; }

        public string LimitsError { get; set; }

        public string LimitTitle { get; set; }

        public string LimitDiagramUrl { get; set; } = string.Empty;
    }
}
