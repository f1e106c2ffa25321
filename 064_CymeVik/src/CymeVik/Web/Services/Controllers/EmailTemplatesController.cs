/*
 * Serves a portal's email templates under the customer/project/portal route. Single and list reads
 * go through IEmailTemplateServices, and create and update turn the posted model into a business
 * object for the route's portal and pass it to Update. Reads pick the full model or the summary
 * model from the optional summaryType. Writes return a model built from the same object that was
 * passed to Update.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using System;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers
{
    [MapAuthorizationParameter(EntityType.Customer, "id")]
    public class EmailTemplatesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/emailtemplates/{emailTemplateId:int}")]
        public object Get(int customerId, int projectId, int portalId, int emailTemplateId, EntitySummaryType? summaryType = null)
        {
            var e = ServiceLocator<IEmailTemplateServices>.Instance.Get(emailTemplateId);
            // A missing summaryType counts as Normal, so the full model is the default and any
            // other value gets the summary model.
            if (!summaryType.HasValue || summaryType.Value == EntitySummaryType.Normal)
            {
                return new EmailTemplateModel(e);
            }
            return new EmailTemplateSummaryModel(e);
        }

        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/emailtemplates")]
        public System.Collections.Generic.IEnumerable<object> GetList(int customerId, int projectId, int portalId, EntitySummaryType? summaryType = null)
        {
            var portalTemplates = ServiceLocator<IEmailTemplateServices>.Instance.GetPortalTemplates(portalId);
            // The list only returns summaries: a missing or Normal summaryType throws, so callers
            // must ask for a non-Normal summary type explicitly.
            if (!summaryType.HasValue || summaryType.Value == EntitySummaryType.Normal)
            {
                throw new Exception("Unexpected EntitySummaryType: " + summaryType);
            }
            return System.Linq.Enumerable.Select(portalTemplates, v => new EmailTemplateSummaryModel(v));
        }


        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/emailtemplates")]
        public EmailTemplateModel Post(int customerId, int projectId, int portalId, EmailTemplateModel model)
        {
            // Post passes 0 as the template id where Put passes the id from the route, and both go
            // through the same Update call.
            var o = model.ToBusinessObjectForPortal(portalId, 0);
            ServiceLocator<IEmailTemplateServices>.Instance.Update(o);
            return new EmailTemplateModel(o);
        }

        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/emailtemplates/{emailTemplateId:int}")]
        public EmailTemplateModel Put(int customerId, int projectId, int portalId, int emailTemplateId, EmailTemplateModel model)
        {
            var o = model.ToBusinessObjectForPortal(portalId, emailTemplateId);
            ServiceLocator<IEmailTemplateServices>.Instance.Update(o);
            return new EmailTemplateModel(o);
        }
    }
}
