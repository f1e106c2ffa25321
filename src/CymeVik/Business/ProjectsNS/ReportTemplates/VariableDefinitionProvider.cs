/*
 * Resolves variable definitions by id from a dictionary given at construction, returning an empty
 * definition for unknown ids so callers always get an object. A validation variant ignores its
 * argument and returns a definition with a fixed sample name and description. The nested
 * definition exposes each field through a capitalized and a lowercase property that share one
 * backing field.
 */
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    public sealed class VariableDefinitionProvider
    {
        private readonly IDictionary<int, VariableDefinition> _definitions;

        public VariableDefinitionProvider(IDictionary<int, VariableDefinition> definitions)
        {
            _definitions = definitions;
        }

        public VariableDefinition GetVariableDefinition(int variableId)
        {
            VariableDefinition definition;
            if (_definitions.TryGetValue(variableId, out definition))
            {
                return definition;
            }
            // An unknown id gives a new definition whose Name and Description read as empty
            // strings.
            return new VariableDefinition();
        }

        public VariableDefinition GetVariableDefinitionForValidation(string variableId)
        {
            var definition = new VariableDefinition();
            definition.Name = "Name";
            definition.Description = "Description";
            return definition;
        }

        #region Classes

        public class VariableDefinition
        {
            private string _name;
            private string _description;

            public string Name
            {
                // Reads turn a null backing field into an empty string, so getters never return
                // null, even though setters accept null.
                get { return _name ?? ""; }
                set { _name = value; }
            }

            public string name
            {
                get { return _name ?? ""; }
                set { _name = value; }
            }

            public string Description
            {
                get { return _description ?? ""; }
                set { _description = value; }
            }

            public string description
            {
                get { return _description ?? ""; }
                set { _description = value; }
            }
        }

        #endregion
    }

}
