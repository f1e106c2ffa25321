/*
 * Wraps one authorization string so the API returns it as an object.
 */
namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiAuthorizationModel
	{
		public string Authorization { get; set; }

		public ApiAuthorizationModel(string authorization)
		{
			this.Authorization = authorization;
		}
	}
}
