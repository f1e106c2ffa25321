using CymeVik.Business.JSAdapters;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataEntry
{
	/// <summary>
	/// The status the scripts read and change for a group, including whether it is collected.
	/// </summary>
	public class JSVariableGroupStatus : IJSEntityAdapter<DataEntryVariableGroupStatus>
	{
        /// <summary>
        /// Never assigned in this class, so Apply skips it while it is still null.
        /// </summary>
        public JSCollectionAdapter<JSVariableValue, DataEntryVariableValue> variables;

        private DataEntryVariableGroupStatus _entity;

        public int id { get { return this.Entity.VariableGroupId; } set { this.Entity.VariableGroupId = value; } }
        /// <summary>
        /// Reads true for any status other than NotCollected. Writing true stores the raw value 99
        /// and false stores NotCollected.
        /// </summary>
        public bool collected { get { return this.Entity.DataCompletionStatus != DataCompletionStatus.NotCollected; } set { this.Entity.DataCompletionStatus = value ? DataCompletionStatus.NotSet : DataCompletionStatus.NotCollected; } }

		public JSVariableGroupStatus()
		{
			Entity = new DataEntryVariableGroupStatus();
		}

		public JSVariableGroupStatus(DataEntryVariableGroupStatus variableGroupValue)
		{
			Entity = variableGroupValue;
		}

		public DataEntryVariableGroupStatus Entity
		{
			get { return _entity; }
			set
			{
				_entity = value;
			}
		}

		public void Apply()
		{
			this.variables?.apply();
		}
	}
}
