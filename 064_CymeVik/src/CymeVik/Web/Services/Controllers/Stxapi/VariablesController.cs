/*
 * Returns one variable definition, optionally at a given revision, behind an ETag built from the
 * variable's own last update date. Four routes, with and without a project or revision segment,
 * reach the same action, and a null revision is passed to the variable service unchanged.
 */
using System;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class VariablesController : ApiController
    {
        [CymeVikAuthorize(UserRole.SystemAdministrator)]
        [Route("customers/{customerId:int}/variables/{variableId:int}")]
        [Route("customers/{customerId:int}/variables/{variableId:int}/revisions/{revision:int?}")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/variables/{variableId:int}")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/variables/{variableId:int}/revisions/{revision:int?}")]
        public ETagResponseMessage<VariableModel> Get(int customerId, int variableId, int? projectId = null, int? revision = null)
        {
            var entity = ServiceLocator<IVariableServices>.Instance.GetVariable(variableId, revision, null);
            if (entity == null)
            {
                // An unknown variable yields an ETag response with no date and no data.
                return new ETagResponseMessage<VariableModel>(Request);
            }
            
            VariableModel model = new VariableModel(entity);
            ETagResponseMessage<VariableModel> etagResponse = new ETagResponseMessage<VariableModel>(Request, model.LastUpdateDate ?? DateTime.MinValue);
            // Data is attached only when the client's copy is stale; otherwise the response
            // carries only the ETag outcome.
            if (etagResponse.Expired)
            {
                etagResponse.SetData(model);
            }
            return etagResponse;
        }
    }
}
