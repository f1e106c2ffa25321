/*
 * Holds the global ids of a current variable group, a variable group, a current variable and a
 * variable as strings. Each is converted once in the constructor with Guid.ToString(), which uses
 * the 36-character hyphenated form.
 */
using System;

namespace CymeVik.Business.VariableGroups
{
    public class VariableGlobalIds
    {
        /// <summary>
        /// The fields are public and not readonly, so any caller can overwrite them later with text
        /// in another format.
        /// </summary>
        public string CurrentVariableGroupGlobalId;
        public string VariableGroupGlobalId;
        public string CurrentVariableGlobalId;
        public string VariableGlobalId;

        public VariableGlobalIds(Guid currentVariableGroupGlobalId, Guid variableGroupGlobalId, Guid currentVariableGlobalId, Guid variableGlobalId)
        {
            CurrentVariableGroupGlobalId = currentVariableGroupGlobalId.ToString();
            VariableGroupGlobalId = variableGroupGlobalId.ToString();
            CurrentVariableGlobalId = currentVariableGlobalId.ToString();
            VariableGlobalId = variableGlobalId.ToString();
        }
    }
}
