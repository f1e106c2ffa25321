/*
 * Request body for an email sent through the API: the email type, address, optional portal, base
 * URL and credentials.
 */
using System.Net.Http;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiEmailRequestModel
	{
		public int? PortalId { get; set; }
		public ApiEmailTypeModel EmailType { get; set; }
		public string BaseUrl { get; set; }
		public string EmailAddress { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
	}
}
