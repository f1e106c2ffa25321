/*
 * Serves a user's page visits over Web API, routing every call through the IUserServices instance
 * held by ServiceLocator. GetList fetches visits in a date range and wraps each in a
 * PageVisitModel, while Post and Put turn the incoming model into a business object, save it and
 * echo it back.
 */
namespace CymeVik.Web.Services.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Web.Http;

    using CymeVik.Business.Services.Locator;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Web.Services.Core;
    using CymeVik.Web.Services.Models;
    using CymeVik.Business.Services;

    public class PageVisitsController : ApiController
    {
        /// <summary>
        /// Callers need at least the SubjectSiteOnly role, which the CymeVikAuthorize attribute
        /// checks.
        /// </summary>
        [CymeVikAuthorize(UserRole.SubjectSiteOnly)]
        public IEnumerable<PageVisitModel> GetList(int customerId, int userId, DateTime begin, DateTime? end = null)
        {
            // A null end is passed to GetPageVisits as is.
            var visits = ServiceLocator<IUserServices>.Instance.GetPageVisits(userId, begin, end);
            // Select is deferred, so each model is built only when the response is enumerated.
            return visits.Select(p => new PageVisitModel(p));
        }

        [CymeVikAuthorize(UserRole.SubjectSiteOnly)]
        public PageVisitModel Post(int customerId, int userId, PageVisitModel model)
        {
            // This differs from Put only by isNew: true.
            var visit = model.ToBusinessObject(userId: userId, customerId: customerId, isNew: true);
            ServiceLocator<IUserServices>.Instance.Save(visit);

            // This is built from the same object given to Save, so it shows that object's state
            // after saving.
            return new PageVisitModel(visit);
        }

        [CymeVikAuthorize(UserRole.SubjectSiteOnly)]
        public PageVisitModel Put(int customerId, int userId, PageVisitModel model)
        {
            var visit = model.ToBusinessObject(userId: userId, customerId: customerId, isNew: false);
            ServiceLocator<IUserServices>.Instance.Save(visit);

            return new PageVisitModel(visit);
        }
    }
}
