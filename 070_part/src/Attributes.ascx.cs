/*
 * Edits a data view definition's name, code, description and data set. Save copies these form
 * fields into the bound entity. A change of data set is re-raised as DataSetChanged. The data set
 * choices come from the data cache for the entity's workspace and are sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.DataLoaders;

public partial class DataViews_Controls_Attributes : UpdateEntityUserControl<DataViewDefinition>
{
    protected ValidationSummary ValidationSummary;
    protected TextBox Name;
    protected TextArea Description;
    protected TextBox Code;
    protected EntityDrop DataSetDrop;

    public event EventHandler<EventArgs> DataSetChanged;

    protected IList<IEntity> DataSets
    {
        get
        {
            // The workspaceId cache parameter is set to the entity's workspace before
            // GetCachedObject runs, so these two statements must stay in this order.
            SessionManager.DataCache.Parameters["workspaceId"] = Entity.WorkspaceId;
            var workspaceDataSets =
                DataCache.GetCachedObject<int, List<WorkspaceDataSet>>(WorkspaceDataLoaders.DataSetList);
            var dataSetsForDisplay = (from d in workspaceDataSets
                                      orderby d.Name
                                      select d).Cast<IEntity>().ToList();
            return dataSetsForDisplay;
        }
    }

    public override void Save()
    {
        var dataViewDefinition = Entity;
        dataViewDefinition.DataViewDefinitionName = Name.Text;
        dataViewDefinition.Code = Code.Text;
        dataViewDefinition.Description = Description.Text;
        // This requires a selected data set whose value is an integer; with no selection or a
        // non-numeric value, this line throws.
        dataViewDefinition.DataSetId = int.Parse(DataSetDrop.SelectedItem.Value);
    }

    protected void DataSetDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Copying the delegate to a local before the null check means a handler removed between
        // the check and the call cannot cause a null invocation.
        var handler = DataSetChanged;
        if (handler != null) handler(this, EventArgs.Empty);
    }
}
