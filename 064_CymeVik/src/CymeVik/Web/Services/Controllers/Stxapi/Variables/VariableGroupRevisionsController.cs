/*
 * Serves every revision of every variable group in a project, grouped per group, behind an ETag
 * tied to the project's latest variable-group update. GetList builds the ETag response first. It
 * returns that response unchanged when the client's copy is still current, which skips the
 * definition query. Otherwise it loads the definitions, and CreateModels folds them into one model
 * per group holding that group's revisions, newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Utils;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Variables
{
	public class VariableGroupRevisionsController : ApiController
	{
		[CymeVik.Web.Services.Core.CymeVikAuthorize(CymeVik.Common.Core.Enums.UserPermission.ViewProject)]
		[System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/variable-groups/revisions")]
		public ETagResponseMessage<IEnumerable<VariableGroupModel>> GetList(
			int customerId, int projectId)
		{
			var etagResponse = GetEtagResponse(customerId, projectId);

			if (!etagResponse.Expired)
			{
				return etagResponse;
			}

			var hasSubjectId = CymeVikPrincipal.Current.SecurityContext.SubjectId.HasValue;

			List<DataEntryVariableGroupDefinition> variableGroupDefinitions = ServiceLocator<IVariableGroupServices>.Instance.GetVariableGroupsForProject(hasSubjectId, customerId, projectId, false, false, true);

			// A null or empty result returns the ETag response without data set.
			if (variableGroupDefinitions == null || variableGroupDefinitions.Count == 0)
			{
				return etagResponse;
			}

			var models = CreateModels(variableGroupDefinitions);
			etagResponse.SetData(models);

			return etagResponse;
		}

		private static IEnumerable<VariableGroupModel> CreateModels(List<DataEntryVariableGroupDefinition> variableGroupDefinitions)
		{
			// Sorting by group id, then by descending revision, makes the first definition seen
			// for a group the one that creates its model. The model's category, display order and
			// signature flag therefore come from the highest revision. For example, revisions 1,
			// 3, 2 of group 7 arrive as 3, 2, 1, and the model takes revision 3's values.
			var orderedVariableGroupDefinitions = variableGroupDefinitions.OrderBy(vg => vg.VariableGroupId).ThenByDescending(vg => vg.Revision);

			var variableGroupModelsByVariableGroupId = new Dictionary<int, VariableGroupModel>();

			foreach (var variableGroupDefinition in orderedVariableGroupDefinitions)
			{
				var variableGroupId = variableGroupDefinition.VariableGroupId;

				VariableGroupModel model;

				if (!variableGroupModelsByVariableGroupId.TryGetValue(variableGroupId, out model))
				{
					model = new VariableGroupModel(variableGroupId, variableGroupDefinition.Category, variableGroupDefinition.DisplayOrder, variableGroupDefinition.IsElectronicSignatureRequired)
					{
						Revisions = new List<VariableGroupRevisionModel>()
					};

					variableGroupModelsByVariableGroupId.Add(variableGroupId, model);
				}

				// External variables are removed from the definition object itself before it is
				// wrapped, so the caller's list is changed as well as the revision model.
				variableGroupDefinition.Variables = variableGroupDefinition.Variables
					.Where(v => !v.External)
					.ToList();

				model.Revisions.Add(new VariableGroupRevisionModel(variableGroupDefinition));
			}

			return variableGroupModelsByVariableGroupId.Values;
		}

		private ETagResponseMessage<IEnumerable<VariableGroupModel>> GetEtagResponse(int customerId, int projectId)
		{
			// A project with no recorded update date falls back to DateTime.MinValue, so the ETag
			// always has a date to compare.
			var lastUpdateDate = ServiceLocator<IVariableGroupServices>.Instance.GetMaxLastUpdateDateForProject(customerId, projectId)
				?? DateTime.MinValue;

			return new ETagResponseMessage<IEnumerable<VariableGroupModel>>(Request, lastUpdateDate);
		}
	}
}
