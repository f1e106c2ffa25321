/*
 * Shows a subject's data collection summary for signing. Cache parameters add the subject id, the
 * user's project roles and fixed flags to the global parameters. Both the summary and the subject
 * are loaded through the cache with those parameters.
 */
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;

public partial class VariableGroups_Sign : UpdateEntityBasePage<DataCollectionSummary>
{
    protected Subjects_Controls_DataCollectionSummary DataCollectionSummary;

    #region Properties (2) 

    // Public Properties (2) 

    public override bool OnSave()
    {
        // Reports success without saving anything.
        return true;
    }

    public Subject Subject
    {
        // This uses the same parameters as the summary, including the roles and includeUserInfo
        // set to false.
        get { return DataCache.GetCachedObject<int, IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData); }
    }

    #endregion Properties 

    #region Methods (2) 

    // Protected Methods (2) 

    protected override IDictionary GetDataCacheParameters()
    {
        // The subject comes from the page parameters, not from the global set.
        var subjectId = PageParameters.Get<int>("SubjectId");
        var provider = ContextManager.Current.GetGlobalParameters();
        provider.Add("subjectId", subjectId);
        provider.Add("includeUserInfo", false);
        provider.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
        // No enrollment status narrows the summary (only Enrolled leaves unscheduled visits out),
        // so every visit is included whatever the subject's enrollment state.
        provider.Add("enrollmentStatus", EnrollmentStatus.NotSet);
        return provider;
    }

    protected override DataCollectionSummary GetEntity()
    {
        // The loader takes three integers and the enrollment status added above.
        return DataCache.GetCachedObject<int, int, int, EnrollmentStatus, DataCollectionSummary>(SubjectsDataLoaders.DataCollectionSummary);
    }

    #endregion Methods 
}
