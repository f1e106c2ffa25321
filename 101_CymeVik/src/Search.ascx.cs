/*
 * Ties a subject filter control to a results list for subject searches. The filter parameters are
 * cached once per key in DataCache, seeded from the user's saved preference and stamped with the
 * current project. SetFilterParameters publishes a prepared copy under "subjectSearchParameters"
 * in DataCache.Parameters. Results come through the FindSubjects loader, but only after
 * PerformSubjectSearch is set. Each search removes the cached results before rebinding so the list
 * reloads.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.UserControls;

public partial class Subjects_Controls_Search : BaseUserControl, IListUserControl
{
    #region Constants

    private const string SubjectFilterCacheKey = "SubjectSearchParameters";

    #endregion

    #region Properties

    public List<SubjectSearchResult> Results
    {
        get { return List_GetData(); }
    }

    public SubjectSearchParameters SearchParameters
    {
        get { return Filter_GetData(); }
    }

    public bool ShowEntityDescription
    {
        set { List.ShowEntityDescription = value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// On postback the filter's edits are saved and the prepared parameters republished before
    /// either control rebinds. The first load instead runs a full search, which also clears any
    /// cached results.
    /// </summary>
    public override void DataBind()
    {
        if (IsPostBack)
        {
            Filter.Save();
            SetFilterParameters();
            Filter.EnableSubjectsDueCheckboxIfNecessary();
            Filter.DataBind();
            List.DataBind();
            return;
        }

        PerformSearchAndDatabindResults();
        Filter.DataBind();
    }

    public void SaveFilter()
    {
        Filter.Save();
    }

    public void DoSearch()
    {
        PerformSearchAndDatabindResults();
    }
    #endregion

    #region Event Handling

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        LoadParameters += Search_LoadParameters;
    }
    protected SubjectSearchParameters Filter_GetData()
    {
        if (!DataCache.Contains(SubjectFilterCacheKey))
        {
            // ProjectId is overwritten with the current project before caching, so the cached
            // filter targets the current project rather than whatever the preference held.
            SubjectSearchParameters searchParameters = SessionManager.UserPreference.SubjectFilter;
            searchParameters.ProjectId = ContextManager.Current.CurrentProjectId;
            DataCache.AddCachedObject(SubjectFilterCacheKey, searchParameters);
        }

        return DataCache.GetCachedObject<SubjectSearchParameters>(SubjectFilterCacheKey);
    }

    protected void Filter_Search(object sender, EventArgs e)
    {
        // The flag is set first so that List_GetData returns real results during the rebind below
        // instead of an empty list.
        ContextManager.Current.PerformSubjectSearch = true;
        Filter.Save();
        // Filter.Save runs before the cached parameters are stored back as the user's subject
        // filter preference.
        SessionManager.UserPreference.SubjectFilter = Filter_GetData();
        PerformSearchAndDatabindResults();
    }

    protected void List_ClearResults(object sender, EventArgs e)
    {
        ReDataBind();
    }

    protected List<SubjectSearchResult> List_GetData()
    {
        // Until a search has been requested, the list binds to an empty list and no query is made.
        if (ContextManager.Current.PerformSubjectSearch)
        {
            List<SubjectSearchResult> subjects = DataCache.GetCachedObject<SubjectSearchParameters, List<SubjectSearchResult>>(SubjectsDataLoaders.FindSubjects);
            return subjects;
        }

        return new List<SubjectSearchResult>();
    }

    protected SubjectSearchParameters List_GetFilter()
    {
        return Filter_GetData();
    }

    private void PerformSearchAndDatabindResults()
    {
        SetFilterParameters();
        // Removing the cached FindSubjects result forces the rebind to load fresh results rather
        // than reuse earlier ones.
        DataCache.Remove(SubjectsDataLoaders.FindSubjects);
        List.ReDataBind();
    }

    private void SetFilterParameters()
    {
        SubjectSearchParameters filterParameters = Filter_GetData();
        // The changes below are made on a clone, so the cached filter and the saved preference
        // keep the user's raw input.
        SubjectSearchParameters prepareSearchParameters = filterParameters.Clone();

        prepareSearchParameters.SiteId = filterParameters.SiteId;

        // Without a project, AllInProject becomes AllInSite and other types are kept. With a
        // project, the original type is copied unchanged.
        if (!prepareSearchParameters.ProjectId.HasValue)
        {
            if (prepareSearchParameters.SearchType == SubjectSearchType.AllInProject)
            {
                prepareSearchParameters.SearchType = SubjectSearchType.AllInSite;
            }
        }
        else
        {
            prepareSearchParameters.SearchType = filterParameters.SearchType;
        }

        prepareSearchParameters.ReferenceId = DbUtils.PrepareWildcardFilter(prepareSearchParameters.ReferenceId);
        prepareSearchParameters.FirstName = DbUtils.PrepareWildcardFilter(prepareSearchParameters.FirstName);
        prepareSearchParameters.LastName = DbUtils.PrepareWildcardFilter(prepareSearchParameters.LastName);
        prepareSearchParameters.ProjectSpecificId = DbUtils.PrepareWildcardFilter(prepareSearchParameters.ProjectSpecificId);

        DataCache.Parameters["subjectSearchParameters"] = prepareSearchParameters;
    }

    private void Search_LoadParameters(object sender, LoadParametersEventArgs e)
    {
        // Publishes the cached filter as is, without the clone, search-type and wildcard steps of
        // SetFilterParameters.
        DataCache.Parameters["subjectSearchParameters"] = Filter_GetData();
    }
    #endregion
}
