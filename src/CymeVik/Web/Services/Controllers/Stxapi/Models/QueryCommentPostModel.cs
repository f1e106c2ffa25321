/*
 * Request body carrying only the comment text for a query.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	public class QueryCommentPostModel
	{
		public string Comment { get; set; }
	}
}
