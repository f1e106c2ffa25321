/*
 * Edits one group-by variable: VariableName looks up its column's display name in the cached
 * workspace metadata, and Save copies the Name box into the entity's display name.
 */
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class DataViews_Controls_GroupByAttributes : UpdateEntityUserControl<GroupByOutputVariable>
{
	protected DataSetExportMetaData MetaData
	{
		get
		{
            return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace);
		}
	}

	protected string VariableName
	{
		get
		{
			return MetaData.GetColumnDefinitionByOutputVariableId(Entity.DataSetOutputVariableId).DisplayName;
		}
	}

	public override void Save()
	{
		Entity.DisplayName = Name.Text;
	}
}
