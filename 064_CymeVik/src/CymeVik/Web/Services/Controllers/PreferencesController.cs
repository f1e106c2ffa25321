/*
 * Exposes user preference reads and writes as Web API actions, each delegating to the preference
 * service from the service locator and each gated by role attributes. Delete reuses the update
 * path, passing null as the value. Get never returns null to the caller: a missing preference
 * yields a model with the requested name and an empty string value. The three GetList overloads
 * differ only in which of the user id and name filters they pass, sending null for the others.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Principal;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Areas.Api.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers
{
    public class PreferencesController : ApiController
    {
        [CymeVikAuthorize(UserRole.UserSu, UserRole.ProjectSu)]
        public void Delete(int customerId, int userId, string name)
        {
            ServiceLocator<IUserPreferenceServices>.Instance.Update(customerId, userId, name, null);
        }

        [CymeVikAuthorize(UserRole.UserSu, UserRole.ProjectSu)]
        public UserPreferenceModel Get(int customerId, int userId, string name)
        {
            var userPreference = ServiceLocator<IUserPreferenceServices>.Instance.Get(customerId, userId, name);

            return new UserPreferenceModel(name, userPreference == null ? "" : userPreference.Value);
        }

        /// <summary>
        /// Customer-wide listing, with or without a name filter, is limited to ProjectSu, whereas
        /// the per-user actions also admit UserSu.
        /// </summary>
        [CymeVikAuthorize(UserRole.ProjectSu)]
        public IEnumerable<UserPreferenceModel> GetList(int customerId)
        {
            var userPreferences = ServiceLocator<IUserPreferenceServices>.Instance.GetList(customerId, null, null);

            return userPreferences.Select(v => new UserPreferenceModel(v));
        }

        [CymeVikAuthorize(UserRole.ProjectSu)]
        public IEnumerable<UserPreferenceModel> GetList(int customerId, string name)
        {
            var userPreferences = ServiceLocator<IUserPreferenceServices>.Instance.GetList(customerId, null, name);

            return userPreferences.Select(v => new UserPreferenceModel(v));
        }

        [CymeVikAuthorize(UserRole.UserSu, UserRole.ProjectSu)]
        public IEnumerable<UserPreferenceModel> GetList(int customerId, int userId)
        {
            var userPreferences = ServiceLocator<IUserPreferenceServices>.Instance.GetList(customerId, userId, null);

            return userPreferences.Select(v => new UserPreferenceModel(v));
        }

        [CymeVikAuthorize(UserRole.UserSu, UserRole.ProjectSu)]
        public HttpResponseMessage Put(int customerId, int userId, string name, string value)
        {
            ServiceLocator<IUserPreferenceServices>.Instance.Update(customerId, userId, name, value);

            // Responds with 204 and no body, since the update produces nothing to send back.
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
    }
}
