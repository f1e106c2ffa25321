/*
 * Script-callable web services that act on the current user's session: extending the logout time,
 * clearing session state, and adding a data-entry query.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.QueryNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.SessionManagement;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Variables;

namespace CymeVik.Web.App
{
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[System.Web.Script.Services.ScriptService]
	public class UIServices : WebService
	{
		[WebMethod(EnableSession = true)]
		public string RenewSession(int remainingSeconds)
		{
			// The new logout moment is counted from the server's current time. For example,
			// remainingSeconds = 300 sets logout five minutes from now.
			var logoutTime = DateTime.Now.AddSeconds(remainingSeconds);
			CymeVikSessionStateModule.Instance.SetLogoutTime(logoutTime);
			return null;
		}

		[WebMethod(EnableSession = true)]
		public void ClearSession()
		{
			Session.Clear();
		}

		[WebMethod(EnableSession = true)]
		public int AddQuery(int variableId, string name, string description, QueryReason reason, string otherReason)
		{
			// The dataset adapter and subject must already be in the session's data cache from the
			// data-entry page. The query is built from them rather than from request arguments.
			var sessionManager = ContextManager.Current.SessionManager;
			var dataEntryDataSetAdapter = (IVariablePanelItemProvider)sessionManager.DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
			var subject = sessionManager.DataCache.GetCachedObject<int, ProjectRoles, int, bool, Business.SubjectsNS.Subject>(SubjectsDataLoaders.SubjectWithProjectData);

			// The query is tied to an encounter only when an EncounterHolder is cached. Otherwise
			// the constructor without an encounter id is used.
			bool hasEncounterBeenCollected = sessionManager.DataCache.Contains(EncounterDataLoaders.EncounterHolder);

			// The subject's id is what is passed as the study id argument of Query.
			int studyId = subject.SubjectId;
			int projectId = dataEntryDataSetAdapter.ProjectId.Value;
			int userId = sessionManager.AuthorizationContext.UserId;

			Query query;
			if (hasEncounterBeenCollected)
			{
				int encounterId = sessionManager.DataCache.GetCachedObject<int, int, bool, bool, Business.IntervalsNS.EncounterHolder>(EncounterDataLoaders.EncounterHolder).EncounterId.Value;
				query = new Query(userId, projectId, studyId, encounterId, variableId);
			}
			else
			{
				query = new Query(userId, projectId, studyId, variableId);
			}

			query.QueryName = name;
			query.Description = description;
			// Each new query starts with one history entry in Open status that records the given
			// reason.
			query.AddHistory(QueryStatus.Open, reason, otherReason);

			// The query is added to the cached adapter's Queries collection. The id returned is
			// whatever QueryId holds after that.
			dataEntryDataSetAdapter.Queries.Add(query);

			return query.QueryId;
		}
	}
}
