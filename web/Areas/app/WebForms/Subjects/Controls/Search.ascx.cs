/*
 * Runs a subject search with a filter control and a result list. Both controls share one
 * SubjectSearchParameters object held in the data cache. A search publishes a wildcard-prepared
 * copy of that filter as "subjectSearchParameters", drops the cached results and rebinds the list,
 * so the FindSubjects loader runs again. Results stay empty until
 * ContextManager.Current.PerformSubjectSearch is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Profile;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

//------------------------------------------------------------------------------
// This is system generated file. Customizations can go in the next level class.
//------------------------------------------------------------------------------
public partial class Subjects_Controls_Search : BaseUserControl
{
    private const string SubjectFilterCacheKey = "SubjectSearchParameters";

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
        set { List.ShowEntityDescription= value; }
    }

    #endregion
    
    
    #region Methods

    /// <summary>
    /// On postback, the prepared parameters are republished and only the list is rebound. On first
    /// load, a fresh search runs and the filter is bound as well.
    /// </summary>
    public override void DataBind()
    {
        if(IsPostBack)
        {
            SetFilterParameters();
            Filter.EnableSubjectsDueCheckboxIfNecessary();
            List.DataBind();
        }
        else
        {
            PerformSearchAndDatabindResults();
            Filter.DataBind();
        }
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


    #region Event Handlers

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Search_LoadParameters writes the raw cached filter under the same key that
        // SetFilterParameters uses, so whichever runs last decides what the loader sees.
        LoadParameters += Search_LoadParameters;
    }

    #endregion


    #region Filter Event Handlers

    /// <summary>
    /// The first call seeds the cache from the user's saved preference and stamps the current
    /// project id. Later calls return the cached object as it is, even if the project changes.
    /// </summary>
    protected SubjectSearchParameters Filter_GetData()
    {
        //NOTE If you change the parameters, be sure to update SubjectSearchParameters.ToCacheString as well
        if(!DataCache.Contains(SubjectFilterCacheKey))
        {
            var filter = SessionManager.UserPreference.SubjectFilter;
            filter.ProjectId = ContextManager.Current.CurrentProjectId;
            DataCache.AddCachedObject(SubjectFilterCacheKey, filter);
        }

        return DataCache.GetCachedObject<SubjectSearchParameters>(SubjectFilterCacheKey);
    }

    protected void Filter_Search(Object sender, EventArgs e)
    {
        // The flag must be set before the rebind, or List_GetData returns an empty list instead of
        // querying.
        ContextManager.Current.PerformSubjectSearch = true;
        Filter.Save();

        //It appears that the ASP.Net control must put the entity into the session
        //therefore explicitly put it here.
        SessionManager.UserPreference.SubjectFilter = Filter_GetData();

        PerformSearchAndDatabindResults();
    }
    #endregion


    #region List Event Handlers

    protected void List_ClearResults(Object sender, EventArgs e)
    {
        ReDataBind();
    }

    protected List<SubjectSearchResult> List_GetData()
    {
        // Without the search flag, no query runs and an empty list is returned.
        if(ContextManager.Current.PerformSubjectSearch)
            return DataCache.GetCachedObject<SubjectSearchParameters, List<SubjectSearchResult>>(SubjectsDataLoaders.FindSubjects);

        return new List<SubjectSearchResult>();
    }

    protected SubjectSearchParameters List_GetFilter()
    {
        return Filter_GetData();
    }

    #endregion
    
    
    #region Worker Methods

    private void PerformSearchAndDatabindResults()
    {
        SetFilterParameters();
        // Removing the cached results forces FindSubjects to run again with the parameters just
        // published.
        DataCache.Remove(SubjectsDataLoaders.FindSubjects);
        List.ReDataBind();
    }

    private void SetFilterParameters()
    {
        var filter = Filter_GetData();

        // Wildcards are applied to a clone so the cached filter keeps the user's raw text.
        var searchParams = filter.Clone();
        searchParams.ReferenceId = DbUtils.PrepareWildcardFilter(searchParams.ReferenceId);
        searchParams.FirstName = DbUtils.PrepareWildcardFilter(searchParams.FirstName);
        searchParams.LastName = DbUtils.PrepareWildcardFilter(searchParams.LastName);
        searchParams.ProjectSpecificId = DbUtils.PrepareWildcardFilter(searchParams.ProjectSpecificId);

        DataCache.Parameters["subjectSearchParameters"] = searchParams;
    }

    private void Search_LoadParameters(Object sender, LoadParametersEventArgs e)
    {
        // This publishes the unprepared filter, without wildcard handling.
        DataCache.Parameters["subjectSearchParameters"] = Filter_GetData();
    }

    #endregion
}
