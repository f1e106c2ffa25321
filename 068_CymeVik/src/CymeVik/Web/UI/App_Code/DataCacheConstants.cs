/*
 * Cache key names for encounters, entity copies, project values, checklists, subjects and variable
 * panel adapters; the item provider key's value differs from its constant name.
 */
namespace CymeVik.Web.UI.App_Code
{
	public static class DataCacheConstants
	{
		public const string Encounter = "Encounter";
		public const string EntityCopy = "EntityCopy";
		public const string ProjectValue = "ProjectValue";
		public const string ProjectChecklist = "ProjectChecklist";
		public const string Subject = "Subject";

		public const string VariablePanelPreviewAdapter = "VariablePanelPreviewAdapter";
		public const string VariablePanelItemProvider = "DataEntryDataSetAdapter";
	}
}
