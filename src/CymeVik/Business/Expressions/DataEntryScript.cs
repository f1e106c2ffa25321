/*
 * Holds one data-entry script: its expression and user-defined functions, each in source and
 * executable form. It also carries flags and an alias list, which starts empty so callers can add
 * without a null check.
 */
using System.Collections.Generic;

namespace CymeVik.Business.Expressions
{
    public class DataEntryScript
    {
        public string Expression { get; set; }

        public string UserDefinedFunctions { get; set; }

        public string ExecutableExpression { get; set; }

        public string ExecutableUserDefinedFunctions { get; set; }

        public bool HasAssignments { get; set; }

        public bool IncludeMissingValues { get; set; }

        public bool NeedToRecreate { get; set; }

        public List<DataEntryScriptAlias> Aliases { get; set; } = new List<DataEntryScriptAlias>();
    }
}
