/*
 * Carries one notification log entry: recipient details, project, interval, send time and success.
 * Every property is set once in the constructor through private setters.
 */
using System;

namespace CymeVik.Business.Subjects
{
	public class NotificationLogResult
	{
		/// <summary>
		/// The raw type id stays private and is exposed only through the two tests below.
		/// </summary>
		private readonly int _notificationTypeId;

		public string UserName { get; private set; }
		public string Email { get; private set; }
		public string ReferenceId { get; private set; }
		public string FirstName { get; private set; }
		public string LastName { get; private set; }
		public string ProjectName { get; private set; }
		public string IntervalId { get; private set; }
		public DateTime DateSent { get; private set; }
		public bool WasSuccessful { get; private set; }

		/// <summary>
		/// PortalLogin counts as the first notification and PortalLoginReminder as the second; any
		/// other type id makes both properties false.
		/// </summary>
		public bool WasFirstNotification
		{
			get { return _notificationTypeId == (int)Common.Core.Enums.NotificationType.PortalLogin; }
		}

		public bool WasSecondNotification
		{
			get { return _notificationTypeId == (int)Common.Core.Enums.NotificationType.PortalLoginReminder; }
		}

		public NotificationLogResult(string userName, string email, string referenceId, string firstName, string lastName, string projectName, string intervalId, DateTime dateSent, bool wasSuccessful, int notificationTypeId)
		{
			UserName = userName;
			Email = email;
			ReferenceId = referenceId;
			FirstName = firstName;
			LastName = lastName;
			ProjectName = projectName;
			IntervalId = intervalId;
			DateSent = dateSent;
			WasSuccessful = wasSuccessful;
			_notificationTypeId = notificationTypeId;
		}
	}
}
