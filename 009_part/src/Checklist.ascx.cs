/*
 * Binds the project validator's warnings to the list view after the base binding, so the checklist
 * shows one row per warning.
 */
using CymeVik.Web.UI.Core.UserControls;

using CymeVik.Business.ProjectsNS;
using System.Web.UI.WebControls;

public partial class Projects_Controls_Checklist : EntityUserControl<ProjectValidator>
{
    public override void DataBind()
    {
        base.DataBind();

        this.ListView.DataSource = this.Entity.Warnings;
        this.ListView.DataBind();
    }
}
