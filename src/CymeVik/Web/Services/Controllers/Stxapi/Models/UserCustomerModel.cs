namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// A customer a user belongs to.
	/// </summary>
	public class UserCustomerModel
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public UserCustomerModel()
		{
		}

		public UserCustomerModel(int id, string name)
		{
			Id = id;
			Name = name;
		}
	}
}
