/*
 * Handles a portal's pages under the customer/project/portal route through IPortalPageServices:
 * delete, single and list reads, create and update. Reads choose between PortalPageModel and
 * PortalPageSummaryModel from the optional summaryType, and a missing value is treated as Normal.
 * Writes turn the posted model into a business object for the route's portal and page id, pass it
 * to Update, and return a model built from that same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers
{
    /// <summary>
    /// Delete has no Route of its own, so this controller-level template is what routes it; the
    /// other actions carry their own templates.
    /// </summary>
    [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/pages/{portalPageId:int}")]
    public class PortalPagesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        public void Delete(int customerId, int projectId, int portalId, int portalPageId)
        {
            ServiceLocator<IPortalPageServices>.Instance.Delete(portalPageId);
        }

        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/pages/{portalPageId:int}")]
        public object Get(int customerId, int projectId, int portalId, int portalPageId, EntitySummaryType? summaryType = null)
        {
            var p = ServiceLocator<IPortalPageServices>.Instance.Get(portalPageId, false, true);
            if (!summaryType.HasValue || summaryType.Value == EntitySummaryType.Normal)
            {
                return new PortalPageModel(p);
            }
            return new PortalPageSummaryModel(p);
        }

        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/pages/")]
        public System.Collections.Generic.IEnumerable<object> GetList(int customerId, int projectId, int portalId, EntitySummaryType? summaryType = null, bool? parentsOnly = false)
        {
            // parentsOnly is nullable, and the comparison passes true only when it is exactly
            // true, so null and false both fetch with false.
            var portalPages = ServiceLocator<IPortalPageServices>.Instance.GetList(portalId, false, parentsOnly == true && parentsOnly == true);
            if (!summaryType.HasValue || summaryType.Value == EntitySummaryType.Normal)
            {
                // Select is deferred, so each model is built when the response enumerates the
                // sequence, not here.
                return System.Linq.Enumerable.Select(portalPages, v => new PortalPageModel(v));
            }
            return System.Linq.Enumerable.Select(portalPages, v => new PortalPageSummaryModel(v));
        }

        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/pages/")]
        public PortalPageModel Post(int customerId, int projectId, int portalId, PortalPageModel model)
        {
            // 0 stands where Put gives the route's page id; both paths share the same Update call.
            var o = model.ToBusinessObject(portalId, 0);
            ServiceLocator<IPortalPageServices>.Instance.Update(o);
            return new PortalPageModel(o);
        }

        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/pages/{portalPageId:int}")]
        public PortalPageModel Put(int customerId, int projectId, int portalId, int portalPageId, PortalPageModel model)
        {
            var o = model.ToBusinessObject(portalId, portalPageId);
            ServiceLocator<IPortalPageServices>.Instance.Update(o);
            return new PortalPageModel(o);
        }
    }
}
