/*
 * MVC controller for subject lookup. Quick search resolves a reference id or a project-specific id
 * to a subject and redirects to its overview. Other actions render the recent-subject, search and
 * search-option panels, serve autocomplete JSON, and run a search that first saves its filter as a
 * user preference. The current user and customer come from IAuthenticatedUserServices through
 * ServiceLocator. Business search results are mapped to web models with PropertyMapper before
 * being returned as JSON.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.App._mvc.Core;
using CymeVik.Web.App._mvc.Models.Subjects;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CymeVik.Web.App._mvc.Controllers
{
	public class SubjectController : Controller
	{
		public ViewResult Overview()
		{
			return View();
		}

		public ActionResult QuickSearch(QuickSearchModel model)
		{
			// Lookups run only on a valid model. An invalid one is redisplayed in the _QuickSearch
			// partial with its errors.
			if (ModelState.IsValid)
			{
				// Stays null when neither search kind applies or when nothing matches; the command
				// branch below treats null as not found.
				int? subjectId = null;

				if (model.IsReferenceIdSearch)
				{
					// Reference ids are looked up only within the signed-in user's customer.
					int customerId = ServiceLocator<IAuthenticatedUserServices>.Instance.CustomerId;
					subjectId = ServiceLocator<ISubjectServices>.Instance.GetSubjectIdFromReferenceId(customerId, model.ReferenceId, null);
				}
				else if (model.IsProjectSpecificIdSearch)
				{
					// A project-specific id can yield several project/subject pairs, and only the
					// first subject id is used. FirstOrDefault over nullable ints gives null for
					// an empty list. ProjectId is read with .Value, so this branch needs a project
					// id on the model.
					subjectId = ServiceLocator<ISubjectServices>.Instance.GetProjectIdSubjectIdListFromProjectSpecificId(ServiceLocator<IAuthenticatedUserServices>.Instance.UserId, (int) model.ProjectId.Value, model.ProjectSpecificId).Select(p => (int?) p.SubjectId).FirstOrDefault();
				}

				// Without a command the panel is just re-rendered, so a miss adds no error. With a
				// command, a miss adds the not-found message formatted with the reference id, and
				// a hit redirects to the subject's overview URL.
				if (!string.IsNullOrEmpty(model.Command))
				{
					if (subjectId == null)
					{
						ControllerUtils.AddModelError(ModelState, CymeVik.Business.Services.Impl.ResourceKey.Subject_QuickSearch_SubjectNotFound, model.ReferenceId);
					}
					else
					{
						return Redirect(CymeVik.Web.UI.Navigation.Pages.PageLinks.Subjects.Overview.UrlCreator(subjectId.Value).Create(ServiceLocator<IUrlServices>.Instance));
					}
				}
			}

			return PartialView("_QuickSearch", model);
		}

		//-------------------------------------------------------------------------------------------
		//
		// Recent Subjects...
		//
		//-------------------------------------------------------------------------------------------
		#region Public Methods

		public PartialViewResult RecentSubjects()
		{
			// Only the reference ids of the session's most recently used subjects reach the model.
			List<string> subjectMru = ContextManager.Current.SessionManager.UserPreference.SubjectMru.Select(s => s.ReferenceId).ToList();
			RecentSubjectsModel model = new RecentSubjectsModel(subjectMru);

			return PartialView("_RecentSubjects", model);
		}

		#endregion

		//-------------------------------------------------------------------------------------------
		//
		// Search...
		//
		//-------------------------------------------------------------------------------------------
		#region Public Methods

		public PartialViewResult Search()
		{
			// The saved filter is fetched for the project selected in the user's preferences and
			// converted to the web model that the search form binds to.
			CymeVik.Business.Subjects.SubjectSearchParameters subjectFilter = ServiceLocator<IUserPreferenceServices>.Instance.GetSubjectFilter(ContextManager.Current.SessionManager.UserPreference.ProjectId);
			SubjectSearchParameters parameters = SubjectSearchParameters.FromBusinessModel(subjectFilter);

			return PartialView("_Search", parameters);
		}

		public JsonResult SearchForProjectSpecificIdAutoComplete(int projectId, string term)
		{
			var authenticatedUserServices = ServiceLocator<IAuthenticatedUserServices>.Instance;
			var subjectResults = ServiceLocator<IProjectSubjectServices>.Instance.GetProjectSpecificIdAutocomplete(authenticatedUserServices.UserId, projectId, term);
			return Json(subjectResults, JsonRequestBehavior.AllowGet);
		}

		public JsonResult SearchForReferenceIdAutoComplete(int customerId, int userId, int? projectId, string term)
		{
			var authenticatedUserServices = ServiceLocator<IAuthenticatedUserServices>.Instance;
			var projectRoles = authenticatedUserServices.ProjectRoles;
			var subjectResults = ServiceLocator<ISubjectServices>.Instance.GetReferenceIdAutocomplete(authenticatedUserServices.UserId, authenticatedUserServices.CustomerId, null, term);

			return Json(subjectResults, JsonRequestBehavior.AllowGet);
		}

		#endregion

		//-------------------------------------------------------------------------------------------
		//
		// Search Options...
		//
		//-------------------------------------------------------------------------------------------
		#region Public Methods

		public PartialViewResult SearchOptions()
		{
			return PartialView();
		}

		#endregion

		//-------------------------------------------------------------------------------------------
		//
		// Search Results...
		//
		//-------------------------------------------------------------------------------------------
		#region Public Methods

		public ActionResult SearchResults(SubjectSearchParameters parameters)
		{
			if (!ModelState.IsValid)
			{
				return Json(new {IsValid = true});
			}

			// The submitted parameters become the user's saved subject filter and are persisted
			// before the search runs.
			CymeVik.Business.Subjects.SubjectSearchParameters subjectSearchParameters = parameters.ToBusinessModel();	
			ServiceLocator<IUserPreferenceServices>.Instance.SetSubjectFilter(subjectSearchParameters);
			ContextManager.Current.SessionManager.UserPreference.Preferences.PersistChanges();

			List<CymeVik.Business.Subjects.SubjectSearchResult> results = ServiceLocator<ISubjectServices>.Instance.FindSubjects(subjectSearchParameters); 

			// Each business result is mapped by PropertyMapper into the web SubjectSearchResult
			// type before serialization.
			var modelResults = CymeVik.Common.Core.PropertyMapper.MapList<CymeVik.Business.Subjects.SubjectSearchResult, CymeVik.Web.App._mvc.Models.Subjects.SubjectSearchResult>(results);

			return Json(modelResults, JsonRequestBehavior.AllowGet);
		}

		#endregion
	}
}
