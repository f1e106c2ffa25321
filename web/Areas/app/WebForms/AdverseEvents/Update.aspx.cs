/*
 * Edit page for a single adverse event. GetEntity builds a new AdverseEvent for the current
 * project and the SubjectId page parameter when there is no entity id and none is cached, caches
 * it, and then reads the entity back from the cache loader. GetDataCacheParameters supplies the id
 * and flags that loader uses. Subject adds the entity's subject id as a cache parameter on first
 * use. OnSave has the Attributes control copy its fields onto the entity, then stores it through
 * AdverseEventManager.
 */
using System;
using System.Collections;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using AdverseEventManager = CymeVik.Business.Subjects.AdverseEventManager;

public class AdverseEvents_Update : UpdateEntityBasePage<AdverseEvent>
{
    protected AdverseEvents_Controls_Attributes Attributes;
    protected Subject Subject
    {
        get
        {
            if (!DataCache.Parameters.Contains("subjectId"))
            {
                // Added only once, so later reads reuse the first subject id.
                DataCache.Parameters.Add("subjectId", Entity.SubjectId);
            }
            return DataCache.GetCachedObject<int, System.Collections.Generic.IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);

        }
    }
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("adverseEventId", EntityId);
        parameters.Add("includeUserInfo", false);
        parameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
        return parameters;
    }

    public override bool OnSave()
    {
        // The control must write its fields into Entity before UpdateData stores it.
        Attributes.Save();
        AdverseEventManager.UpdateData(Entity);        
        return true;
    }

    protected override AdverseEvent GetEntity()
    {
        var getAdverseEvent = AdverseEventDataLoaders.AdverseEvent;
        // A new event is built only when there is no id and none is cached yet; later reads get
        // the cached one.
        if (!EntityId.HasValue && !DataCache.Contains(getAdverseEvent))
        {
            var adverseEvent = new AdverseEvent(UserId) {ProjectId = ProjectId.Value};
            adverseEvent.SubjectId = PageParameters.Get<int>("SubjectId");

            DataCache.AddCachedObject(getAdverseEvent, adverseEvent);
        }
        return DataCache.GetCachedObject<int, int, AdverseEvent>(getAdverseEvent, true);
    }

    protected AdverseEvent Attributes_GetData()
    {
        return Entity;
    }
}
