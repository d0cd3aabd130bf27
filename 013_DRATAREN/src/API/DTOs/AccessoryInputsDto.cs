/*
 * Carries an accessory view's flattened input controls, a pressure-drop overview (an active flag
 * plus table rows) and documentation as a nested list.
 */
using System.Collections.Generic;

namespace API.DTOs
{
    public class AccessoryInputsDto
    {
        public AccessoryInputsDto()
        {
        }

        #region Properties
        public IEnumerable<FlattenedControlDto> Input { get; set; }

        public PressureDropOverviewDto PressureDropOverview { get; set; }

        public List<List<DocumentationDataDto>> Documentation { get; set; }
        #endregion
    }

    public class PressureDropOverviewDto
    {
        public bool isPressureDropActive { get; set; }
        public List<TableRowModel> pressureDropDisplay { get; set; }
    }
}
