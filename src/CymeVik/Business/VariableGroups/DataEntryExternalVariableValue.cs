/*
 * Keeps one variable's value, converted from text once at construction by the variable type's
 * Convert and stored as an object.
 */
using CymeVik.Common.Core.Enums;
using System;
using System.Text;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryExternalVariableValue
    {
        public Int32 VariableId { get; set; }
        /// <summary>
        /// Private setter: only the constructor assigns it.
        /// </summary>
        public Object Value { get; private set; }

        public DataEntryExternalVariableValue(Int32 variableId, VariableType variableType, String value)
        {
            VariableId = variableId;
            Value = variableType.Convert(value);
        }
    }
}
