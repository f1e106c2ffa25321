/*
 * Immutable row of a notification log query result, holding user, contact, subject and project
 * fields, the send time and the notification type, all set once by the constructor.
 */
using System;

namespace CymeVik.Business.Batch
{
    /// <summary>
    /// The result of a SP object.
    /// </summary>
    public class NotificationLogResult
    {
        public string Username { get; private set; }

        public string EmailAddress { get; private set; }

        public string ReferenceId { get; private set; }

        public string FirstName { get; private set; }

        public string LastName { get; private set; }

        public string ProjectName { get; private set; }

        /// <summary>
        /// Held as a string here, while the log entities store IntervalId as an int.
        /// </summary>
        public string IntervalId { get; private set; }

        public DateTime DateSent { get; private set; }

        /// <summary>
        /// Type id 1 means first and 2 means second; any other id makes both properties false.
        /// </summary>
        public bool WasFirstNotification
        {
            get { return _notificationTypeId == 1; }
        }
        public bool WasSecondNotification
        {
            get { return _notificationTypeId == 2; }
        }

        /// <summary>
        /// Kept private; callers read it only through the two flags above.
        /// </summary>
        private readonly int _notificationTypeId;

        /// <summary>
        /// Constructor
        /// </summary>
        public NotificationLogResult(string username,
            string emailAddress,
            string referenceId,
            string firstName,
            string lastName,
            string projectName,
            string intervalId,
            DateTime dateSent,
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
