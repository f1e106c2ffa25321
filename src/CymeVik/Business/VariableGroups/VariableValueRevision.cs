/*
 * Records one change to a variable value: when, who, what action, and the new value. NewValue has
 * a private setter and is filled only by SetNewValueFromString, which converts stored text with
 * VariableType.ConvertToDataType.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.VariableGroups
{
    public class VariableValueRevision
    {
        public DateTime ActionDate { get; set; }
        public int ActionIndex { get; set; }
        public string ActionTaken { get; set; }
        public int UserId { get; set; }
        public string Username { get; set; }
        public string NewPickListValue { get; set; }
        public int VariableId { get; set; }
        public VariableType VariableType { get; set; }

        public object NewValue { get; private set; }

        internal void SetNewValueFromString(string value, VariableType variableType)
        {
            try
            {
                // The variableType argument drives the conversion but is not written into the
                // VariableType property.
                NewValue = variableType.ConvertToDataType(value);
            }
            catch (Exception ex )
            {
                // Any conversion failure is rethrown as a plain Exception that names the raw
                // value, VariableId and type, with the original kept as InnerException. Set
                // VariableId first for the message to be useful.
                throw new Exception(string.Format("Could not convert value ({0}) for VariableId {1} to a {2}", value, VariableId, variableType), ex);
            }
        }
    }
}
