/*
 * Holds one missing-value entry of a variable: its own id, the owning variable's two ids, a
 * display name and order, and a begin and end number.
 */
using System;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariableMissingValueDefinition
    {
        public Int32 VariableMissingValueId { get; set; }
        public Int32 VariableId { get; set; }
		public Int32 VariableIdentity { get; set; }
        public String DisplayName { get; set; }
        public Int32 DisplayOrder { get; set; }
        public Double MissingValueBegin { get; set; }
        public Double MissingValueEnd { get; set; }
    }
}
