/*
 * Backs a page that creates or edits an adverse event record. Entity data and the related subject
 * are read through a DataCache keyed by the parameters built in GetDataCacheParameters. When there
 * is no entity id, GetEntity builds a new event for the current project and subject and caches it.
 * Saving writes the attributes first, then the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlTypes;
using CymeVik.Web.UI.Core;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UsersNS;
using CymeVik.Common.Core;
using CymeVik.Business.CodesNS;
using CymeVik.Modules.Subjects.UserControls;
using CymeVik.Business.Extras;
using CymeVik.Business.Settings;
using CymeVik.Business.Attributes;
using CymeVik.Modules.Shared.UserControls.Attributes;
using CymeVik.Society.Subject;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.VisitsNS;
using CymeVik.Web.UI;
using System.Web.SessionState;

/// <summary>
/// Serious Adverse Event Update page. Inherits UpdateEntityBasePage.
/// </summary>
public partial class AdverseEvents_Update : UpdateEntityBasePage<AdverseEvent>, IRequiresSessionState
{
	protected override IDictionary GetDataCacheParameters()
	{
		// The global parameters are extended with the event id and loader options; IDictionary.Add
		// throws if any of these keys is already present.
		IDictionary list = ContextManager.Current.GetGlobalParameters();
		list.Add("adverseEventId", EntityId);
		list.Add("includeUserInfo", false);
		list.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
		return list;
	}

	protected Subject Subject
	{
		get {
			// Added only on the first read, so later reads don't hit a duplicate key; a SQL-null
			// SubjectId is stored as null.
			if (!DataCache.Parameters.Contains("subjectId"))
				DataCache.Parameters.Add("subjectId", Entity.SubjectId.IsNull ? null : (int?)Entity.SubjectId.Value);

			return DataCache.GetCachedObject<int, ProjectValue, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData); 
		}
	}

	public override bool OnSave()
	{
		Attributes.Save();
		AdverseEventManager.UpdateData(Entity);
		return true;
	}

	protected override AdverseEvent GetEntity()
	{
		FunctionInvoker.Function<int, int, AdverseEvent> LoadFxn = CymeVik.Web.UI.DataLoaders.AdverseEventDataLoaders.AdverseEvent;
		AdverseEvent result;

		// A new event is built only when there is no id and none is cached yet, so later calls
		// reuse that same instance.
		if (EntityId == null && !DataCache.Contains(LoadFxn)) {
			result = new AdverseEvent(UserId);
			result.ProjectId = (int)ProjectId;
			result.SubjectId = PageParameters.Get<int>("SubjectId");
			DataCache.AddCachedObject(LoadFxn, result);

		}

		// Returns either the new event cached above or the one loaded through LoadFxn.
		return DataCache.GetCachedObject<int, int, AdverseEvent>(LoadFxn, true);
	}

	protected AdverseEvent Attributes_GetData()
	{
		return Entity;
	}
}
