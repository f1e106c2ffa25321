/*
 * Flattens one pick-list element definition into a model holding its numeric value, display name,
 * data-entry override, display order and whether it marks a missing value. The empty constructor
 * leaves every member at its default.
 */
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class VariablePickListElementModel
    {
        public double Value { get; set; }
        public string Name { get; set; }
        public string DataEntryOverride { get; set; }
        public int DisplayOrder { get; set; }
        public bool Missing { get; set; }

        public VariablePickListElementModel()
        {
            
        }

        public VariablePickListElementModel(DataEntryVariablePickListDefinition element)
        {
            Value = element.VariablePickListElementValue;
            Name = element.DisplayName;
            DataEntryOverride = element.DataEntryOverride;
            DisplayOrder = element.DisplayOrder;
            Missing = element.IsMissingValue;
        }
    }
}
