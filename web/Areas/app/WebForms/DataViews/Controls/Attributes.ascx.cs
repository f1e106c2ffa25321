/*
 * Lets the user edit a data view's name, code, description and data set, and copies those fields
 * onto the entity on Save. The data set choices come from the entity's workspace, sorted by name,
 * and a change of data set selection is passed on to listeners through DataSetChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public class DataViews_Controls_Attributes : UpdateEntityUserControl<DataViewDefinition>
{
    protected ValidationSummary ValidationSummary;
    protected TextBox Name;
    protected TextArea Description;
    protected TextBox Code;
    protected EntityDrop DataSetDrop;

    /// <summary>
    /// Occurs when <see cref="DataSetDrop"/> has changed the selected value.
    /// </summary>
    public event EventHandler<EventArgs> DataSetChanged;

    /// <summary>
    /// Gets the list of data sets for <see cref="DataSetDrop"/>.
    /// </summary>
    protected IList<IEntity> DataSets
    {
        get
        {
            // The workspace id is written into the cache parameters before the fetch, so the
            // loader receives the entity's current workspace.
            base.SessionManager.DataCache.Parameters["workspaceId"] = Entity.WorkspaceId;
            // Cast to IEntity so the list can bind to the EntityDrop.
            return DataCache.GetCachedObject<int, List<WorkspaceDataSet>>(WorkspaceDataLoaders.DataSetWithOnlyFixedIntervalsList).OrderBy(d => d.Name).Cast<IEntity>().ToList();
        }
    }

    /// <summary>
    /// Saves the user control controls to the loaded data entity.
    /// </summary>
    public override void Save()
    {
        DataViewDefinition entity = Entity;
        entity.DataViewDefinitionName = Name.Text;
        entity.Code = Code.Text;
        entity.Description = Description.Text;
        // Save needs a selected item with an integer value; otherwise the parse throws.
        entity.DataSetId = int.Parse(DataSetDrop.SelectedItem.Value);
    }

    protected void DataSetDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        // If no handler is attached, nothing happens.
        DataSetChanged?.Invoke(this, EventArgs.Empty);
    }
}
