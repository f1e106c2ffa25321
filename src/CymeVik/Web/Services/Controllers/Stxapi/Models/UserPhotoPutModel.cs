using System;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// Body for setting a user's photo: the id of the uploaded document.
	/// </summary>
	public class UserPhotoPutModel
	{
		public Guid DocumentId { get; set; }
	}
}
