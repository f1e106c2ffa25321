/*
 * Shows the subject home introduction when no encounter is due, filling subject fields in a
 * resource template from the current project, the login name and this control's Subject entity.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Web.UI.Navigation.UserControl.AllUserTypes.Tabs;
using CymeVik.Business.Menus.MenuTabs;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core.Applications;
using CymeVik.Business.Email;

public partial class SubjectHome_Controls_NoEncounterDue : EntityUserControl<Subject>
{
    protected string Introduction
    {
        get
        {
            string template;
            // There is no interval-specific template here, unlike the encounter overview; the
            // choice rests only on whether the project shows subject names.
            if (Project.IsSubjectNameShown)
                template = ApplicationContext.ResourceProvider.GetText(ResourceType.Email, "SubjectHomeOverviewTemplate");
            else
                template = ApplicationContext.ResourceProvider.GetText(ResourceType.Email, "SubjectHomeOverviewTemplateNoName");
            var project = ContextManager.Current.CurrentProject;
            var loginName = SessionManager.AuthorizationContext.LoginResult.LoginName;
            return EmailUtils.ReplaceSubjectFields(template, project, loginName, Entity);
        }
    }
}
