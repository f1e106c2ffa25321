/*
 * Carries one revision of a query's variable value, with the user, status and dates recorded
 * alongside it.
 */
using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Queries
{
    public class QueryVariableValueRevision
    {
        public int QueryId { get; set; }
        public DateTime? ActionDate { get; set; }
        public string ChangeReason { get; set; }
        public QueryStatus? Status { get; set; }
        public DateTime? StatusDate { get; set; }
        public string Username { get; set; }
        public int? UserId { get; set; }
        public object VariableValue { get; set; }
        public VariableType VariableType { get; set; }

        internal void SetValueFromString(string value, VariableType variableType)
        {
            try
            {
                // Only VariableValue is set here, and the VariableType property keeps its earlier
                // value; a failed conversion is rethrown with the input, QueryId and type in the
                // message and the original exception as the inner exception.
                VariableValue = variableType.ConvertToDataType(value);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Could not convert value ({0}) in Query {1} to a {2}", value, QueryId, variableType), ex);
            }
        }
    }
}
