/*
 * Produces the introduction text shown to a subject with no encounter due: it loads an email
 * resource template and fills in the subject fields.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.SubjectsSettings;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Business.Email;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Grid;
using CymeVik.Web.UI.Controls.Panel;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Core.NavigationStrategies;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Controls.Label;
using CymeVik.Web.UI.Utils;

public class SubjectHome_Controls_NoEncounterDue : EntityUserControl<Subject>
{
	protected string Introduction
	{
		get
		{
			string ret;
			// The template that includes the name is used only when the project shows subject
			// names; the fields are then filled from the current project, the logged-in login name
			// and this Subject, with two empty strings for the last arguments.
			if (Project.IsSubjectNameShown)
			{
				ret = ApplicationContext.ResourceProvider.GetText(ResourceType.Email, "SubjectHomeOverviewTemplate");
			}
			else
			{
				ret = ApplicationContext.ResourceProvider.GetText(ResourceType.Email, "SubjectHomeOverviewTemplateNoName");
			}
			return EmailUtils.ReplaceSubjectFields(ret, CymeVik.Web.UI.Core.ContextManager.Current.CurrentProject, SessionManager.AuthorizationContext.LoginResult.LoginName, Entity, "", "");
		}
	}
}
