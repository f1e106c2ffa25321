using System.Collections;
using System.Data.SqlTypes;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Users
{
	public sealed class UserPreferenceManager
	{
		/// <summary>
		/// Loads the stored rows for this user and wraps them in a preferences object.
		/// </summary>
		public static UserPreferences SelectUserPreferences(SqlInt32 userId)
		{
			IList data = UserPreferenceDAO.GetData(userId);
			UserPreferences preferences = new UserPreferences(userId, data);
			return preferences;
		}

		/// <summary>
		/// Saves the given preferences by passing the collection straight to the data access layer.
		/// </summary>
		public static void UpdateData(ICollection userPreferences)
		{
			UserPreferenceDAO.UpdateData(userPreferences);
		}

		//A class with only static methods or no methods should have a non-public constructor
		//to prevent creation of an object instance since that serves no purpose.
		private UserPreferenceManager()
		{
		}
	}
}
