/*
 * Adapter that shows an Expressions.DataEntryScript to JavaScript through lowercase read-only
 * expression and script members, plus a settable sandbox slot. Apply is empty, so nothing flows
 * back to the entity.
 */
using CymeVik.Business.JSAdapters;

namespace CymeVik.Business.DataEntry
{
	public class JSDataEntryScript : IJSEntityAdapter<Expressions.DataEntryScript>
	{
		public string expression { get { return Entity.Expression; } }
		/// <summary>
		/// script returns UserDefinedFunctions, not the expression.
		/// </summary>
		public string script { get { return Entity.UserDefinedFunctions; } }
		public dynamic sandbox { get; set; }

		public JSDataEntryScript()
		{
			Entity = new Expressions.DataEntryScript();
		}
		
		public JSDataEntryScript(Expressions.DataEntryScript script)
		{
			Entity = script;
		}

		#region IJSEntityAdapter implementation

		public Expressions.DataEntryScript Entity { get; set; }

		public void Apply()
		{
		}

		#endregion
	}
}
