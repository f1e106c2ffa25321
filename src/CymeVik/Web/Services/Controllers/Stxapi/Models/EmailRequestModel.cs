namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// Model for the email request controller. The username/ProjectId are optional.
	/// </summary>
	public class EmailRequestModel
	{
		/// <summary>
		/// The only required field. A null ProjectId means no project is given.
		/// </summary>
		public string EmailAddress { get; set; }
		
		public int? ProjectId { get; set; }

		public string Username { get; set; }
	}
}
