/*
 * Returns the variable groups of an interval as a cache-aware response. The newest LastUpdateDate
 * among the groups stamps it, so a change to any one group changes the stamp.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers
{
	public class VariableGroupsController : ApiController
	{
		[CymeVik.Web.Services.Core.CymeVikAuthorize(UserRole.None)]
		public ETagResponseMessage<IEnumerable<VariableGroupModel>> Get(int customerId, int projectId, int intervalId)
		{
			var service = ServiceLocator<IDataEntryServices>.Instance;

			var variableGroups = service.GetVariableGroups(customerId, intervalId, false);

			// An empty list gets a response built without a date, because Max would throw on an
			// empty sequence.
			if (variableGroups.Count == 0)
				return new ETagResponseMessage<IEnumerable<VariableGroupModel>>(Request);

			// Example: if two groups were updated on different days, the later day becomes the
			// response date.
			var maxDate = variableGroups.Max(vg => vg.LastUpdateDate);
			var response = new ETagResponseMessage<IEnumerable<VariableGroupModel>>(Request, maxDate);

			if (response.Expired)
			{
				var models = variableGroups.Select(vg => new VariableGroupModel(vg));
				response.SetData(models);
			}

			return response;
		}
	}
}
