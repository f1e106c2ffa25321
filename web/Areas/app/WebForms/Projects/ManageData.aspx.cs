/*
 * Project data management page with a subject list and bulk data tools. Subject search parameters
 * are built into the cache parameters, so the cached subject list is scoped to the current
 * customer, user, role assignments and project. When the bulk tools remove subjects, the cached
 * list is cleared and the subject list rebound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Subjects;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.App.Projects.Controls;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using ProjectValue = CymeVik.Core.Value.ProjectValue;

public class Projects_ManageData : EntityBasePage<ProjectValue> {
    #region Fields

    protected ActivationButton SubjectsListButton,  BulkDataToolsButton;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected Projects_Controls_SubjectList SubjectList;
    protected BulkDataTools BulkDataTools;

    #endregion

    public Projects_ManageData() { 
        // This page leaves the page history as it is on arrival.
        ResetPageHistory = false;
    }

    protected override IDictionary GetDataCacheParameters() {
        var parameters = ContextManager.Current.GetGlobalParameters();
        var principal = CymeVikPrincipal.Current;
        var searchParameters = new SubjectSearchParameters( principal.Session.CustomerId, principal.UserId );
        // Null project and site arguments request the user's role assignments across the customer,
        // not only the current project.
        IList<CymeVik.Common.Core.Security.UserRoleAssignment> roleAssignments = CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments( CustomerId, null, null ).ToList();
        searchParameters.SetRoleRelatedProperties( principal.Session.CustomerId, roleAssignments );
        // The current project id is set last, after the role-related properties are set.
        searchParameters.ProjectId = ContextManager.Current.CurrentProjectId;

        parameters.Add( "subjectSearchParameters", searchParameters );
        return parameters;
    }

    /// <summary>
    /// The page entity is always the current project from the context.
    /// </summary>
    protected override ProjectValue GetEntity() {
        return ContextManager.Current.CurrentProject;
    }

    protected List<SubjectSearchResult> SubjectList_GetData() {
        return DataCache.GetCachedObject<int, List<SubjectSearchResult>>( SubjectsDataLoaders.GetAllSubjectsInProject );
    }

    protected void BulkDataTools_SubjectsRemoved(object sender, EventArgs e) {
        // The list returned by the cache is cleared before rebinding, so SubjectList does not show
        // subjects that were just removed.
        DataCache.GetCachedObject<int, List<SubjectSearchResult>>( SubjectsDataLoaders.GetAllSubjectsInProject ).Clear();
        SubjectList.ReDataBind();
    }
}
