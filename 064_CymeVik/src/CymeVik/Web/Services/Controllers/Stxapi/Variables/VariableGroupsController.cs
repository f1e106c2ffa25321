/*
 * Serves a project's variable-group revisions, optionally limited to one interval and filtered by
 * calculable entity type, behind an ETag tied to the project's latest variable-group update. The
 * authorize attribute allows authorization to fail and skips its permission check. GetList
 * therefore calls ValidatePermission first, which asks ValidateHybridAccess for view access on
 * variable form groups; anonymous-data-entry projects pass without a principal. GetListInternal
 * then returns the response unchanged when the client's copy is current, or queries the
 * definitions and hands them to VariableSecurityUtils for filtering and model creation.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Sessions;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.Data;
using CymeVik.Business.Queries;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Utils;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Security;
using CymeVik.Business.Variables;
using CalculableEntityTypeEnum = CymeVik.Common.Core.Enums.CalculableEntityType.CalculableEntityTypeEnum;



namespace CymeVik.Web.Services.Controllers.Stxapi.Variables
{
	
	public class VariableGroupsController : ApiController
	{
		[CymeVik.Web.Services.Core.CymeVikAuthorize2(AuthorizeThread = true, AllowAuthorizeToFail = true, ValidateCompositeKey = true, ValidatePermission = false)]
		[System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/variable-groups/")]
		public ETagResponseMessage<IEnumerable<VariableGroupRevisionModel>> GetList(int customerId, int projectId, int? intervalId = null, CalculableEntityTypeEnum? entityType = null)
		{
			ValidatePermission(customerId, projectId);

			return GetListInternal(customerId, projectId, intervalId, entityType);
		}

		private ETagResponseMessage<IEnumerable<VariableGroupRevisionModel>> GetListInternal(int customerId, int projectId, int? intervalId = null, CalculableEntityTypeEnum? entityType = null)
		{
			var etagResponse = GetEtagResponse(customerId, projectId);

			if (!etagResponse.Expired)
			{
				return etagResponse;
			}
			// With no principal or no security context, as on an anonymous data-entry request,
			// hasSubjectId is true, the same as for a caller tied to a subject. Only an
			// authenticated caller without a subject gets false.
			var hasSubjectId = CymeVikPrincipal.Current?.SecurityContext == null ||
				CymeVikPrincipal.Current.SecurityContext.SubjectId.HasValue;

			// Audit items are left out only for consortium announcements; a null entityType
			// includes them.
			var includeAuditItems = entityType != CalculableEntityTypeEnum.ConsortiumAnnouncement;

			List<DataEntryVariableGroupDefinition> variableGroupDefinitions;

			// The interval query takes no extra flags. The project-wide query passes true, true
			// where VariableGroupRevisionsController passes false, false.
			if (intervalId != null)
			{
				variableGroupDefinitions = ServiceLocator<IVariableGroupServices>.Instance
					.GetVariableGroupsForInterval(hasSubjectId, customerId, projectId, intervalId.Value, includeAuditItems);
			}
			else
			{
				variableGroupDefinitions = ServiceLocator<IVariableGroupServices>.Instance
					.GetVariableGroupsForProject(hasSubjectId, customerId, projectId, true, true, includeAuditItems);
			}

			if (variableGroupDefinitions == null || variableGroupDefinitions.Count == 0)
			{
				return etagResponse;
			}

			var models = VariableSecurityUtils.FilterByEntityTypeAndCreateModels(projectId, variableGroupDefinitions, entityType);
			etagResponse.SetData(models);

			return etagResponse;
		}

		private ETagResponseMessage<IEnumerable<VariableGroupRevisionModel>> GetEtagResponse(int customerId, int projectId)
		{
			// The ETag date is project-wide, so one date backs the responses for every interval
			// and entity type of the project. A project with no date uses DateTime.MinValue.
			var lastUpdateDate = ServiceLocator<IVariableGroupServices>.Instance.GetMaxLastUpdateDateForProject(customerId, projectId)
				?? DateTime.MinValue;

			return new ETagResponseMessage<IEnumerable<VariableGroupRevisionModel>>(Request, lastUpdateDate);
		}


		private void ValidatePermission(int customerId, int projectId)
		{
			var significantEntityKey = new SignificantEntityKey
			{
				CustomerId = customerId,
				ProjectId = projectId
			};

			Permission requiredPermission = new Permission()
			{
				Entity = EntityType.VariableFormGroup,
				AccessLevel = AccessLevel.View
			};

			this.ValidateHybridAccess(significantEntityKey, requiredPermission);
		}
	}
}
