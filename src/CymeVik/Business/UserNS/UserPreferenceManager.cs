/*
 * Loads one user's preferences for a customer from UserPreferenceDAO and wraps them in
 * UserPreferences. UpdateData hands a collection of values back to the DAO for saving.
 */
using CymeVik.Data.Dao;
using System.Collections.Generic;

namespace CymeVik.Business.UserNS
{
  /// <summary>
  /// Summary description for UserPreferenceManager
  /// </summary>
  public static class UserPreferenceManager
  {
    public static UserPreferences SelectUserPreferences(int customerId, int userId)
    {
      var preferenceTable = UserPreferenceDAO.GetDictionary(customerId, userId, null);

      return new UserPreferences(customerId, userId, preferenceTable);
    }

    public static void UpdateData(ICollection<UserPreferenceValue> userPreferences)
    {
      UserPreferenceDAO.UpdateData(userPreferences);
    }
  }
}
