/*
 * Returns form summaries for a project. They are built from the variable groups that
 * IVariableGroupServices gives for the customer and project: either all of them, or the one whose
 * VariableGroupId matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers
{
    public class FormSummariesController : ApiController
    {
        [MapAuthorizationParameter(EntityType.VariableGroup, "id")]
        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        public FormSummaryModel Get(int customerId, int projectId, int id)
        {
            // Every group must cast to ReferenceableVariableGroup and to VariableGroupImpl, or an
            // InvalidCastException is thrown. Single throws unless exactly one group has the id,
            // so a missing or repeated id fails the request.
            var variableGroup = ServiceLocator<IVariableGroupServices>.Instance.GetAllForProject(customerId, projectId, true, false).Cast<Business.Variables.ReferenceableVariableGroup>().Single(vg => ((Business.Variables.VariableGroupImpl)vg).VariableGroupId == id);
            return new FormSummaryModel(variableGroup);
        }

        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        public IEnumerable<FormSummaryModel> GetList(int customerId, int projectId)
        {
            var variableGroups = ServiceLocator<IVariableGroupServices>.Instance.GetAllForProject(customerId, projectId, true, false).Cast<Business.Variables.ReferenceableVariableGroup>();
            return variableGroups.Select(vg => new FormSummaryModel(vg));
        }
    }
}
