/*
 * Page built around a DataCollectionSummary for the subject named by the SubjectId page parameter;
 * saving does nothing beyond returning true. GetDataCacheParameters adds the subject id, the
 * current user's project roles, an all-statuses enrollment filter and includeUserInfo set to false
 * to the global parameters. Both the entity and the Subject property are read through the data
 * cache with those parameters.
 */
using System.Collections;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class VariableGroups_Sign : UpdateEntityBasePage<CymeVik.Business.Variables.DataCollectionSummary>
{
    public Subject Subject
    {
        get
        {
            return DataCache.GetCachedObject<int, CymeVik.Business.ProjectsNS.ProjectValue, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    public override bool OnSave()
    {
        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        int subjectId = PageParameters.Get<int>("SubjectId");
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("subjectId", subjectId);
        parameters.Add("includeUserInfo", false);
        parameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
        parameters.Add("enrollmentStatus", EnrollmentStatus.All);
        return parameters;
    }

    protected override CymeVik.Business.Variables.DataCollectionSummary GetEntity()
    {
        return DataCache.GetCachedObject<int, int, int, EnrollmentStatus, CymeVik.Business.Variables.DataCollectionSummary>(SubjectsDataLoaders.DataCollectionSummary);
    }
}
