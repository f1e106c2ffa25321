/*
 * Serves a GET that returns encounter variable groups for one interval, checking the caller
 * against the interval named by the "id" value before loading data for the current user and
 * wrapping it in a model.
 */
using System.Net.Http;
using System.Web.Http;

using CymeVik.Web.UI.Security;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.IntervalsNS;
using CymeVik.Web.Services.Models;

using NLog;
using CymeVikDomain = CymeVik.Domain;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers
{
    /// <summary>
    /// Ties the "id" parameter to the Interval entity type for authorization checks.
    /// </summary>
    [MapAuthorizationParameter(EntityType.Interval, "id")]
    public class EncounterVariableGroupsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.EncounterReview, UserPermission.EncounterDataEntry, UserPermission.ViewProtectedHealthInformation, UserPermission.EditProtectedHealthInformation)]
        public EncounterVariableGroupsModel Get(int customerId,
                                                int projectId,
                                                int subjectId,
                                                int? intervalId,
                                                int? id)
        {
            // A null id makes id.Value throw InvalidOperationException before any data is loaded.
            return new EncounterVariableGroupsModel(EncounterDataEntryManager.SelectDataForUpdate(CymeVikPrincipal.Current.UserId,
                customerId, id.Value, true, false));
        }
    }
}
