/*
 * Edits a project's custom attributes through a data-entry panel. AttributesAdapter builds a
 * DataEntryDataSetAdapter from the project's id and custom variables once, caches it under a fixed
 * key and returns the cached one after that. On a postback with the panel visible, the panel is
 * bound again. Save does nothing.
 */
using System;
using System.Web.UI;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Core.Caches;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Core.UserControls;


public class Projects_Controls_CustomAttributes : UpdateEntityUserControl<Project>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected DataEntryPanel DataEntryPanel;

    public bool ReadOnly { get; set; }

    protected bool AllowIsInProductionToBeChanged
    {
        // Editable only when not read-only and the project is either not in production or has no
        // subjects, so a production project with subjects gives false.
        get { return !ReadOnly && (!Entity.IsInProduction || !Entity.HasSubjects); }
    }

    protected IVariablePanelItemProvider AttributesAdapter
    {
        get
        {
            if (!DataCache.Contains("DataEntryDataSetAdapter"))
            {
                // ProjectId.Value throws when the project has no id.
                var dataEntryDataSetAdapter = new DataEntryDataSetAdapter(Entity.ProjectId.Value, null, Entity.ProjectCustomVariable);
                DataCache.AddCachedObject("DataEntryDataSetAdapter", dataEntryDataSetAdapter);
            }
            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }

    private bool HaveCustomerLicense
    {
        get { return CustomerCache.GetValue(CustomerId).CustomerLicense != null; }
    }

    public override void Save()
    {

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack && DataEntryPanel.Visible)
        {
            DataEntryPanel.DataBind();
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "VariablePanelScript", "", true);
        }
    }
}
