/*
 * Runs a subject search from the page parameters on first load and, when every result shares one
 * reference id, goes straight to that subject's overview. SearchType picks the single search field
 * that receives SearchParameter, and name searches split the text into last and first name. The
 * grid gets its rows through List_GetData, which reads the data cache keyed by the global
 * parameters and loads with FindSubjects when nothing is cached. A project change clears that
 * cache and rebinds the active control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Idl;
using CymeVik.Data.Xsd;
using CymeVik.Business.Subjects;
using CymeVik.Business.Attributes;
using CymeVik.Business.Variables;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Users;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Containers.Navigation;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Attributes;
using CymeVik.Web.UI.Controls.Common.List;
using CymeVik.Web.UI.Controls.Layout;
using CymeVik.Web.UI.Controls.Navigation;
using CymeVik.Web.UI.Controls.Security;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Variables;

public partial class Subjects_Search : BasePage, IProjectSelector
{
    #region Properties

    private string SearchParameter
    {
        get { return PageParameters.Get<string>("SearchParameter"); }
    }

    public ToolbarProjectDrop ProjectDropControl
    {
        get { return ProjectDrop; }
    }

    private SubjectSearchType SearchType
    {
        get { return PageParameters.Get<SubjectSearchType>("SearchType"); }
    }
    #endregion

    #region Constructor
    public Subjects_Search()
    {
        this.ResetPageHistory = false;
    }
    #endregion

    public void OnProjectChanged()
    {
        // The cache is cleared first so the rebind loads data again instead of reusing results
        // cached before the project changed.
        DataCache.Clear();
        ActivatableControlPanel.GetActiveControl().ReDataBind();
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Criteria are only rebuilt on the first request, so postbacks keep whatever the user has
        // changed in the search control.
        if (!IsPostBack)
        {
            // Everything is reset so only the field matching SearchType is set; a SearchType
            // outside the three cases searches with cleared parameters.
            Search.SearchParameters.ProjectId = null;
            Search.SearchParameters.Clear();
            switch (SearchType)
            {
                case SubjectSearchType.REFERENCE_ID:
                    Search.SearchParameters.ReferenceId = this.SearchParameter;
                    break;
                case SubjectSearchType.PROJECT_SPECIFIC_ID:
                    Search.SearchParameters.ProjectSpecificId = this.SearchParameter;
                    break;
                case SubjectSearchType.NAME:
                    // For "Smith,John" LastName is "Smith" and FirstName is "John"; for "Smith"
                    // only LastName is set. Parts after the second are ignored, and nothing is
                    // trimmed, so "Smith, John" gives FirstName " John".
                    string[] split = this.SearchParameter.Split(",".ToCharArray());
                    Search.SearchParameters.LastName = split[0];
                    if (split.Length > 1)
                    { 
                        Search.SearchParameters.FirstName = split[1]; 
                    }
                    break;
            }
            Search.ReDataBind();

            ContextManager.Current.PerformSubjectSearch = true;
            Search.DoSearch();
            // Rows are grouped by ReferenceId: three rows all with the same reference id count as
            // 1 and redirect, while no results give 0 and the page stays.
            bool singleResultSubject = Search.Results.Select(r => r.ReferenceId).Distinct().Count() == 1;
            if( singleResultSubject )
            {
                // The current history entry is dropped before redirecting, so the search page is
                // not left in history ahead of the overview.
                ContextManager.Current.SessionManager.PageHistory.RemoveCurrent();
                PageLinks.Subjects.Overview.UrlCreator(Search.Results[0].SubjectId).Redirect();
            }
        }
    }

    #region DataBinding

    /// <summary>
    /// Results are cached by their SubjectSearchParameters and loaded through FindSubjects on a
    /// cache miss.
    /// </summary>
    protected List<SubjectSearchResult> List_GetData()
    {
        return DataCache.GetCachedObject<SubjectSearchParameters, List<SubjectSearchResult>>(SubjectsDataLoaders.FindSubjects);
    }
    #endregion

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        IDictionary dictionary = ContextManager.Current.GetGlobalParameters();
        return dictionary;
    }
}
