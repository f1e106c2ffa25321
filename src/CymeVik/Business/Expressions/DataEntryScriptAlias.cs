/*
 * Links an alias name to a variable by optional group and variable ids, with its variable type.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Expressions
{
    public class DataEntryScriptAlias
    {
        public int? VariableGroupId { get; set; }

        public int? VariableId { get; set; }

        public string Alias { get; set; }

        public int AliasVariableId { get; set; }

        public VariableType VariableType { get; set; }
    }
}
