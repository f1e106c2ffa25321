/*
 * Web API endpoints that read and update one encounter of a subject. The class attribute ties the
 * "id" route value to an Encounter entity. Get loads the encounter by id and wraps it in a model.
 * Put loads the variable definitions for the posted interval, builds a domain encounter from the
 * model, and saves it as the current user.
 */
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using Newtonsoft.Json;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Models.DataEntry;
using CymeVik.Web.Services.Models.Utils;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers
{
    [MapAuthorizationParameter(Common.Core.Enums.EntityType.Encounter, "id")]
    public class EncountersController : ApiController
    {
        [CymeVik.Web.Services.Core.CymeVikAuthorize(UserRole.DataEntry, UserRole.DataEntrySite, UserRole.DataEntrySubject, RequireSite = false)]
        public EncounterModel Get(int customerId, int projectId, int subjectId, int id)
        {
            // Only the id picks the encounter; the customer, project and subject route values are
            // not passed to the service.
            var encounter = ServiceLocator<IDataEntryServices>.Instance.GetEncounter(id, false);
            return new EncounterModel(encounter);
        }

        public NewEntityModel Post(int customerId, int projectId, int subjectId, EncounterModel model)
        {
            return null;
        }

        [CymeVik.Web.Services.Core.CymeVikAuthorize(UserRole.DataEntry, UserRole.DataEntrySubject, RequireSite = false)]
        public void Put(int customerId, int projectId, int subjectId, int id, EncounterModel model)
        {
			var service = ServiceLocator<IDataEntryServices>.Instance;
			// Definitions are keyed by VariableId, and ToDictionary throws if two share an id. The
			// interval comes from the posted model, not from the route.
			var variableDefinitions = service.GetVariableDefinitions(model.IntervalId, false).ToDictionary(v => v.VariableId);
			var encounter = EncounterModelUtils.CreateEncounter(model, projectId, subjectId, model.IntervalId, id, variableDefinitions);
			// The same dictionary is used to build and to save, so both steps read the same
			// definitions.
			service.Save(CymeVikPrincipal.Current.UserId, encounter, variableDefinitions);	
        }
    }
}
