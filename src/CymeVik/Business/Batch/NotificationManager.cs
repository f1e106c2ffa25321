/*
 * Gives the batch layer static access to notification data by passing each call straight to the
 * matching DAO, with no logic of its own. The emailer's default delegates are bound to these
 * methods.
 */
using System.Collections;
using System.Collections.Generic;

using CymeVik.Common.Core.Applications;
using CymeVik.Data.Dao.Batch;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Batch
{
	public static class NotificationManager
	{
		public static IDictionary SelectProjectEmailData()
		{
			return ProjectEmailTemplateDAO.SelectProjectEmailData();
		}
		public static IList SelectNotificationRequest()
		{
			return NotificationDAO.SelectNotificationRequest();
		}
		public static void LogNotifactionsRan(BatchLog log, IList<NotificationError> errors)
		{
			BatchLogDAO.LogNotificationsRan(log, errors);
		}

		public static void NotificationLogInsert(int userId, int projectId, int intervalId,
			long secondsFromBaseline, int notificationTypeId, bool wasSuccessful)
		{
			NotificationDAO.NotificationLogInsert(userId, projectId, intervalId, secondsFromBaseline, notificationTypeId, wasSuccessful);
		}
	}
}
