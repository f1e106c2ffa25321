/*
 * Exposes the database settings over HTTP. Reads build a model from the live settings held by
 * ApplicationContext, and both writes go through SaveSettings. SaveSettings applies the model to a
 * copy first and has the database service validate that copy. Only then does it apply the same
 * model to the live object and hand it to UpdateDbSettings, so a rejected change leaves the live
 * settings untouched.
 */
using System.Web.Http;
using CymeVik.Business.Config;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers
{
    public class DatabaseSettingsController : ApiController
    {
        [Route("system/database/settings/")]
        [CymeVikAuthorize(UserPermission.Administrator, Validate = false)]
        public DatabaseSettingsModel Get(string name = null)
        {
            return new DatabaseSettingsModel(ApplicationContext.CymeVikDbSettings);
        }

        [Route("system/database/settings/{name}")]
        [CymeVikAuthorize(UserPermission.Administrator, Validate = false)]
        public string GetByName(string name)
        {
            var m = new DatabaseSettingsModel(ApplicationContext.CymeVikDbSettings);
            return m.GetValueByName(name);

        }

        [Route("system/database/settings/")]
        [CymeVikAuthorize(UserPermission.SuperAdministrator, UserPermission.ManageServer, Validate = false)]
        public void Put(DatabaseSettingsModel model)
        {
            SaveSettings(ApplicationContext.CymeVikDbSettings, model);

        }

        [Route("system/database/settings/{name}")]
        [CymeVikAuthorize(UserPermission.SuperAdministrator, UserPermission.ManageServer, Validate = false)]
        public void Put(string name, string value)
        {
            var s = ApplicationContext.CymeVikDbSettings;
            // A single-value write starts from a model of the whole current settings, so
            // validation in SaveSettings still checks the full set with only one value changed.
            var m = new DatabaseSettingsModel(s);
            m.SetValueByName(name, value);
            SaveSettings(s, m);
        }

        private static void SaveSettings(CymeVikDbSettings dbSettings, DatabaseSettingsModel model)
        {
            var testSettings = dbSettings.CreateCopy();
            // This is computed before the copy is updated, because afterwards the copy would
            // already hold the model's values and no SMTP difference could show. For example, with
            // the ignore flag false, SMTP currently valid and no difference, it is true && (false
            // || false), so no test; with SMTP currently invalid it becomes true.
            var needTest = !model.IgnoreInvalidSmtpSettings &&
                           (!dbSettings.SmtpConfig.AreSettingsValid || model.IsAnySmtpSettingDifferent(testSettings));
            model.UpdateBusinessObject(testSettings);
            var errors = ServiceLocator<IDatabaseServices>.Instance.ValidateSettings(testSettings, needTest);
            // Validation errors are raised as a WebApiException before anything touches the live
            // settings.
            if (errors.Count > 0)
            {
                throw new WebApiException(errors);
            }
            model.UpdateBusinessObject(dbSettings);
            ServiceLocator<IDatabaseServices>.Instance.UpdateDbSettings(dbSettings);
        }
    }
}
