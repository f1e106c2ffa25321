/*
 * Shows a validator entity's warnings: each DataBind call runs the base binding first, then gives
 * Entity.Warnings to the list view and binds it.
 */
using System.Web;
using System.Web.Services;

public class Projects_Controls_Checklist: CymeVik.Web.UI.Core.UserControls.EntityUserControl<CymeVik.Business.ProjectsNS.ProjectValidator>
{
	protected System.Web.UI.WebControls.ListView ListView;

	public override void DataBind()
	{
		base.DataBind();

		this.ListView.DataSource = Entity.Warnings;
		this.ListView.DataBind();
	}
}
