/*
 * Project custom-attributes user control that decides whether the production flag may be edited
 * and supplies a data-entry adapter for the attribute panel. The adapter is built from the current
 * user, the project id and the project's custom variable. It is then kept in DataCache under a
 * fixed key, so later reads from the same cache get the same instance. On postbacks the data-entry
 * panel is rebound whenever it is visible.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using DataSetUtils = CymeVik.Core.DataSetUtils;
using CymeVik.Business.ProjectsNS;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Messages;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Core.Security;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Variables;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;

public class Projects_Controls_CustomAttributes : UpdateEntityUserControl<Project>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanel DataEntryPanel;

    public bool ReadOnly { get; set; }

    /// <summary>
    /// True only when the control is editable and the project is either not in production or has no
    /// subjects. For example, a production project with subjects gives false, while a production
    /// project with none gives true.
    /// </summary>
    protected bool AllowIsInProductionToBeChanged { get { return !this.ReadOnly && (!this.Entity.IsInProduction || !this.Entity.HasSubjects); } }

    protected IVariablePanelItemProvider AttributesAdapter
    {
        get
        {
            // Create-on-first-read: the constructor runs only when the cache has no entry under
            // this key, and the read below returns whichever adapter is stored there.
            if (!DataCache.Contains("DataEntryDataSetAdapter"))
            {
                DataEntryDataSetAdapter adapter = new DataEntryDataSetAdapter(this.UserId, Entity.ProjectId.Value, null, Entity.ProjectCustomVariable);
                DataCache.AddCachedObject("DataEntryDataSetAdapter", adapter);
            }

            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }

    private bool HaveCustomerLicense { get { return CustomerCache.GetValue(CustomerId).CustomerLicense != null; } }

    public override void Save()
    {

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            // A hidden panel is not rebound on postback; only a visible one gets fresh data.
            if (DataEntryPanel.Visible)
            {
                DataEntryPanel.DataBind();
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "VariablePanelScript", "", true);
            }
        }
    }
}
