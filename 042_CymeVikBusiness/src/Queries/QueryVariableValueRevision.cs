/*
 * Carries one revision of a query's variable value, with status, change reason and author.
 * SetVariableValue converts a string into a typed object chosen by the variable's type, so
 * VariableValue holds whatever type that conversion returns.
 */
using System;
using CymeVik.Business.Core.Utils;
using CymeVik.Common.Core.Enums;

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

        public void SetVariableValue(VariableType variableType, string value)
        {
            VariableValue = VariableValueUtils.GetValueAsType(variableType, value);
        }
    }
}
