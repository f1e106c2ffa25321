/*
 * Subject search filter form bound to a SubjectSearchParameters entity. DataBind fills the site
 * list from the user's roles, restores the saved site and flags a SubjectsDue search made without
 * a project. Save copies the form fields back into the entity. SearchButton_Click raises Search so
 * the host page can run the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Subjects_Controls_Filter : UpdateEntityUserControl<SubjectSearchParameters>
{
    public event EventHandler<System.EventArgs> Search;

    public void EnableSubjectsDueCheckboxIfNecessary()
    {
        // Only in a project context is the search-type dropdown re-seeded from the entity and
        // rebound.
        if (ContextManager.Current.CurrentProjectId.HasValue)
        {
            SubjectSearchTypeDrop.InitialSelectedValue = Entity.SearchType.ToString();
            SubjectSearchTypeDrop.DataBind();
        }
    }

    public override void DataBind()
    {
        // A SubjectsDue search needs a project, so the message shows when no project id is set.
        DueSubjectsCannotBeShowMessage.Visible = ProjectId == null && Entity.SearchType == SubjectSearchType.SubjectsDue;

        // Lists only the sites where the user is a Principal Investigator or CRC.
        IDictionary<int, string> sites = Env.AuthorizationContext.
            GetSitesForRole(ProjectId, UserRole.PrincipalInvestigator, UserRole.CRC);

        SiteDrop.Items.Clear();

        foreach (KeyValuePair<int, string> kvp in sites)
        {
            SiteDrop.Items.Add(new ListItem(kvp.Value, kvp.Key.ToString()));
        }

        // The sites are sorted by their id strings. "All", with an empty value, goes in after
        // sorting so it stays first.
        SiteDrop.Items.SortCollection("Value");
        SiteDrop.Items.Insert(0, new ListItem("All", ""));

        base.DataBind();

        // This runs after base.DataBind so the selection is not reset. A null SiteId gives an
        // empty string, which selects "All".
        SiteDrop.SelectedValue = Entity.SiteId.ToString();
        SiteDrop.DataBind();
    }

    public override void Save()
    {
        SubjectSearchParameters searchParameters = Entity;
        searchParameters.SiteId = SiteDrop.SelectedValue.ChangeType<int?>();
        // An empty dropdown value keeps the entity's current search type.
        if (!string.IsNullOrEmpty(SubjectSearchTypeDrop.SelectedValue))
            searchParameters.SearchType = SubjectSearchTypeDrop.SelectedValue.ChangeType<SubjectSearchType>();
        searchParameters.ReferenceId = ReferenceIdText.Text;
        searchParameters.ProjectSpecificId = ProjectSpecificIdText.Text;
        searchParameters.FirstName = FirstNameText.Text;
        searchParameters.LastName = LastNameText.Text;
        searchParameters.EnrollmentDateFrom = EnrollmentDateRangeFromDate.SelectedDate;
        searchParameters.EnrollmentDateTo = EnrollmentDateRangeToDate.SelectedDate;
    }

    protected void SearchButton_Click(object sender, EventArgs e)
    {
        if (Search != null)
        {
            Search(sender, e);
        }
    }

    protected bool AllowProjectSpecificIdFilter()
    {
        // Without a current project, the filter is allowed if any project the user holds roles in
        // uses project-specific ids.
        if (ContextManager.Current.CurrentProjectId == null)
        {
            // at the customer level.  is the setting to use PSID set for ANY of your projects?
            ICollection<ProjectRoles> projects = ContextManager.Current.SessionManager.
                AuthorizationContext.ProjectRolesDictionary.Values;

            List<ProjectValue> pvs = ProjectValueCache.GetValueList(projects);
            return pvs.Where(pv => pv.UseProjectSpecificId == true).Count() > 0;
        }

        // at the project level.  just check the currentProject.
        return ContextManager.Current.CurrentProject.UseProjectSpecificId;
    }
}
