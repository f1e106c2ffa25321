/*
 * Represents one choice in a variable's pick list, copying its value, display name, override text,
 * order and missing-value flag from a DataEntryVariablePickListDefinition.
 */
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using System.Net.Http;
using System.Reflection;
using Telerik.Web.UI;

namespace CymeVik.Web.Services.Models
{
    public class VariablePickListElementModel
    {
        /// <summary>
        /// The numeric value of the choice, while Name is its display text.
        /// </summary>
        public double Value { get; set; }
        public string Name { get; set; }
        public string DataEntryOverride { get; set; }
        /// <summary>
        /// Copied as given; this class does not sort by it.
        /// </summary>
        public int DisplayOrder { get; set; }
        /// <summary>
        /// Copies IsMissingValue, marking the choice that stands for a missing value.
        /// </summary>
        public bool Missing { get; set; }

        public VariablePickListElementModel(CymeVik.Business.VariableGroups.DataEntryVariablePickListDefinition element)
        {
            Value = element.VariablePickListElementValue;
            Name = element.DisplayName;
            DataEntryOverride = element.DataEntryOverride;
            DisplayOrder = element.DisplayOrder;
            Missing = element.IsMissingValue;
        }
    }
}
