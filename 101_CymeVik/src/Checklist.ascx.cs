/*
 * Shows the project validator's warnings as a list, binding them after the base control's own data
 * binding.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Pages.ProjectsNS;
using CymeVik.Core.Validation;
using CymeVik.Common.Core.Extensions;

public partial class Projects_Controls_Checklist : EntityUserControl<ProjectValidator>
{
	public override void DataBind()
	{
		base.DataBind();

        ListView.DataSource = Entity.Warnings;
		ListView.DataBind();
	}
}
