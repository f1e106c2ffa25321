namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// Body for choosing the customer a user works in: its id.
	/// </summary>
	public class UserSelectedCustomerModel
	{
		public int Id { get; set; }
	}
}
