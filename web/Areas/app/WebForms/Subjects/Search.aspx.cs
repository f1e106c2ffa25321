/*
 * Runs a subject search page. On first load it fills the filters either from a quick search
 * (reference id, project-specific id or a "last,first" name) or from restored project, site and
 * search type parameters. It then runs the search and jumps straight to the subject overview when
 * all results share one reference id. Changing the project clears the data cache, rebinds the
 * active panel and reruns the search with the saved filter. Results come from a cached loader
 * keyed by the search parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Navigation.Pages;
using Core = CymeVik.Web.UI.Core;
using DataLoaders = CymeVik.Web.UI.DataLoaders;
using SubjectSearchType = CymeVik.Business.Subjects.SubjectSearchType;

public partial class Subjects_Search : Core.Pages.BasePage, IProjectSelector
{
    public Subjects_Search()
    {
        ResetPageHistory = false;
    }

    public void OnProjectChanged()
    {
        // The cache is cleared first so the rebind and the search load fresh data for the new
        // project.
        DataCache.Clear();
        ActivatableControlPanel.GetActiveControl().ReDataBind();
        Search.SaveFilter();
        Core.ContextManager.Current.PerformSubjectSearch = true;
        Search.DoSearch();
    }

    private string SearchParameter => PageParameters.Get("SearchParameter");

    public ToolbarProjectDrop ProjectDropControl => ProjectDrop;

    private SubjectQuickSearchType? QuickSearchType => PageParameters.Get<SubjectQuickSearchType?>("SearchType");

    /// <summary>
    /// Because this is false, the ProjectId request parameter in OnLoad never selects a project,
    /// and the drop starts empty on first load.
    /// </summary>
    public bool SearchWithinCurrentProject => false;

    protected override void OnLoad(EventArgs e)
    {
        if (!IsPostBack)
        {
            var projectId = Core.ContextManager.Current.RequestParameters.Get<int?>("ProjectId");
            ProjectDropControl.ProjectDrop.ProjectId = null;

            if (projectId != null && SearchWithinCurrentProject)
            {
                ProjectDropControl.ProjectDrop.ProjectId = projectId;
            }
        }

        base.OnLoad(e);
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        if (!IsPostBack)
        {
            // Filters are set before rebinding, so the search control shows and uses them.
            SetSearchParameters();
            Search.ReDataBind();
            Core.ContextManager.Current.PerformSubjectSearch = true;
            Search.DoSearch();

            // if only a single unique subject was found, immediately
            // redirect to the overview page instead of showing a list of one item
            bool onlyOneResult = Search.Results.Select(r => r.ReferenceId).Distinct().Count() == 1;
            // Distinct reference ids are counted, so several rows with one reference id still
            // redirect, using the first row's subject id; with no results the count is 0 and the
            // list is shown.
            if (onlyOneResult)
            {
                Core.ContextManager.Current.SessionManager.PageHistory.RemoveCurrent();
                PageLinks.Subjects.Overview.UrlCreator(Search.Results[0].SubjectId).Redirect();
            }
        }
    }

    private void SetSearchParameters()
    {
        var searchParameters = Search.SearchParameters;
        int? projectId = searchParameters.ProjectId;

        // reset filters
        searchParameters.Clear();

        // The previous project id survives Clear, so a quick search stays within the selected
        // project.
        searchParameters.ProjectId = projectId;

        // set search parameters
        if (QuickSearchType.HasValue)
        {
            // Quick searches drop any site filter.
            searchParameters.SiteId = null;

            switch (QuickSearchType.Value)
            {
                case SubjectQuickSearchType.ReferenceId:
                    searchParameters.ReferenceId = SearchParameter;
                    break;
                case SubjectQuickSearchType.ProjectSpecificId:
                    searchParameters.ProjectSpecificId = SearchParameter;
                    break;
                case SubjectQuickSearchType.LastNameFirstName:
                    // "Smith,John" gives LastName "Smith" and FirstName "John"; without a comma
                    // only LastName is set, and a space after the comma is kept, so "Smith, John"
                    // gives " John".
                    var names = SearchParameter.Split(",".ToCharArray());
                    searchParameters.LastName = names[0];

                    if (names.Length > 1)
                    {
                        searchParameters.FirstName = names[1];
                    }
                    break;
            }
        }
        else
        {
            // Without a quick search type, project, site and search type come from page
            // parameters, replacing the kept project id even when the parameter is absent.
            searchParameters.ProjectId = PageParameters.Get<int?>("ProjectId");
            searchParameters.SiteId = PageParameters.Get<int?>("SiteId");
            searchParameters.SearchType = PageParameters.Get<SubjectSearchType>("SubjectSearchType");

            // Bind the project drop for the restored ProjectId, won't know project unless we do this
            ProjectDropControl.ProjectDrop.ProjectId = searchParameters.ProjectId;
            ProjectDropControl.ProjectDrop.DataBind();
        }
    }

    protected List<SubjectSearchResult> List_GetData()
    {
        return DataCache.GetCachedObject<SubjectSearchParameters, List<SubjectSearchResult>>(DataLoaders.SubjectsDataLoaders.FindSubjects);
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return Core.ContextManager.Current.GetGlobalParameters();
    }
}
