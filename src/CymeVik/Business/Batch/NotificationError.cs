/*
 * Holds the details of one failed notification, built either from all of its stored columns or
 * from an exception caught during a send.
 */
using System;

namespace CymeVik.Business.Batch
{
	public class NotificationError
	{
		public NotificationError(int batchLogId,
			int actionIndex,
			int userId,
			int intervalId,
			int notificationTypeId,
			string errorMessage,
			string stackTrace)
		{
			BatchLogId = batchLogId;
			ActionIndex = actionIndex;
			UserId = userId;
			IntervalId = intervalId;
			NotificationTypeId = notificationTypeId;
			ErrorMessage = errorMessage;
			StackTrace = stackTrace;
		}

		/// <summary>
		/// ActionIndex takes the running failure count, so failures within a run are numbered from
		/// 1. BatchLogId is left at 0 here.
		/// </summary>
		public NotificationError(int userId, int intervalId, int notificationTypeId, int failureCount, Exception exception)
		{
			UserId = userId;
			IntervalId = intervalId;
			NotificationTypeId = notificationTypeId;
			ActionIndex = failureCount;
			ErrorMessage = exception.Message;
			StackTrace = exception.StackTrace;
		}

		public int BatchLogId
		{ get; set; }
		public int ActionIndex
		{ get; set; }
		public int UserId
		{ get; set; }
		public int IntervalId
		{ get; set; }
		public int NotificationTypeId
		{ get; set; }

		public string ErrorMessage
		{ get; set; }

		public string StackTrace
		{ get; set; }
	}
}
