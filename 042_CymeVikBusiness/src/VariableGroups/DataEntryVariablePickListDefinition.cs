/*
 * Holds one pick-list element of a variable. It has element ids, the owning variable's ids,
 * display text, an optional data-entry override, order, a numeric value and a missing-value flag.
 * Its nullable last update date stays null when never set.
 */
using System;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariablePickListDefinition
    {
        public Int32 VariablePickListElementId { get; set; }
        public Int32 VariablePickListElementIdentity { get; set; }
        public Int32 VariableIdentity { get; set; }
        public Int32 VariableId { get; set; }
        public String DisplayName { get; set; }
        public String DataEntryOverride { get; set; }
        public Int32 DisplayOrder { get; set; }
        public Boolean IsMissingValue { get; set; }
        public Double VariablePickListElementValue { get; set; }
        public DateTime? LastUpdateDate { get; set; }
    }
}
