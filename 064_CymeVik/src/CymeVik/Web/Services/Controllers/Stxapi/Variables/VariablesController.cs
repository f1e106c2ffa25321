/*
 * Returns single variables, and the current variables of a variable group, as models. The routes
 * are marked non-secure in the attribute, so each action first calls VariableSecurityUtils.Verify
 * with the customer and project. Get builds its ETag from the variable's own last update date and
 * fills in data only when the client's copy is stale. GetAll returns a plain list with no ETag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Utils;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Variables
{
	public class VariablesController : ApiController
	{
		[CymeVik.Web.Services.Core.CymeVikAuthorize(Secure = false)]
		[System.Web.Http.Route("customers/{customerId:int}/variables/{variableId:int}")]
		[System.Web.Http.Route("customers/{customerId:int}/variables/{variableId:int}/revisions/{revision:int?}")]
		[System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/variables/{variableId:int}")]
		[System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/variables/{variableId:int}/revisions/{revision:int?}")]
		public ETagResponseMessage<VariableModel> Get(int customerId, int variableId, int? projectId = null, int? revision = null)
		{
			VariableSecurityUtils.Verify(customerId, projectId);

			var variable = ServiceLocator<IVariableServices>.Instance.GetVariable(variableId, revision);

			if (variable == null)
			{
				// A missing variable yields a response built from the request alone, with no date
				// and no data.
				return new ETagResponseMessage<VariableModel>(Request);
			}

			var variableModel = new VariableModel(variable);

			// Without a last update date the ETag uses DateTime.MinValue.
			var etagResponse = new ETagResponseMessage<VariableModel>(Request, variableModel.LastUpdateDate ?? DateTime.MinValue);

			if (etagResponse.Expired)
			{
				etagResponse.SetData(variableModel);
			}

			return etagResponse;
		}

		[CymeVik.Web.Services.Core.CymeVikAuthorize(Secure = false)]
		[System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/variable-groups/{variableGroupId:int}")]
		public IEnumerable<VariableModel> GetAll(int customerId, int variableGroupId, int projectId)
		{
			VariableSecurityUtils.Verify(customerId, projectId);

			var variableService = ServiceLocator<IVariableServices>.Instance;
			var variables = variableService.GetAllCurrentVariablesForVariableGroup(projectId, variableGroupId, false);

			var dataEntryVariables = new List<DataEntryVariableDefinition>();

			// Each current variable is fetched again by id with no revision, one service call per
			// variable. The models are therefore built from what GetVariable returns rather than
			// from the entries in the list.
			variables.ForEach(variable => dataEntryVariables.Add(variableService.GetVariable(variable.VariableId)));

			// Select is deferred, so the VariableModel objects are created only when the result is
			// enumerated.
			return dataEntryVariables.Select(v => new VariableModel(v));
		}
	}
}
