/*
 * Turns queued notification requests into pending emails. Nothing happens unless user
 * notifications are enabled in the database settings. Requests are read in batches, and a new
 * batch is selected until one comes back empty. The portal and project of the previous request are
 * kept in locals and fetched again only when the request's IDs differ, so runs of requests for the
 * same portal or project need one lookup each.
 */
using System;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Data.Dao.Projects;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;

using CymeVik.Data.Dao.Batch;
using CymeVik.Business.Config;
using CymeVik.Data.Core;

namespace CymeVik.Business.Batch.Jobs
{
    public class SubjectNotificationJob : BatchJob
    {
        #region Constructors

        public SubjectNotificationJob(TimeSpan interval) : base(JobType.Notifications, interval)
        {
        }

        #endregion Constructors

        #region Methods

        protected override ProcessingError Process()
        {
            Portal portal = null;
            IProject project = null;
            var cacheServices = ServiceLocator<ICacheServices>.Instance;
            var portalServices = ServiceLocator<IPortalServices>.Instance;

            if (!ApplicationContext.CymeVikDbSettings.UserNotificationsEnabled)
            {
                return null;
            }

            var notificationRequests = NotificationLogDAO.SelectNotificationRequest();
            while (notificationRequests.Count > 0)
            {
                foreach (var notificationRequest in notificationRequests)
                {
                    // Abort is checked before every request, so a stop leaves the rest of the
                    // batch unprocessed for a later run.
                    if (Abort)
                    {
                        return null;
                    }

                    // A request without a PortalId is passed on with a null portal. Clearing the
                    // cached portal here also forces a fresh lookup for the next request that has
                    // an ID.
                    if (!notificationRequest.PortalId.HasValue)
                    {
                        portal = null;
                    }
                    else if (portal == null || portal.PortalId != notificationRequest.PortalId.Value)
                    {
                        portal = portalServices.Get(notificationRequest.PortalId.Value);
                    }
                  
                    if (project == null || project.ProjectId != notificationRequest.ProjectId)
                    {
                        project = cacheServices.GetProjectValue(notificationRequest.ProjectId);
                    }

                    BatchServices.AddPendingEmailAndLogNotification(project, portal, notificationRequest);
                }

                // Only an empty selection ends the outer loop.
                notificationRequests = NotificationLogDAO.SelectNotificationRequest();
            }

            return null;
        }

        #endregion Methods
    }
}
