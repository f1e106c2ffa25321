/*
 * A short project summary, as nested in ApiPortalWithProjectModel: id, customer, name, and whether
 * subject names are shown.
 */
using CymeVik.Core.Value;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiProjectModel
	{
		public int Id { get; set; }

		public int CustomerId { get; set; }

		public string Name { get; set; }

		public bool ShowSubjectName { get; set; }

		public ApiProjectModel(ProjectValue project)
		{
			Id = project.ProjectId;
			CustomerId = project.CustomerId;
			Name = project.ProjectName;
			ShowSubjectName = project.IsSubjectNameShown;
		}
	}
}
