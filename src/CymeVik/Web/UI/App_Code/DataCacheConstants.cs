/*
 * Key names for cached data, matched as exact strings.
 */
namespace CymeVik.Web.UI.App_Code;

public static class DataCacheConstants
{
	public const string Encounter = "Encounter";
	public const string EntityCopy = "EntityCopy";
	public const string ProjectValue = "ProjectValue";
	public const string ProjectChecklist = "ProjectChecklist";
	public const string Subject = "Subject";
	public const string VariablePanelPreviewAdapter = "VariablePanelPreviewAdapter";
	/// <summary>
	/// The key is DataEntryDataSetAdapter, not the member name VariablePanelItemProvider, so search
	/// by value when tracing where it is used.
	/// </summary>
	public const string VariablePanelItemProvider = "DataEntryDataSetAdapter";
}
