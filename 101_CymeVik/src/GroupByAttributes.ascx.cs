/*
 * Edits one group-by output variable: it shows the variable's name from the workspace metadata
 * and, on Save, copies the Name text box into the group-by's display name.
 */
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.DataSets.Export.MiscellaneousExports;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class DataViews_Controls_GroupByAttributes : UpdateEntityUserControl<GroupByOutputVariable>
{
    protected DataSetExportMetaData MetaData
    {
        get { return DataCache.GetCachedObject(DataSetDataLoaders.MetaDataForWorkspace); }
    }

    protected string VariableName
    {
        get
        {
            // The metadata lookup runs again on every read.
            var ecd = MetaData.GetColumnDefinitionByOutputVariableId(Entity.DataSetOutputVariableId);
            return ecd.DisplayName;
        }
    }

    public override void Save()
    {
        Entity.DisplayName = Name.Text;
    }
}
