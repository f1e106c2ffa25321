/*
 * Lists every variable group of a project together with all of its revisions, behind an ETag
 * check. GetEtagResponse builds the ETag from the project's latest variable-group update time.
 * When the client's copy is still current, GetList returns before any group definitions are
 * loaded. Otherwise the definitions are fetched, and CreateModels folds the flat list into one
 * VariableGroupModel per group id, each carrying its revisions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class VariableGroupRevisionsController : ApiController
    {
        [CymeVikAuthorize(UserRole.SystemAdministrator, UserRole.BackOfficeUser)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/variablegroups/revisions")]
        public ETagResponseMessage<IEnumerable<VariableGroupModel>> GetList(int customerId, int projectId)
        {
            ETagResponseMessage<IEnumerable<VariableGroupModel>> etagResponse = GetEtagResponse(projectId);
            if (! etagResponse.Expired)
            {
                return etagResponse;
            }

            List<DataEntryVariableGroupDefinition> variableGroupDefinitions = ServiceLocator<IVariableGroupServices>.Instance.GetVariableGroupsForProject(customerId, projectId, false, false, true);
            // A null or empty list leaves the response without data, rather than setting an empty
            // collection.
            if (variableGroupDefinitions == null || variableGroupDefinitions.Count == 0)
            {
                return etagResponse;
            }

            IEnumerable<VariableGroupModel> variableGroupModels = CreateModels(variableGroupDefinitions);

            etagResponse.SetData(variableGroupModels);
            return etagResponse;
        }

        private static IEnumerable<VariableGroupModel> CreateModels(List<DataEntryVariableGroupDefinition> variableGroupDefinitions)
        {
            // Sorting by group id and then by revision descending makes the first definition seen
            // for a group its highest revision. That revision supplies the group's category,
            // display order and signature flag, and Revisions ends up newest first. For example,
            // group 5 with revisions 1, 3 and 2 is visited as 3, 2, 1 and built from revision 3.
            IOrderedEnumerable<DataEntryVariableGroupDefinition> variableGroupsSortedByRevision = variableGroupDefinitions.OrderBy(vg => vg.VariableGroupId).ThenByDescending(vg => vg.Revision);
            Dictionary<int,VariableGroupModel> variableGroupModelByGroupId = new Dictionary<int, VariableGroupModel>();
            foreach (DataEntryVariableGroupDefinition variableGroupDefinition in variableGroupsSortedByRevision)
            {
                int variableGroupId = variableGroupDefinition.VariableGroupId;
                VariableGroupModel variableGroupModel;
                if (!variableGroupModelByGroupId.TryGetValue(variableGroupId, out variableGroupModel))
                {
                    variableGroupModel = new VariableGroupModel(variableGroupId, variableGroupDefinition.Category, variableGroupDefinition.DisplayOrder, variableGroupDefinition.IsElectronicSignatureRequired)
                    {
                        Revisions = new List<VariableGroupRevisionModel>()
                    };
                    variableGroupModelByGroupId.Add(variableGroupId, variableGroupModel);
                }

                variableGroupModel.Revisions.Add(new VariableGroupRevisionModel(variableGroupDefinition));
            }

            return variableGroupModelByGroupId.Values;
        }

        private ETagResponseMessage<IEnumerable<VariableGroupModel>> GetEtagResponse(int projectId)
        {
            // A project with no update date falls back to DateTime.MinValue so that an ETag can
            // still be built.
            DateTime maxLastUpdateDateForProject = ServiceLocator<IVariableGroupServices>.Instance.GetMaxLastUpdateDateForProject(projectId) ?? DateTime.MinValue;
            return new ETagResponseMessage<IEnumerable<VariableGroupModel>>(Request, maxLastUpdateDateForProject);
        }
    }
}
