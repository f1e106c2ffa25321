/*
 * Fetches a project's welcome email template by forwarding to the data-access layer; the class has
 * only static members and no public constructor.
 */
namespace CymeVik
{
	namespace Business
	{
		namespace Projects
		{

			using CymeVik.Common.Core.Enums;
			using CymeVik.Business.Batch;
			using CymeVik.Data.Dao;


			public sealed class ProjectEmailTemplateManager
			{
				public static ProjectEmailTemplate SelectWelcomeEmailTemplate (int projectId)
				{
					return ProjectEmailTemplateDAO.SelectWelcomeEmailTemplate (projectId);
				}

				private ProjectEmailTemplateManager () { }
			}
		}
	}
}
