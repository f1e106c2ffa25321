/*
 * Serves REST endpoints for a subject's adverse events within a project. Each action resolves
 * IAdverseEventServices through ServiceLocator and converts between data rows and
 * AdverseEventModel. Post and Put share Save and differ only in passing a null or a concrete
 * adverseEventId into the model's conversion. Save then builds its response from the business
 * object's data table after the update.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
	public class AdverseEventsController : ApiController
	{
		[CymeVikAuthorize(UserPermission.Subject_Event_CreateEdit)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/adverseEvents/{adverseEventId:int}")]
		public void Delete(int projectId, int subjectId, int adverseEventId)
		{
			ServiceLocator<IAdverseEventServices>.Instance.Delete(projectId, subjectId, adverseEventId);
		}

		[CymeVikAuthorize(UserPermission.Subject_Event_CreateEdit, UserPermission.Subject_Event_Read)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/adverseEvents/{adverseEventId:int}")]
		public AdverseEventModel Get(int projectId, int subjectId, int adverseEventId)
		{
			// SingleOrDefault returns null when no row matches and throws if the service returns
			// more than one row.
			var rows = ServiceLocator<IAdverseEventServices>.Instance.Get(projectId, subjectId, adverseEventId);

			var result = rows.Select(m => new AdverseEventModel(m)).SingleOrDefault();

			return result;
		}

		[CymeVikAuthorize(UserPermission.Subject_Event_CreateEdit, UserPermission.Subject_Event_Read)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/adverseEvents")]
		public IEnumerable<AdverseEventModel> GetList(int projectId, int subjectId)
		{
			// ToList turns the rows into models inside the action, not later during serialization.
			var studyEvents = ServiceLocator<IAdverseEventServices>.Instance.GetList(projectId, subjectId).Select(m => new AdverseEventModel(m)).ToList();

			return studyEvents;
		}

		[CymeVikAuthorize(UserPermission.Subject_Event_CreateEdit)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/adverseEvents")]
		public AdverseEventModel Post(int projectId, int subjectId, AdverseEventModel model)
		{
			return Save(projectId, subjectId, null, model);
		}

		[CymeVikAuthorize(UserPermission.Subject_Event_CreateEdit)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/adverseEvents/{adverseEventId:int}")]
		public AdverseEventModel Put(int projectId, int subjectId, int adverseEventId, AdverseEventModel model)
		{
			return Save(projectId, subjectId, adverseEventId, model);
		}

		private static AdverseEventModel Save(int projectId, int subjectId, int? adverseEventId, AdverseEventModel model)
		{
			// The current user's id is put into the business object along with the route ids. The
			// adverseEventId is null when the call comes from Post.
			AdverseEvent adverseEvent = model.ToBusinessObject(CymeVikPrincipal.Current.UserId, projectId, subjectId, adverseEventId);
			ServiceLocator<IAdverseEventServices>.Instance.Update(projectId, subjectId, adverseEvent);
			// The first row of the business object's table is read after Update, so the response
			// shows what Update left in it. An empty table would throw here.
			var row = (AdverseEventDataSet.AdverseEventRow)adverseEvent.DataTable.Rows[0];
			var resultModel = new AdverseEventModel(row);
			return resultModel;
		}
	}
}
