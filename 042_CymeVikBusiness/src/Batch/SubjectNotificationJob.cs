/*
 * Batch job that turns pending notification requests into pending emails, and returns null on
 * every path. It reads batches from NotificationLogDAO and keeps going until a read comes back
 * empty. It looks up each notification's portal through IPortalServices and passes the portal and
 * the notification to BatchServices.
 */
using System;
using CymeVik.Business.Services;
using CymeVik.Business.Portals;
using CymeVik.Business.Services.Locator;
using CymeVik.Data.Dao.Batch;
using CymeVik.Business.Config;


namespace CymeVik.Business.Batch
{
    public class SubjectNotificationJob : BatchJob
    {
        #region Constructors

        public SubjectNotificationJob(TimeSpan interval)
            : base(JobType.SubjectNotification, interval)
        {
        }

        #endregion

        #region Method Overrides

        protected override ProcessingError Process()
        {
            Portal portal = null;
            IPortalServices portalServices = ServiceLocator<IPortalServices>.Instance;

            // Returns before reading anything when user notifications are disabled in the database
            // settings.
            if (!ApplicationContext.CymeVikDbSettings.UserNotificationsEnabled)
                return null;

            var notifications = NotificationLogDAO.SelectNotificationRequest();
            // The outer loop ends only when a fresh SelectNotificationRequest call returns an
            // empty list.
            while (notifications.Count > 0)
            {
                foreach (var notification in notifications)
                {
                    // Abort is checked before each notification, so a stop request leaves the rest
                    // of the batch unprocessed.
                    if (Abort)
                        return null;
                    // The portal is cached between notifications and fetched again only when
                    // PortalId changes, so a run of notifications with the same id costs one
                    // lookup. A null id gives a null portal.
                    if (notification.PortalId == null)
                        portal = null;
                    else if ((portal == null) || (portal.PortalId != notification.PortalId))
                        portal = portalServices.Get((int)notification.PortalId, false);

                    BatchServices.AddPendingEmailAndLogNotification(portal, notification);
                }

                notifications = NotificationLogDAO.SelectNotificationRequest();
            }
            return null;
        }

        #endregion
    }
}
