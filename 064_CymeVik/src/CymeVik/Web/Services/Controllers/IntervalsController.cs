/*
 * Exposes a project's visit intervals under customers/{customerId}/projects/{projectId}/intervals.
 * Reads go through IIntervalServices via ServiceLocator and are wrapped in an ETagResponseMessage
 * keyed on last-update dates, and the body is set only when the ETag reports Expired. The
 * anonymous GET turns the attribute's thread, secure and validate flags off and checks the cached
 * project's AnonymousDataEntry and Registration flags itself. Put loads the stored object, copies
 * the model onto it, saves it and returns a fresh read.
 */
#region

using System.Linq;
using System.Web.Http;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

#endregion

namespace CymeVik.Web.Services.Controllers
{
    /// <summary>
    /// Web API controller for a project's visit intervals; each action's authorization comes from
    /// its CymeVikAuthorize or CymeVikAuthorize2 attribute.
    /// </summary>
    public class IntervalsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.CustomerAdmin)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/intervals/{intervalId:int}")]
        public void Delete(int customerId, int projectId, int intervalId)
        {
            // Only intervalId reaches the service; customerId and projectId are taken from the
            // route but this body does not pass them on.
            ServiceLocator<IIntervalServices>.Instance.Delete(intervalId);
        }

        /// <summary>
        /// AuthorizeThread, Secure and Validate are all off on this attribute, so the project flag
        /// check below is the gate written in this method.
        /// </summary>
        [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/intervals/anonymous")]
        public ETagResponseMessage<IntervalModel> Get(int customerId, int projectId)
        {
            var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            // NotAuthorized is thrown only when both flags are false; either one being true lets
            // the request continue.
            if (!projectValue.AnonymousDataEntry && !projectValue.Registration)
            {
                throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError());
            }

            // SingleOrDefault gives null when no interval is flagged ForAnonymousDataEntry and
            // throws if more than one is.
            var interval = ServiceLocator<IIntervalServices>.Instance.GetList(projectId, true).SingleOrDefault(i => i.ForAnonymousDataEntry);

            if (interval == null)
            {
                throw new WebApiException(ErrorDefinition.General.UnexpectedError.
                    ToError("There is no ADE interval defined"));
            }

            // The ETag comes from this interval's LastUpdateDate; when it is not Expired, no data
            // is set on the response.
            var etag = new ETagResponseMessage<IntervalModel>(Request, 
                interval.LastUpdateDate);
            if (etag.Expired)
            {
                etag.SetData(new IntervalModel(interval));
            }
            return etag;
        }

        [CymeVikAuthorize(UserPermission.AnyIntervalRead)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/intervals/{intervalId:int}")]
        public ETagResponseMessage<IntervalModel> Get(int customerId, int projectId, int intervalId)
        {
            var interval = ServiceLocator<IIntervalServices>.Instance.Get(customerId, projectId, intervalId, true);

            var etag = new ETagResponseMessage<IntervalModel>(Request, 
                interval.LastUpdateDate);
            if (etag.Expired)
            {
                etag.SetData(new IntervalModel(interval));
            }
            return etag;
        }

        /// <summary>
        /// customerId is in the route template but not a parameter here, so only projectId scopes
        /// the list.
        /// </summary>
        [CymeVikAuthorize2(EntityType.Interval, AccessLevel.Update)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/intervals/")]
        public ETagResponseMessage<System.Collections.Generic.IEnumerable<IntervalModel>> GetList(
               int projectId)
        {
            // Keeps only Persistent and Recurring intervals; other types are left out of both the
            // returned list and the date used for the ETag.
            var intervalList = ServiceLocator<IIntervalServices>.Instance.GetList(projectId, true)
                                             .Where(i => i.IntervalType == IntervalType.Persistent || i.IntervalType == IntervalType.Recurring)
                                             .ToList();

            // An empty list falls back to the default date, so a project with no persistent or
            // recurring intervals gets an empty list.
            var lastUpdateDate = intervalList.Select(i => i.LastUpdateDate).DefaultIfEmpty().Max();
            var etag = new ETagResponseMessage<System.Collections.Generic.IEnumerable<IntervalModel>>(Request, 
                lastUpdateDate);

            if (etag.Expired)
            {
                // Select is deferred, so the models are built from the already materialized
                // intervalList when the data is enumerated.
                var data = intervalList.Select(i => new IntervalModel(i));
                etag.SetData(data);
            }
            return etag;
        }
        
        [CymeVikAuthorize2(EntityType.Interval, AccessLevel.Update)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/intervals/{intervalId:int}")]
        public IntervalModel Put(int customerId, int projectId, int intervalId, IntervalModel model)
        {
            // Loads the stored interval object first, and ToBusinessObject then writes the model
            // onto that object.
            var obj=IntervalManager.SelectSetupDataForUpdate(-1,
                customerId, intervalId);

            model.ToBusinessObject(obj, customerId, projectId);
            // The update is recorded against the current principal's user id.
            ServiceLocator<IIntervalServices>.Instance.Update(CymeVikPrincipal.Current.UserId, customerId, obj, false);

            // Returns a fresh read after the update rather than echoing the request model.
            return new IntervalModel(ServiceLocator<IIntervalServices>.Instance.Get(customerId, projectId, intervalId, false));
        }
    }
}
