/*
 * Login request body. The parameterless constructor serves deserialization, and each convenience
 * constructor fills fewer fields than the one before it, leaving the rest null.
 */
using System.Net.Http;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiAuthorizationPostModel
	{
		public string Password { get; set; }

		public string PortalCode { get; set; }

		public string ReferenceId { get; set; }

		public string Username { get; set; }

		/// <summary>
		/// No constructor sets this flag, so it stays false unless it is posted or assigned.
		/// </summary>
		public bool WindowsAdmin { get; set; }

		public ApiAuthorizationPostModel()
		{
		}

		public ApiAuthorizationPostModel(string portalCode, string referenceId, string username, string password)
		{
			PortalCode = portalCode;
			ReferenceId = referenceId;
			Username = username;
			Password = password;
		}

		public ApiAuthorizationPostModel(string portalCode, string username, string password)
		{
			PortalCode = portalCode;
			Username = username;
			Password = password;
		}

		/// <summary>
		/// Without a portal code or reference id, only the plain username and password credentials
		/// are set.
		/// </summary>
		public ApiAuthorizationPostModel(string username, string password)
		{
			Username = username;
			Password = password;
		}
	}
}
