/*
 * Immutable description of one script to execute: its type, id, category, expression and
 * user-defined functions. Its identity is its Id alone. Equals and GetHashCode ignore every other
 * field, so two instances with the same Id count as one in sets and as dictionary keys.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
namespace CymeVik.Business.DataEntry
{
    public class ExecutableScript : IEquatable<ExecutableScript>
    {
        public ScriptType Type { get; }
        public int Id { get; }
        public VariableGroupCategory Category { get; }
        /// <summary>
        /// The only settable member. It defaults to an empty list, so it is null only if null is
        /// assigned.
        /// </summary>
        public IList<int> DependentVariableIds { get; set; } = new List<int>();
        public bool IncludeMissingValues { get; }
        public string Expression { get; }
        public string UserDefinedFunctions { get; }

        public ExecutableScript(ScriptType type, int id, VariableGroupCategory category, string expression, string userDefinedFunctions, bool includeMissingValues)
        {
            this.Type = type;
            this.Id = id;
            this.Category = category;
            this.Expression = expression;
            this.UserDefinedFunctions = userDefinedFunctions;
            this.IncludeMissingValues = includeMissingValues;
        }

        public bool Equals(ExecutableScript other)
        {
            return other != null && this.Id == other.Id;
        }

        public override bool Equals(object other)
        {
            return other != null && this.Equals((ExecutableScript)other);
        }

        public override int GetHashCode()
        {
            // Consistent with Equals: equal Ids give equal hash codes.
            return this.Id;
        }

        public override string ToString()
        {
            // DependentVariableIds, UserDefinedFunctions and IncludeMissingValues are left out of
            // this text.
            return string.Format("Type: {0}, Id: {1}, Category: {2}, Expression: {3}", this.Type, this.Id, this.Category, this.Expression);
        }
    }
}
