using System.Net.Mail;
using CymeVik.Business.Batch;
using CymeVik.Common.Core;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ProjectsNS
{
	public static class ProjectEmailTemplateManager
	{
		#region Static Methods

		/// <summary>
		/// Get the project welcome email template for a given project
		/// </summary>
		/// <param name="projectId"></param>
		/// <returns>the welcome email template, null if not found</returns>
		public static ProjectEmailTemplate SelectWelcomeEmailTemplate(int projectId)
		{
            return ProjectEmailTemplateDAO.SelectWelcomeEmailTemplate(projectId);
		}

		#endregion Static Methods
	}
}
