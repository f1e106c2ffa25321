/*
 * Holds four related global ids, converting each Guid to its string form once, when the object is
 * constructed.
 */
using System;

namespace CymeVik.Business.VariableGroups
{
    public class VariableGlobalIds
    {
        public string CurrentVariableGroupGlobalId;
        public string VariableGroupGlobalId;
        public string CurrentVariableGlobalId;
        public string VariableGlobalId;

        /// <summary>
        /// Each Guid is stored via ToString, so the fields start as hyphenated strings. They are
        /// public and writable, so callers can replace them later.
        /// </summary>
        public VariableGlobalIds(Guid currentVariableGroupGlobalId, Guid variableGroupGlobalId
                                , Guid currentVariableGlobalId, Guid variableGlobalId)
        {
            CurrentVariableGroupGlobalId = currentVariableGroupGlobalId.ToString();
            VariableGroupGlobalId = variableGroupGlobalId.ToString();
            CurrentVariableGlobalId = currentVariableGlobalId.ToString();
            VariableGlobalId = variableGlobalId.ToString();
        }
    }
}
