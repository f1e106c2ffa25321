/*
 * Serves system details and single database-backed settings. The information endpoint returns a
 * fixed application version together with the database version from the configuration status. The
 * settings endpoint reads one named property from ApplicationContext.CymeVikDbSettings by
 * reflection and returns it as a one-entry dictionary. An unknown name fails with a KeyNotFound
 * error.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using System.Collections;
using System.Collections.Generic;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SystemInformationController : ApiController
    {
        [CymeVikAuthorize(AuthorizeThread = false, Secure = false)]
        [Route("system/information")]
        public SystemInformationModel Get()
        {
            // The application version is a string literal, while the database version is read from
            // the configuration status on each call.
            var model = new SystemInformationModel
            {
                ApplicationVersion = "3.172.0054",
                DatabaseVersion = ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus.Version
            };
            return model;
        }

        [Route("system/settings/{name}")]
        [CymeVikAuthorize(UserPermission.SystemSettings, Validate = false)]
        public IDictionary GetByName(string name)
        {
            // The requested name becomes the dictionary key, so the response echoes the name
            // alongside its value.
            return new Dictionary<string, string> { { name, GetValueByName(name) } };
        }

        public string GetValueByName(string name)
        {
            // The name is checked first, so an unknown name produces KeyNotFound before any
            // reflection read is attempted.
            VerifyPropertyExists(name);
            // The property value is turned into a string with ToString, whatever the property's
            // type.
            return ReflectionUtils.GetPropertyValue(ApplicationContext.CymeVikDbSettings, name).ToString();
        }

        private static void VerifyPropertyExists(string name)
        {
            // The error text includes the requested name, for example "Attribute Name: Foo".
            if (!ReflectionUtils.HasProperty(ApplicationContext.CymeVikDbSettings, name))
            {
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError("Attribute Name: " + name));
            }
        }
    }
}
