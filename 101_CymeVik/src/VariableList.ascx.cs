/*
 * Control that lists a data set's output variables and handles editing them in place: display
 * order, the missing-values flag, deleting, copying and information links. Each row's data key 0
 * holds the output variable id, which the handlers use to find the variable on Entity. Handlers
 * change Entity during the postback, and pre-render then rebinds the list so those changes show.
 * Helper methods decide per variable whether the missing-values box is enabled and whether an
 * information icon shows.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.App_Code;
using CymeVik.Business.DataSets;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;

public partial class DataSets_Controls_VariableList : EntityUserControl<DataSet>
{
    public int? FilterId { get; set; }
    public bool IncludeOnlyEnrolledSubjects { get; set; }

    public int? OutputIntervalGroupId { get; set; }

    public override void DataBind()
    {
        ListView.DataSource = Entity.DataSetOutputVariableList;
        base.DataBind();
    }

    protected bool IsForWorkspace => Entity.WorkspaceId.HasValue;

    protected override void OnPreRender( EventArgs e )
    {
        if( IsPostBack )
        {
            ListView.DataSource = Entity.DataSetOutputVariableList;
            // Rebinds after event handlers have run, so reordering, deletions and copies made in
            // this request appear.
            ListView.DataBind();
        }

        base.OnPreRender( e );
    }

    protected void DisplayOrderText_TextChanged( object sender, EventArgs e )
    {
        var control = ( TextBox )sender;
        int outputVariableId = ListView.GetDataKey<int>( control, 0 );
        var ds = Entity;

        DataSetOutputVariable dataSetOutputVariable = ds.GetDataSetOutputVariable( outputVariableId );
        // Sets the new order value for this variable, then the data set renumbers all variables'
        // display order.
        dataSetOutputVariable.DisplayOrderNew = TypeConvert.ChangeType<double>( control.Text );

        ds.ResetAllVariablesDisplayOrder();
    }

    protected UrlCreator GetInfomationIconUrlCreator( DataSetOutputVariable variable )
    {
        // Variables without an information icon get -1 as the entity id.
        int entityId = ShowInfomationIcon( variable ) ? variable.EntityId : -1;
        return PageLinks.Variables.Information.UrlCreator( entityId );
    }

    protected string GetOpenDialogScript( string dialogVariable, string url )
    {
        // Example: for "dlg" and "/a" this gives dlg.openDialog('/a');return false; where
        // returning false stops the link's own navigation.
        return $"{dialogVariable}.openDialog('{url}');return false;";
    }

    protected bool EnableMissingValuesCheckbox( DataSetOutputVariable outputVariable )
    {
        // Since && binds tighter than ||, Assessment variables are always enabled. Objective
        // variables are enabled only when their first input is a subject variable whose type can
        // have missing values.
        return outputVariable.OutputVariableType == OutputVariableType.Assessment ||
            outputVariable.OutputVariableType == OutputVariableType.Objective &&
            outputVariable.FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.SubjectVariable &&
            outputVariable.FirstDataSetInputVariable.VariableType.CanHaveMissingValues();
    }

    protected void IncludeMissingValuesCheckBox_CheckedChanged( object sender, EventArgs e )
    {
        var includeMissingValuesCheckBox = ( CheckBox )sender;
        int outputVariableId = ListView.GetDataKey<int>( includeMissingValuesCheckBox, 0 );
        Entity.SetIncludeMissingValuesOnVariable( outputVariableId, includeMissingValuesCheckBox.Checked );
    }

    protected bool IsCalculatedOrRecoded( DataSetOutputVariable variable )
    {
        return variable.OutputVariableType == OutputVariableType.Compound ||
            variable.OutputVariableType == OutputVariableType.CompoundRecoded ||
            variable.OutputVariableType == OutputVariableType.Recoded;
    }

    protected void ListView_ItemCommand( object sender, ListViewCommandEventArgs e )
    {
        if( e.CommandName == "DeleteItem" )
        {
            int dataSetOutputVariableId = ListView.GetDataKey<int>( e.Item, 0 );

            // After removing or copying, ReDataBind shows the changed list.
            Entity.RemoveDataSetOutputVariable( dataSetOutputVariableId );
            ReDataBind();
        }
        else if( e.CommandName == "CopyItem" )
        {
            int dataSetOutputVariableId = ListView.GetDataKey<int>( e.Item, 0 );

            Entity.CopyVariable( dataSetOutputVariableId );

            ReDataBind();
        }
    }

    protected bool ShowInfomationIcon( DataSetOutputVariable variable )
    {
        // Only Assessment and Objective variables can have an icon, and only when their first
        // input variable is a subject or visit variable.
        if( variable.OutputVariableType != OutputVariableType.Assessment &&
            variable.OutputVariableType != OutputVariableType.Objective )
        {
            return false;
        }

        DataSetExportableEntityType entityType = variable.FirstDataSetInputVariable.EntityType;
        return entityType == DataSetExportableEntityType.SubjectVariable ||
            entityType == DataSetExportableEntityType.VisitVariable;
    }
}
