/*
 * Exposes read-only Web API endpoints that return emails as EmailModel objects, either by id, as a
 * filtered customer list, or scoped to a project subject. Each action resolves IEmailServices
 * through ServiceLocator and maps what it returns to EmailModel. Callers with
 * CustomerAdministration_ManageUser can read any email by id and list without a user restriction.
 * Other callers get only emails they are a user on by id, and only their own user id's emails in
 * the list. Subject routes instead check that the email is in the subject's email list.
 */
using System;
using CymeVik.Business.Batch;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
	public class EmailsController : ApiController
	{
		[CymeVikAuthorize(UserPermission.Email_Read, UserPermission.CustomerAdministration_ManageUser)]
		[Route("customers/{customerId:int}/emails/{emailId:int}")]
		public EmailModel Get(int emailId)
		{
			Email email = ServiceLocator<IEmailServices>.Instance.Get(emailId);

			// The email is loaded first, then checked: a caller without ManageUser who is not
			// among its users gets a NotAuthorized error.
			if(!HasPermissionToEmail(CymeVikPrincipal.Current.SecurityContext, email))
			{
				throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(new[] { UserRole.AuthenticatedUser, UserRole.SystemAdministration }));
			}

			var result = new EmailModel(email);

			return result;
		}

		[CymeVikAuthorize(UserPermission.Subject_Email_Read, UserPermission.Subject_Event_CreateEdit, UserPermission.Subject_Event_Read)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/emails/{emailId:int}")]
		public EmailModel GetForSubject(int projectId, int subjectId, int emailId)
		{
			// Loads the subject's whole email list only to confirm emailId is in it; an id not in
			// that list fails with the legacy Unauthorized error before the email itself is
			// fetched.
			if (!ServiceLocator<IEmailServices>.Instance.GetEmailsForSubject(projectId, subjectId).Any(e => e.EmailId == emailId))
			{
				throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
			}

			var email = ServiceLocator<IEmailServices>.Instance.Get(emailId);

			var result = new EmailModel(email);

			return result;
		}

		[CymeVikAuthorize(UserPermission.Email_Read, UserPermission.CustomerAdministration_ManageUser)]
		[Route("customers/{customerId:int}/emails")]
		public IEnumerable<EmailModel> GetList(string username = null, 
			EmailStatus? status = null, 
			DateTime? earliestCreateDate = null,
			DateTime? latestCreateDate = null)
		{
			DateTime? earliestCreateDateUtc = earliestCreateDate.HasValue ? earliestCreateDate.Value.ToLocalTime() : (DateTime?)null;
			DateTime? latestCreateDateUtc = latestCreateDate.HasValue ? latestCreateDate.Value.ToLocalTime() : (DateTime?)null;
			// A missing status becomes the enum's default value, so leaving out the filter sends
			// that default, not null.
			var statusParam = status.GetValueOrDefault(); //The manager doesn't like null parameters
			UserSecurityContext securityContext = CymeVikPrincipal.Current.SecurityContext;
			int? userId = null;

			// Without ManageUser the query is limited to the caller's own user id; with it, userId
			// stays null and no user restriction is added here.
			if(!securityContext.HasPermissions(null, null, null, UserPermission.CustomerAdministration_ManageUser))
			{
				userId = securityContext.UserId;
			}

			var dataSet = ServiceLocator<IEmailServices>.Instance.GetEmails(userId, username, statusParam, earliestCreateDateUtc, latestCreateDateUtc);

			// The Select is lazy, so each EmailModel is built only when the result is enumerated.
			return dataSet.Select(e => new EmailModel(e));
		}

		[CymeVikAuthorize(UserPermission.Subject_Event_CreateEdit, UserPermission.Subject_Event_Read)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/emails")]
		public IEnumerable<EmailModel> GetListForSubject(int projectId, int subjectId)
		{
			// Returns every email of the subject, with no per-email check beyond the route's
			// subject permissions.
			var dataSet = ServiceLocator<IEmailServices>.Instance.GetEmailsForSubject(projectId, subjectId);

			return dataSet.Select(e => new EmailModel(e));
		}

		/// <summary>
		/// Uses the same ManageUser check as GetList; otherwise true only when one of the email's
		/// users has the caller's UserId, so an email with no users is denied.
		/// </summary>
		private static bool HasPermissionToEmail(UserSecurityContext securityContext, Email email)
		{
			// Special case: Sys Admin
			if(securityContext.HasPermissions(null, null, null, UserPermission.CustomerAdministration_ManageUser))
			{
				return true;
			}

			return email.Users.Any(u => u.UserId == securityContext.UserId);
		}
	}
}
