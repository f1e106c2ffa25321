/*
 * Serves a user's preferences over HTTP in two shapes: a legacy single-object form on the
 * "preferences" routes, a list of preference models on the "preferencesNew" routes, and
 * per-component name/value dictionaries. Every action requires the EditUser permission and hands
 * all storage work to the located IUserPreferenceServices. Reads convert service results into
 * models or dictionaries; writes convert incoming models into business objects and pass them to
 * Save or Update. The component-scoped actions ignore any route user and act on the signed-in
 * principal's own user id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class UserPreferencesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.EditUser)]
        [Route("customers/{customerId:int}/users/{userId:int}/preferencesNew")]
        public IEnumerable<UserPreferenceModel> Get(
            int customerId, 
            int userId,
            [FromUri] string[] components)
        {
            // The components filter binds from repeated query-string values, e.g.
            // ?components=a&components=b gives two entries.
            return ServiceLocator<IUserPreferenceServices>.Instance.Get(customerId, userId, components)
                .Select(p => new UserPreferenceModel(p));
        }
        
        [CymeVikAuthorize(UserPermission.EditUser)]
        [Route("customers/{customerId:int}/users/{userId:int}/preferences")]
        public UserPreferenceModelOld Get(int customerId, int userId)
        {
            return new UserPreferenceModelOld(
                ServiceLocator<IUserPreferenceServices>.Instance.GetDictionary(customerId, userId));
        }

        [CymeVikAuthorize(UserPermission.EditUser)]
        [Route("customers/{customerId:int}/components/preferences")]
        [Route("customers/{customerId:int}/components/{component}/preferences/{name?}")]
        public Dictionary<string, string> Get(int customerId, string component, string name = null)
        {
            // The user id comes from the signed-in principal, not the route, so this action only
            // returns the caller's own preferences.
            int userId = CymeVikPrincipal.Current.UserId;

            // ToDictionary throws if two returned preferences share the same Name, so names must
            // be unique within the result.
            return 
                ServiceLocator<IUserPreferenceServices>.Instance.GetList(customerId, userId, component, name)
                .ToDictionary(p => p.Name, p => p.Value);
        }
        
        [CymeVikAuthorize(UserPermission.EditUser)]
        [Route("customers/{customerId:int}/users/{userId:int}/preferencesNew")]
        public void Patch(int customerId, int userId, PatchModel<IEnumerable<UserPreferenceModel>> patchModel)
        {
            // Select is lazy, so each ToBusinessObject conversion runs only when Save enumerates
            // the sequence.
            var preferences = patchModel.Model.Select(p => p.ToBusinessObject(customerId, userId));
            ServiceLocator<IUserPreferenceServices>.Instance.Save(preferences);
        }

        [CymeVikAuthorize(UserPermission.EditUser)]
        [Route("customers/{customerId:int}/users/{userId:int}/preferencesNew")]
        public void PutNew(int customerId, int userId, IEnumerable<UserPreferenceModel> model)
        {
            var preferences = model.Select(p => p.ToBusinessObject(customerId, userId));
            ServiceLocator<IUserPreferenceServices>.Instance.Save(preferences);
        }

        [CymeVikAuthorize(UserPermission.EditUser)]
        [Route("customers/{customerId:int}/users/{userId:int}/preferences")]
        public HttpResponseMessage Put(int customerId, int userId, UserPreferenceModelOld model)
        {
            // The legacy model is flattened into one preference value per entry, each stamped with
            // the route customer and user.
            IList<UserPreferenceValue> preferences = model.ToList(customerId, userId);

            ServiceLocator<IUserPreferenceServices>.Instance.Update(preferences);

            return Request.CreateResponse(System.Net.HttpStatusCode.NoContent);
        }

        [CymeVikAuthorize(UserPermission.EditUser)]
        [Route("customers/{customerId:int}/components/{component}/preferences")]
        public HttpResponseMessage Put(int customerId, string component, Dictionary<string, string> preferenceDictionary)
        {
            int userId = CymeVikPrincipal.Current.UserId;

            List<UserPreferenceValue> preferences = new List<UserPreferenceValue>();
            // Each key/value pair becomes one preference under the given component; an empty
            // dictionary passes an empty list to Update.
            foreach (var pair in preferenceDictionary)
            {
                preferences.Add(new UserPreferenceValue(customerId, userId, component, pair.Key, true) { Value = pair.Value });
            }

            ServiceLocator<IUserPreferenceServices>.Instance.Update(preferences);

            // Success returns 204 with no body, matching the legacy Put above.
            return Request.CreateResponse(System.Net.HttpStatusCode.NoContent);
        }
    }
}
