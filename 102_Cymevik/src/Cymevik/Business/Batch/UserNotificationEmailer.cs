/*
 * Runs one pass of user notification emails under a process-wide lock. It fetches the pending
 * requests and a map from project to template, sends one message per request, records each
 * request's outcome, and ends by writing one batch summary. Every outside step goes through a
 * public delegate field. Initialize binds each field to NotificationManager or to the built-in
 * mail sender, and a caller may reassign any of them before calling RunNotications. A failed send
 * is counted and kept as a NotificationError, and the loop goes on to the next request.
 */
using System;

using System.Net.Mail;
using System.Collections;
using System.Collections.Generic;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Email;
using CymeVik.Common.Core.Enums;
using CymeVik.Business;
using CymeVik.Business.Batch;
using CymeVik.Business.Email;


namespace CymeVik.Business.Batch
{
	public sealed class UserNotificationEmailer
	{
		/// <summary>
		/// Static, so runs are serialized across every instance in the process, not just per
		/// emailer.
		/// </summary>
		static readonly object LockObject = new object();

		private string _applicationUrl = "";
		public string ApplicationUrl
		{
			get { return _applicationUrl; }
			private set { _applicationUrl = value; }
		}

		public LogEmailSentDelegate LogEmailSent;
		public LogProcessRunDelegate LogProcessRun;
		public RetrieveRequestDelegate RetrieveRequest;
		public RetrieveProjectEmailDataDelegate RetrieveProjectEmailData;
		public SendMessageDelegate SendMessage;

		/// <summary>
		/// Initialize runs here, so every delegate field has a default before the caller can
		/// replace it.
		/// </summary>
		public UserNotificationEmailer(string applicationUrl)
		{
			this.ApplicationUrl = applicationUrl;
			this.Initialize();
		}

		public void RunNotications()
		{
			lock (LockObject)
			{
				// requestCount stays 0 if retrieval throws. Otherwise it is the number of requests
				// fetched, even if the loop later stops early.
				DateTime startTime = DateTime.Now;
				int requestCount = 0;
				int failureCount = 0;
				IList<NotificationError> errors = new List<NotificationError>();
				try
				{
					IList requestList = this.RetrieveRequest();
					requestCount = requestList.Count;

					IDictionary projectEmailDictionary = RetrieveProjectEmailData();
					foreach (NotificationRequest request in requestList)
					{
						// Templates are keyed by project id, so all requests for one project share
						// the same template object.
						ProjectEmailTemplate template = (ProjectEmailTemplate)projectEmailDictionary[request.ProjectId];

						bool wasSuccessful = true;
						try
						{
							this.SendMessage(template, request);
						}
						catch (Exception ex)
						{
							// failureCount counts only failed sends, so the first failure gets
							// ActionIndex 1, the second 2, and so on.
							failureCount++;
							NotificationError error = new NotificationError(request.UserId, request.IntervalId,
								request.NotificationTypeId, failureCount, ex);
							errors.Add(error);
							wasSuccessful = false;
						}

						// The outcome is logged for every request, whether or not the send worked.
						// A logging failure goes to the error logger, and if that also throws it
						// is ignored, so one bad row never ends the batch.
						try
						{
							this.LogEmailSent(request.UserId, request.ProjectId,
								request.IntervalId, request.SecondsFromBaseline, request.NotificationTypeId,
								wasSuccessful);
						}
						catch (Exception ex)
						{
							try
							{
								LogFactory.GetErrorLogger().Log("Error sending request: " + request, ex);
							}
							catch
							{
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Reached when retrieval, or anything outside the two inner try blocks such as
					// the template cast, throws; the remaining requests are skipped.
					LogFactory.GetErrorLogger().Log("Error retrieving notification requests ", ex);
				}
				// Runs after the loop finishes and also after the outer catch, so a summary is
				// written even when nothing was sent.
				this.LogProcessRun(startTime, requestCount, errors);
			}
		}

		private void Initialize()
		{
			LogEmailSent = new LogEmailSentDelegate(UserNotificationEmailer_LogEmailSent);
			LogProcessRun = new LogProcessRunDelegate(UserNotificationEmailer_LogRun);
			RetrieveRequest = new RetrieveRequestDelegate(UserNotificationEmailer_RetrieveRequest);
			RetrieveProjectEmailData = new RetrieveProjectEmailDataDelegate(UserNotification_RetrieveProjectEmailData);
			// Bound to an instance method because building the message needs ApplicationUrl; the
			// other defaults are static.
			SendMessage = new SendMessageDelegate(this.UserNotificationEmailer_SendMessage);
		}

		private static void UserNotificationEmailer_LogEmailSent(int userId, int projectId, int intervalId, long secondsFromBaseline, int notificationTypeId, bool wasSuccessful)
		{
			NotificationManager.NotificationLogInsert(userId, projectId, intervalId, secondsFromBaseline, notificationTypeId, wasSuccessful);
		}

		private static void UserNotificationEmailer_LogRun(DateTime startTime, int requestCount, IList<NotificationError> errors)
		{
			// Any exception while saving the summary is logged and swallowed, so with this default
			// the last step of RunNotications does not throw.
			try
			{
				// The failure figure is errors.Count, which counts failed sends only, not failed
				// log writes.
				BatchLog log = new BatchLog(BatchLogType.UserNotificationEmailer, startTime, DateTime.Now, requestCount, errors.Count);
				NotificationManager.LogNotifactionsRan(log, errors);
			}
			catch (Exception ex)
			{
				LogFactory.GetErrorLogger().Log("Error logging user notifications processed", ex);
			}
		}

		private static IList UserNotificationEmailer_RetrieveRequest()
		{
			return NotificationManager.SelectNotificationRequest();
		}

		private static IDictionary UserNotification_RetrieveProjectEmailData()
		{
			return NotificationManager.SelectProjectEmailData();
		}

		private void UserNotificationEmailer_SendMessage(ProjectEmailTemplate template, NotificationRequest request)
		{
			MailMessage message = ProjectEmailTemplateProcessor.CreateMailMessage(this.ApplicationUrl, template, request);
			CymeVik.Common.Core.Email.Emailer.SendMessage(message);
		}
	}
}
