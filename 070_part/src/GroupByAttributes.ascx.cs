/*
 * Edits the display name of a group-by output variable and shows the name of its underlying
 * variable from the workspace export metadata. Save writes only the text box into the entity.
 */
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class DataViews_Controls_GroupByAttributes : UpdateEntityUserControl<GroupByOutputVariable>
{
    protected ValidationSummary ValidationSummary;
    protected TextBox Name;

    protected DataSetExportMetaData MetaData
    {
        get { return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace); }
    }

    protected string VariableName
    {
        get
        {
            // The entity's output variable id is looked up in the cached metadata on every read.
            var metaData = MetaData.GetColumnDefinitionByOutputVariableId(Entity.DataSetOutputVariableId);
            return metaData.DisplayName;
        }
    }

    public override void Save()
    {
        Entity.DisplayName = Name.Text;
    }
}
