/*
 * Shows a variable group definition to JavaScript as its id and a variables collection of
 * JSVariable adapters. Setting Entity rebuilds that collection from Entity.Variables, so the
 * collection always matches the current entity. Apply forwards to the collection's apply.
 */
using CymeVik.Business.JSAdapters;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Business.DataEntry
{
    public class JSVariableGroup : IJSEntityAdapter<DataEntryVariableGroupDefinition>
    {
		#region IJSEntityAdapter implementation

		public int id { get { return Entity.VariableGroupId; } }

        private DataEntryVariableGroupDefinition _entity;

        public JSCollectionAdapter<JSVariable, DataEntryVariableDefinition> variables { get; private set; }

        public JSVariableGroup()
        {
            Entity = new DataEntryVariableGroupDefinition();
        }

        public JSVariableGroup(DataEntryVariableGroupDefinition variableGroup)
        {
            Entity = variableGroup;
        }

        public DataEntryVariableGroupDefinition Entity
        {
            get { return _entity; }
            // The setter reads Entity.Variables at once, so assigning null throws. Each assignment
            // replaces the variables adapter, and any previous one is dropped.
            set
            {
                _entity = value;

                variables = new JSCollectionAdapter<JSVariable, DataEntryVariableDefinition>(Entity.Variables);
            }
        }

        public void Apply()
		{
			this.variables.apply();
		}

		#endregion
    }
}
