/*
 * Declares email reading and sending. Get, GetEmails and GetEmailsForSubject read stored Email
 * records. Every Send method except SendSchedulerNotRunningEmail takes a Portal and returns an
 * Email; that one takes nothing and returns nothing.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Business.Portals;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IEmailServices
	{
		Email Get(int emailId);

		/// <summary>
		/// Both creation-date bounds are nullable, so either end of the range may be passed as
		/// null.
		/// </summary>
		IList<Email> GetEmails(string username, EmailStatus status, DateTime? earliestCreateDate, DateTime? latestCreateDate);

		IList<Email> GetEmailsForSubject(int projectId, int subjectId);

		Email SendEmailAddressVerificationEmail(Portal portal, IUser user, ISubject subject, SqlContext sqlContext = null);

		Email SendForgotPasswordEmail(Portal portal, string userName);

		Email SendForgotUsernameEmail(Portal portal, string emailAddress);

		void SendSchedulerNotRunningEmail();

		Email SendEncounterDueEmail(Portal portal, NotificationRequest request, SqlContext sqlContext = null);

		Email SendUnlockAccountEmail(Portal portal, string username);

		Email SendWelcomeMessage(int projectId, Portal portal, ISubject subject, IUser user, SqlContext sqlContext = null);
	}
}
