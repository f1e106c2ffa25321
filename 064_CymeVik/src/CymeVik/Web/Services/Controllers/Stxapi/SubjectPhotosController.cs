/*
 * Reads, replaces and removes the photo of a subject, which is stored as a document on the user
 * account linked to that subject. Get and Save each pass one SqlContext to every lookup and
 * service call they make. Delete makes its calls without one.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi
{
	using System;
	using System.Net.Http;
	using System.Web.Http;
	using CymeVik.Business.Services;
	using CymeVik.Business.Services.Locator;
	using CymeVik.Common.Core.Enums;
	using CymeVik.Common.Core.Errors;
	using CymeVik.Common.Http;
	using CymeVik.Data.Core;
	using CymeVik.Web.Services.Core;
	using CymeVik.Web.UI.Security;

	public class SubjectPhotosController : ApiController
	{
		[CymeVikAuthorize(new[] { UserPermission.ViewSubjects, UserPermission.EnterData, UserPermission.EditData, UserPermission.ManageAccounts, UserPermission.ManageSubjects, UserPermission.ReviewData, UserPermission.MonitorData, UserPermission.ViewData, UserPermission.ManageSchedules }, RequireProject = false)]
		[Route("customers/{customerId:int}/subjects/{subjectId:int}/photo")]
		public HttpResponseMessage Get(int customerId, int subjectId)
		{
			var service = ServiceLocator<IDocumentServices>.Instance;
			using (var context = new SqlContext())
			{
				var userId = ServiceLocator<IUserServices>.Instance.GetUserIdFromSubjectId(subjectId, context: context);
				// A subject with no linked user, or a user whose photo has no LastUpdateDate,
				// gives KeyNotFound naming the customer and subject ids.
				if (userId == null)
					throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError($"CustomerId: {customerId}, SubjectId: {subjectId}"));

				var photo = service.GetUserPhoto(userId.Value, context);
				if (photo?.LastUpdateDate == null)
					throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError($"CustomerId: {customerId}, SubjectId: {subjectId}"));

				// The photo's LastUpdateDate and file name go to HandleCacheableResource, and the
				// document stream is opened only inside the content callback.
				return HttpUtils.HandleCacheableResource(Request, photo.LastUpdateDate.Value, photo.FileName, response => new StreamContent(service.GetDocumentWithStream(photo.DocumentGlobalId, context)?.Stream));
			}
		}

		[CymeVikAuthorize(new[] { UserPermission.ManageSubjects }, RequireProject = false)]
		[Route("customers/{customerId:int}/subjects/{subjectId:int}/photo")]
		public void Put(int customerId, int subjectId, Guid documentId)
		{
			Save(customerId, subjectId, documentId);
		}

		[CymeVikAuthorize(new[] { UserPermission.ManageSubjects }, RequireProject = false)]
		[Route("customers/{customerId:int}/subjects/{subjectId:int}/photo")]
		public void Delete(int customerId, int subjectId)
		{
			var userId = ServiceLocator<IUserServices>.Instance.GetUserIdFromSubjectId(subjectId);
			// Deleting the photo of a subject with no linked user does nothing and raises no
			// error.
			if (userId == null)
				return;

			ServiceLocator<IDocumentServices>.Instance.DeleteUserPhoto(userId.Value);
		}

		private static void Save(int customerId, int subjectId, Guid documentGlobalId)
		{
			var service = ServiceLocator<IDocumentServices>.Instance;
			using (var context = new SqlContext(true))
			{
				try
				{
					// Unlike Get, this path creates an internal account when the subject has none,
					// so a photo can still be saved for that subject.
					var userId = ServiceLocator<IUserServices>.Instance.GetSubjectsUserIdCreateInternalAccountIfNoneExists(customerId, subjectId, context);
					var document = new Business.Documents.DataEntryDocument(documentGlobalId) { UserId = userId };
					var userPhoto = service.GetUserPhoto(userId, context);
					// When the user already has a photo, its DocumentId is copied onto the new
					// document so the save refers to that existing record.
					if (userPhoto != null)
						document.DocumentId = userPhoto.DocumentId;

					service.Save(CymeVikPrincipal.Current.UserId, customerId, document, context);
				}
				catch (Exception ex)
				{
					// An exception raised anywhere in the block is passed to the context's
					// HandleException.
					context.HandleException(ex);
				}
			}
		}
	}
}
