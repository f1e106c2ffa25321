/*
 * Serves portal endpoints: lookup by code for the standard portal, plus get, list, create, edit
 * and delete under a customer's project route. Each action resolves its services through
 * ServiceLocator, converts between PortalModel and business objects, and returns model instances
 * for serialization. Creating a portal also saves the required portal email templates through the
 * same SqlContext. Deleting one also clears the project's cached value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Security;
using CymeVik.Web.Services.Controllers.Api.Models;

namespace CymeVik.Web.Services.Controllers
{
    [MapAuthorizationParameter(EntityType.Portal, "id")]
    public class PortalsController : ApiController
    {
        #region Requests
        /// <summary>
        ///     Disables the portal with a given id
        /// </summary>
        [CymeVikAuthorize(UserPermission.EditProject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}")]
        public void Delete(int customerId, int projectId, int portalId)
        {
            // The project's cached value is cleared after the delete, so a later GetProjectValue
            // for this project is not served from an entry cached before the portal was removed.
            ServiceLocator<IPortalServices>.Instance.Delete(portalId);
            ServiceLocator<ICacheServices>.Instance.ClearProjectValue(projectId);
        }

        /// <summary>
        /// Gets the portal with a given code, along with an interval summary if required
        /// </summary>
        [Obsolete("This method returns an outdated portal model.  This is still used by the standard portal.")]
        [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
        [Route("portals/{code}")]
        public LegacyPortalModel Get(string code, bool includeProject = false)
        {
            // An unknown code ends the request with the legacy ResourceNotFound error before any
            // project or customer lookup runs.
            var portal = ServiceLocator<IPortalServices>.Instance.GetByCode(code);
            if (portal == null)
                throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());

            var fixedIntervals = ServiceLocator<ICustomPortalServices>.Instance.GetCreatableNonFixedIntervals(portal.ProjectId);
            var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);
            var customerValue = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(projectValue.CustomerId);
            // Converts the customer's timeout from minutes to seconds, falling back to 30 minutes
            // when there is no customer value or no timeout set. For example, 20 minutes gives
            // 1200, and the fallback gives 1800.
            var sessionTimeout = (customerValue?.SessionTimeoutMinutes ?? 30) * 60;

            // With includeProject the model also carries the cached project value. Otherwise only
            // the portal, timeout and intervals are returned.
            return includeProject
                ? new LegacyPortalModel.PortalWithProjectModel(portal, sessionTimeout, fixedIntervals, projectValue)
                : new LegacyPortalModel.PortalDataEntryModel(portal, sessionTimeout, fixedIntervals);
        }

        /// <summary>
        ///     Gets the portal with a given id
        /// </summary>
        [CymeVikAuthorize(UserPermission.EditProject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}")]
        public object Get(int customerId, int projectId, int portalId, EntitySummaryType? summaryType = null)
        {
            // A missing summaryType counts as Normal and yields the full PortalModel. Any other
            // value yields the reduced PortalSummaryModel.
            summaryType = summaryType ?? EntitySummaryType.Normal;
            var portal = ServiceLocator<IPortalServices>.Instance.Get(portalId, false);

            if (summaryType is EntitySummaryType.Normal)
                return new PortalModel(portal);
        
            return new PortalSummaryModel(portal);
        }

        /// <summary>
        ///     Gets the list of portals in a given project
        /// </summary>
        [CymeVikAuthorize(UserPermission.EditProject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/")]
        public IEnumerable<object> GetList(int customerId, int projectId, EntitySummaryType? summaryType = null)
        {
            summaryType = summaryType ?? EntitySummaryType.Normal;
            // Select is deferred, so the models are built only when the result is enumerated
            // during serialization.
            var portals = ServiceLocator<IPortalServices>.Instance.GetList(projectId);

            if (summaryType is EntitySummaryType.Normal)
                return portals.Select(v => new PortalModel(v));

            return portals.Select(v => new PortalSummaryModel(v));
        }

        /// <summary>
        ///     Creates a portal in a given project
        /// </summary>
        [CymeVikAuthorize(UserPermission.EditProject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/")]
        public PortalModel Post(int customerId, int projectId, PortalModel model)
        {
            var portal = model.ToBusinessObject(projectId);

            //Create the new portal as before
            var portalServices = ServiceLocator<IPortalServices>.Instance;
            var emailTemplateServices = ServiceLocator<IEmailTemplateServices>.Instance;

            //Sites added to portals now require an associated EmailTemplate.
            var emailTemplates = Business.Batch.EmailTemplate.GetRequiredPortalEmailTemplates();

            using (var sqlContext = new Data.Core.SqlContext(true))
            {
                try
                {
                    // The portal is saved first because each template below takes portal.PortalId,
                    // which is read only after this Update.
                    portalServices.Update(portal, true, sqlContext);

                    foreach (var template in emailTemplates)
                    {
                        // Every template is linked to the one new portal before it is saved.
                        template.PortalId = portal.PortalId;
                        emailTemplateServices.Update(template, sqlContext);
                    }
                }
                catch (System.Exception exception)
                {
                    // Any exception from the portal or template saves is handed to the context,
                    // and what happens next is decided by HandleException.
                    sqlContext.HandleException(exception);
                }

            }

            return new PortalModel(portal);
        }

        /// <summary>
        ///     Edits an existing portal
        /// </summary>
        [CymeVikAuthorize(UserPermission.EditProject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}")]
        public PortalModel Put(int customerId, int projectId, int portalId, PortalModel model)
        {
            // The portal id comes from the route rather than from the model body, so the route
            // decides which portal is edited.
            var portal = model.ToBusinessObject(projectId, portalId);
            ServiceLocator<IPortalServices>.Instance.Update(portal, true);
            return new PortalModel(portal);
        }
        #endregion
    }
}
