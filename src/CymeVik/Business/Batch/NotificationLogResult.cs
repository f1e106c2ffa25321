/*
 * Holds one sent notification as an immutable record, with recipient, project, interval and send
 * time all set once by the constructor. The raw notification type id stays private and is exposed
 * only through two flags that compare it with the portal login and portal login reminder types.
 */
using System;

namespace CymeVik.Business.Batch
{
    public class NotificationLogResult
    {
        /// <summary>
        /// Stored as a raw int and compared with enum values cast to int, so ids outside the enum
        /// are accepted without any check.
        /// </summary>
        private readonly int _notificationTypeId;

        public string Username { get; private set; }

        public string EmailAddress { get; private set; }

        public string ReferenceId { get; private set; }

        public string FirstName { get; private set; }

        public string LastName { get; private set; }

        public string ProjectName { get; private set; }

        public string IntervalId { get; private set; }

        public DateTime DateSent { get; private set; }

        /// <summary>
        /// Type ids 1 and 2 mark the first and second notice; any other id makes both flags false.
        /// </summary>
        public bool WasFirstNotification
        {
            get { return _notificationTypeId == (int)Common.Core.Enums.NotificationType.PortalLogin; }
        }

        public bool WasSecondNotification
        {
            get { return _notificationTypeId == (int)Common.Core.Enums.NotificationType.PortalLoginReminder; }
        }

        /// <summary>
        /// Nothing is validated here: null or empty strings are stored as given, and DateSent keeps
        /// whatever DateTime kind the caller passes.
        /// </summary>
        public NotificationLogResult(string username, string emailAddress, string referenceId, string firstName,
                                 string lastName, string projectName, string intervalId, DateTime dateSent,
                                 int notificationTypeId)
        {
            Username = username;
            EmailAddress = emailAddress;
            ReferenceId = referenceId;
            FirstName = firstName;
            LastName = lastName;
            ProjectName = projectName;
            IntervalId = intervalId;
            DateSent = dateSent;
            _notificationTypeId = notificationTypeId;
        }
    }
}
