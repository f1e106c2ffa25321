/*
 * Request body carrying a subject id and a site id.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	public class ProjectSubjectPostModel
	{
		public int SubjectId { get; set; }

		public int SiteId { get; set; }
	}
}
