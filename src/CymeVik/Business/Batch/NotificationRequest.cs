/*
 * Carries one due-encounter notification: the recipient's ids, names and address, plus the
 * project, interval, due date, subject and notification type it concerns. It implements IUser so
 * it can be passed straight in as the recipient of an email template context, as EncounterDue
 * does. Values come from the constructor. UserId and Username are the only auto-properties with
 * setters, and the user type is always Subject.
 */
using System;
using CymeVik.Business.Portals;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Batch
{
    public sealed class NotificationRequest : IUser
    {
        private readonly string _emailAddress;
        private readonly string _firstName;
        private readonly string _lastName;

        /// <summary>
        /// Several int and string parameters sit side by side (userId and projectId, intervalId and
        /// intervalName), so argument order must match exactly.
        /// </summary>
        public NotificationRequest(int userId, string username, string emailAddress, int projectId, string projectName,
                                   int intervalId, string intervalName, DateTime expectedDueDate,
                                   long secondsFromBaseline, int subjectId, string referenceId,
                                   string firstName, string lastName, int? portalId, int notificationTypeId)
        {
            UserId = userId;
            Username = username;
            _emailAddress = emailAddress;
            PortalId = portalId;
            ProjectId = projectId;
            ProjectName = projectName;
            ExpectedDueDate = expectedDueDate;
            IntervalId = intervalId;
            IntervalName = intervalName;
            SecondsFromBaseline = secondsFromBaseline;
            SubjectId = subjectId;
            ReferenceId = referenceId;
            _firstName = firstName;
            _lastName = lastName;
            NotificationTypeId = notificationTypeId;
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set { throw new Exception("Setter not implemented"); }
        }

        public string IpInclusionFilter
        {
            get { throw new Exception("Getter not implemented"); }
            set { throw new Exception("Setter not implemented"); }
        }

        public string IpExclusionFilter
        {
            get { throw new Exception("Getter not implemented"); }
            set { throw new Exception("Setter not implemented"); }
        }

        public bool IsActive
        {
            get { throw new Exception("Getter not implemented"); }
        }

        public bool ReceiveEmailNotifications
        {
            get { throw new Exception("Getter not implemented"); }
            set { throw new Exception("Setter not implemented"); }
        }


        public DateTime ExpectedDueDate { get; }

        public int IntervalId { get; }

        public string IntervalName { get; }

        /// <summary>
        /// This explicit IUser member widens the non-null SubjectId to the interface's nullable
        /// int, so code using IUser always sees a value.
        /// </summary>
        int? IUser.SubjectId => SubjectId;

        public int SubjectId { get; }

        public string FirstName
        {
            get { return _firstName; }
            set { throw new Exception("Setter not implemented"); }
        }

        public string MiddleInitial
        {
            get { throw new Exception("Getter not implemented"); }
            set { throw new Exception("Setter not implemented"); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { throw new Exception("Setter not implemented"); }
        }

        public bool MultiFactorAuthentication
        {
            get { throw new Exception("Property not implemented"); }
            set { throw new Exception("Setter not implemented"); }
        }

        public bool IsServiceAccount { get { throw new Exception("Getter not implemented"); } }

        /// <summary>
        /// PortalId may be null, while ProjectId is always set.
        /// </summary>
        public int? PortalId { get; }

        public int ProjectId { get; }

        public string ProjectName { get; }

        public string ReferenceId { get; }

        /// <summary>
        /// Stored as passed in; nothing here derives it from ExpectedDueDate.
        /// </summary>
        public long SecondsFromBaseline { get; }

        public int NotificationTypeId { get; }

        /// <summary>
        /// UserId and Username can be reassigned after construction, unlike the other identifying
        /// fields.
        /// </summary>
        public int UserId { get; set; }

        public string Username { get; set; }

        public UserType UserType
        {
            get { return UserType.Subject; }
        }

        /// <summary>
        /// Produces a multi-line summary with aligned labels and CRLF line breaks, holding names,
        /// project, interval, due date and address.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Notification Request for: \r\nUser    : {0} {1}\r\nProject : {2}" +
                                 "\r\nInterval: {3}\r\nDue Date: {4}\r\nEmail   : {5}",
                                 _firstName, _lastName, ProjectName, IntervalName, ExpectedDueDate,
                                 _emailAddress);
        }
    }
}
