using System;

namespace CymeVik.Business.VariableGroups
{
    /// <summary>
    /// This class holds all the GlobalIds necessary to move a row of the current tables into the history tables.
    /// </summary>
    public class VariablePickListElementGlobalIds
    {
        /// <summary>
        /// Both ids are stored as strings, converted from Guids in the constructor.
        /// </summary>
        public string CurrentVariablePickListElementGlobalId;
        public string VariablePickListElementGlobalId;

        public VariablePickListElementGlobalIds(Guid currentVariablePickListElementGlobalId, Guid variablePickListElementGlobalId)
        {
            CurrentVariablePickListElementGlobalId = currentVariablePickListElementGlobalId.ToString();
            VariablePickListElementGlobalId = variablePickListElementGlobalId.ToString();
        }
    }
}
