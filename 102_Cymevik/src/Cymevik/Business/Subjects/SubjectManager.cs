/*
 * Static entry points for subject operations. Most of them pass straight through to SubjectDAO or
 * SubjectFacade. List searches first turn user wildcards into SQL ones. The welcome message is
 * built from the configured login URL and the project's welcome template, with a notification
 * request filled with fixed values, before it is handed to EmailManager.
 */
using System;
using System.Data.SqlTypes;
using CymeVik.Business.Email;
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectSites;
using CymeVik.Business.Users;
using CymeVik.Business.Batch;
using CymeVik.Core;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Subjects
{
	public sealed class SubjectManager
	{
		public static SubjectDataSet SelectListData(int userId, int customerId, SqlInt32 projectId, bool showNames, 
			SearchType searchType, string searchCriteria)
		{
			// A null searchCriteria throws here. The text is trimmed, and each "*" becomes "%", so
			// " Smi*" is sent as "Smi%".
			searchCriteria = searchCriteria.Trim().Replace("*","%");

			SubjectDataSet dataSet = SubjectDAO.SelectListData(userId, customerId, projectId, showNames, 
				searchType, searchCriteria);
			return dataSet;
		}

		public static void SendWelcomeMessage(Subject subject, int projectId)
		{
			// The login URL comes from the application-wide web configuration and is passed to
			// CreateMailMessage together with the template and the notification.
			string loginUrl = CymeVikWebConfigPropertiesFactory.GetApplicationInstance().LoginUrl;
			ProjectEmailTemplate projectEmail = ProjectEmailTemplateManager.SelectWelcomeEmailTemplate(projectId);
			NotificationRequest notification = new NotificationRequest(subject.User.Email,
				DateTime.Now,-1,"",// EmailNotificationId and encryptedUserEmail
				subject.Name1, subject.Name2, projectEmail.ProjectId, projectEmail.ProjectName, subject.ReferenceId,
				0,// SecondsFromBaseline,
				1,// intervalId - must be greater than 0, value doesn't matter
				subject.User.UserId.Value, subject.User.LoginName);

			System.Web.Mail.MailMessage eMail = EmailManager.CreateMailMessage(loginUrl, projectEmail, notification);
			EmailManager.SendMessage(eMail);
		}


		public static bool DoesReferenceIdExist(int customerId, string referenceId)
		{
			return SubjectDAO.DoesReferenceIdExist(customerId, referenceId);
		}

		public static bool IsSubjectInProjectWithMedicationsAndChangeReason(int subjectId)
		{
			return SubjectDAO.IsSubjectInProjectWithMedicationsAndChangeReason(subjectId);
		}
		
		public static SubjectDataSet SelectData(int subjectId)
		{
			SubjectDataSet dataSet = SubjectDAO.SelectData(null, subjectId);
			return dataSet;
		}

		public static Subject SelectData(int userId, ProjectValue projectValue, int subjectId, bool includeUserInfo)
		{
			Subject subject = SubjectFacade.SelectData(userId, subjectId, projectValue, includeUserInfo);
			return subject;
		}

		public static void Delete(int subjectId)
		{
			SubjectDAO.Delete(subjectId);
		}

		public static void UpdateData(Subject subject)
		{
			SubjectFacade.UpdateData(subject);
		}

		/// <summary>
		/// The private constructor prevents instances, so only the static members are used.
		/// </summary>
		private SubjectManager()
		{
		}
	}
}
