using System;
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Business.Portals;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    using Email = CymeVik.Business.Batch.Email;
    /// <summary>
    /// Implemented by CymeVik.Services.Email.Server.  
    /// 
    /// These methods should be used to keep communication
    /// between Email.Server and other projects, in one direction.
    /// 
    /// Email messages are "queued up" by <see cref="IEmailServices"/> clients
    /// and then are actually sent via the EmailingService executed via the scheduler.
    /// This allows us to implement error handling and retry "inside" the 
    /// EmailingService function.   The implementing class handles exceptions: 
    /// if there is an <b>error</b> sending the mail:
    /// 
    /// 1)  increments the trys counter
    /// 2)  sets the NoEarlierThanDateTime to an hour from the time of error.
    /// 3)   writes the error to the error log.
    /// 
    /// this sort of error handling vs simply waiting for the schedule to run again is superior 
    /// because doing it this way avoids flooding the admin's inbox with the same error repeatedly.
    /// </summary>
    public interface IEmailServices
    {
        /// <summary>
        /// Reads one queued or sent message.
        /// </summary>
        Email Get(int emailId);

        /// <summary>
        /// Queues the device code; the message goes out with the scheduled batch run.
        /// </summary>
        Email SendDeviceAuthenticationCode(IUser user, string code);

        /// <summary>
        /// All filters are optional; null dates leave that end of the range open.
        /// </summary>
        IList<Email> GetEmails
            (
             int? userId,
             string username,
             EmailStatus status,
             DateTime? earliestCreateDate,
             DateTime? latestCreateDate
            );

        IList<Email> GetEmailsForSubject(int projectId, int subjectId);

        /// <summary>
        /// The Send methods return the queued Email; a scheduled run delivers it.
        /// </summary>
        Email SendEncounterDueEmail
            (
            IProject project, 
            Portal portal, 
            NotificationRequest request, 
            SqlContext sqlContext = null);

        Email SendEmailAddressVerificationEmail
            (
            IProject project, 
            Portal portal, 
            IUser user, 
            SqlContext sqlContext = null);

        /// <summary>
        /// The account is looked up by userName.
        /// </summary>
        Email SendForgotPasswordEmail(IProject project, Portal portal, string userName);

        /// <summary>
        /// The account is looked up by email address.
        /// </summary>
        Email SendForgotUsernameEmail(IProject project, Portal portal, string emailAddress);

        /// <summary>
        /// For project modules only.  Therefore, the user must be a user in
        /// the givenproject.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="project"></param>
        /// <param name="conversationId"></param>
        /// <returns></returns>
        Email SendNewConversationNotificationEmail
            (
             IUser user,
             IProject project,
             int conversationId,
             SqlContext sqlContext
            );

        /// <summary>
        ///  For project modules only.  Therefore, the user must be a user in the givenproject.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="project"></param>
        /// <param name="conversationId"></param>
        /// <returns></returns>
        Email SendNewMessageNotificationEmail
            (
             IUser user,
             IProject project,
             int conversationId,
             SqlContext sqlContext
            );

        /// <summary>
        /// Takes no arguments and returns nothing, unlike the other Send methods.
        /// </summary>
        void SendSchedulerNotRunningEmail();

        /// <summary>
        /// Uses the project's Tango alert address.
        /// </summary>
        Email SendTangoBalanceAlertMessage(IProject project);

        Email SendUnlockAccountEmail(IProject project, Portal portal, string username);

        /// <summary>
        /// The subject and user together supply the welcome details.
        /// </summary>
        Email SendWelcomeMessage(IProject project, Portal portal, ISubject subject, IUser user, SqlContext sqlContext = null);
    }
}
