/*
 * Code-behind for a user control that edits a DataViewItemDefinition. Save copies the Name and
 * Description text boxes and the chosen aggregation method onto the bound Entity. Typed properties
 * cast the profile and application instance from Context, and VariableName looks up the display
 * name of the entity's output variable in export metadata fetched through DataCache.
 */
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;

public partial class DataViewItem_Controls_Attributes : UpdateEntityUserControl<DataViewItemDefinition>
{
    public override void Save()
    {
        var entity = Entity;
        entity.DisplayName = Name.Text;
        entity.Description = Description.Text;
        // SelectedValue is a string, so it is converted to the int id that the entity stores.
        entity.AggregationMethodTypeId = TypeConvert.ChangeType<int>(AggregationMethodDrop.SelectedValue);
    }

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    protected DataSetExportMetaData MetaData
    {
        get
        {
            return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace);
        }
    }

    protected string VariableName
    {
        get
        {
            var definition = MetaData.GetColumnDefinitionByOutputVariableId(Entity.DataSetOutputVariableId);
            return definition.DisplayName;
        }
    }
}
