using CymeVik.Business.UserNS;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// One preference of a user: the component it belongs to, its name and value. Customer and
	/// user come from the route.
	/// </summary>
	public class UserPreferenceModel
	{
		public string Component { get; set; }

		public string Name { get; set; }

		public string Value { get; set; }

		public UserPreferenceModel()
		{
		}

		public UserPreferenceModel(UserPreferenceValue preference)
		{
			Component = preference.Component;
			Name = preference.Name;
			Value = preference.Value;
		}

		/// <summary>
		/// The preference is to be stored; setting the value marks it changed.
		/// </summary>
		public UserPreferenceValue ToBusinessObject(int customerId, int userId)
		{
			return new UserPreferenceValue(customerId, userId, Component, Name, true)
			{
				Value = Value
			};
		}
	}
}
