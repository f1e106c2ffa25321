/*
 * Read-only adapter that shows a DataEntryVariableDefinition to JavaScript as its group id, its
 * variable id and two integer codes.
 */
using CymeVik.Business.JSAdapters;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Business.DataEntry
{
	public class JSVariable : IJSEntityAdapter<DataEntryVariableDefinition>
	{
		#region IJSEntityAdapter implementation

		public int variableGroupId { get { return Entity.VariableGroupId; } }
		public int id { get { return Entity.VariableId; } }
		/// <summary>
		/// RequiredType is passed as its integer enum value, and type below is the Id of
		/// VariableType rather than the object itself.
		/// </summary>
		public int requiredType { get { return (int)Entity.RequiredType; } }
		public int type { get { return Entity.VariableType.Id; } }

		/// <summary>
		/// Leaves Entity null, so every getter throws until Entity is assigned.
		/// </summary>
		public JSVariable()
		{
		}

		public JSVariable(DataEntryVariableDefinition variable)
		{
			Entity = variable;
		}

		public DataEntryVariableDefinition Entity { get; set; }

		public void Apply()
		{
		}

		#endregion
	}
}
