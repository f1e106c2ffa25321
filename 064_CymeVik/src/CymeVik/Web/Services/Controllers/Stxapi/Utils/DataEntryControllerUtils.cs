using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers.Stxapi.Utils
{
	public static class DataEntryControllerUtils
	{
		public static IList<DataEntryVariableGroupStatus> ValidateSigningAndUnSigning(this UserSecurityContext userSecurityContext,
			int customerId, int projectId, int siteId, IEnumerable<DataEntryVariableGroupStatus> postedStatuses,
			IList<DataEntryVariableGroupStatus> queriedStatuses)
		{
			var statusesToValidateESignature = new List<DataEntryVariableGroupStatus>();
			var userIsSigning = false;
			var userIsUnSigning = false;

			// examine each posted status and determine if the user will be signing and/or unsigning any variable groups
			foreach (var postedStatus in postedStatuses)
			{
				var variableGroupId = postedStatus.VariableGroupId;

				// Only the first stored status with a given group id is compared.
				var storedStatus = queriedStatuses.FirstOrDefault(vg => vg.VariableGroupId == variableGroupId);

				if (storedStatus == null)
				{
					continue; // silently continue if the posted status doesn't match any existing stored statuses
				}

				// Only a change in state counts; posting the same signed flag again needs no
				// signing rights.
				var willSign = !storedStatus.IsSigned && postedStatus.IsSigned;
				var willUnSign = storedStatus.IsSigned && !postedStatus.IsSigned;

				// if we're signing or unsigning a variable group, add the posted status to the list of statuses
				// that will be validated for esignature concerns further down the pipeline
				if (willSign || willUnSign)
				{
					statusesToValidateESignature.Add(postedStatus);
				}

				// Flags are combined across all posted statuses, so one permission check covers
				// the whole batch.
				userIsSigning |= willSign;
				userIsUnSigning |= willUnSign;
			}

			if (userIsSigning)
			{
				// The signing and unsigning checks are separate, so a batch that does both needs
				// both permissions.
				if (!userSecurityContext.HasAnyAccess(true, true, true, customerId: customerId, projectId: projectId, siteId: siteId, permissions: new[] { UserPermission.PerformSigning }))
				{
					throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(UserRole.Signing));
				}
			}

			if (userIsUnSigning)
			{
				if (!userSecurityContext.HasAnyAccess(true, true, true, customerId: customerId, projectId: projectId, siteId: siteId, permissions: new[] { UserPermission.PerformUnsigning }))
				{
					throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(UserRole.Unsigning));
				}
			}

			// Only the statuses that change are returned for electronic signature checks; statuses
			// left unchanged are dropped.
			return statusesToValidateESignature;
		}
	}
}
