using System;
using System.Collections;
using CymeVik.Business.SDVProceduresNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.ResourcesNS;
using CymeVik.Common;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public class AdverseEvents_Update :
    UpdateEntityBasePage<CymeVik.Business.SubjectsNS.AdverseEvent>
{
    protected AdverseEvents_Controls_Attributes Attributes;

    /// <summary>
    /// Gets parent entity.
    /// </summary>
    protected Subject Subject
    {
        get
        {
            // The subject id is added only once per cache, so later reads reuse the first value.
            if (!DataCache.Parameters.Contains("subjectId"))
            {
                DataCache.Parameters.Add("subjectId", Entity.SubjectId);
            }

            // The subject is loaded with its project data through the cache, using the entity's
            // subject id.
            return DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(
                SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    /// <summary>
    /// This method is called from class Page before DataCache is created to
    /// add global parameters to current dictionary as needed. Parameters are added
    /// as a pair key/value.
    /// </summary>
    /// <returns>Should return a type derived from IDictionary (e.g., Hashtable).</returns>
    protected override IDictionary GetDataCacheParameters()
    {
        // Page-specific keys are added to the global parameters before the cache is built; a key
        // already present would make Add throw.
        IDictionary pms = ContextManager.Current.GetGlobalParameters();
        pms.Add("adverseEventId", EntityId);
        pms.Add("includeUserInfo", false);
        pms.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
        return pms;
    }

    /// <summary>
    /// Saves data.
    /// </summary>
    /// <returns>Boolean result</returns>
    public override bool OnSave()
    {
        // The form values must be copied onto the entity before it is written.
        Attributes.Save();

        AdverseEventManager.UpdateData(Entity);

        return true;
    }

    /// <summary>
    /// Gets current AdverseEvent.
    /// </summary>
    /// <returns>AdverseEvent business object.</returns>
    protected override AdverseEvent GetEntity()
    {
        FunctionInvoker.Function<int, int, AdverseEvent> loader =
            AdverseEventDataLoaders.AdverseEvent;

        // With no id and nothing cached yet, a new event is built for the current project and the
        // subject taken from the page parameters, then cached so postbacks reuse it.
        if (!EntityId.HasValue && !DataCache.Contains(loader))
        {
            // If we have no record ID, then this is an "Add" situation:
            AdverseEvent newAE = new AdverseEvent(UserId);
            newAE.ProjectId = ProjectId.Value;
            newAE.SubjectId = PageParameters.Get<int>("SubjectId");

            DataCache.AddCachedObject(loader, newAE);
        }

        // Returns the cached event, either the new one or the one loaded by id.
        return DataCache.GetCachedObject<int, int, AdverseEvent>(loader, true);
    }

    protected AdverseEvent Attributes_GetData()
    {
        return Entity;
    }
}
