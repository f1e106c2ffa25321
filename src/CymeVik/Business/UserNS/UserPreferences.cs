/*
 * Wraps one user's preference dictionary for a customer and hands out values by key, creating a
 * new entry on first request. A static set of transient keys, shared by all instances, marks keys
 * that must not be saved. Those keys and any key ending in ".StartRowIndex" get values whose
 * ShouldPersist stays false. PersistChanges passes every value, new or loaded, to
 * UserPreferenceManager.
 */
using CymeVik.Data.Xsd;
using System.Collections.Generic;

namespace CymeVik.Business.UserNS
{
  /// <summary>
  /// Summary description for UserPreferences
  /// </summary>
  public class UserPreferences : IUserPreferences
  {
    /// <summary>
    /// Only GetUserPreference takes this lock.
    /// </summary>
    private readonly global::System.Object _lockObject = new System.Object();
    private readonly IDictionary<string, UserPreferenceValue> _preferenceTable;
    private readonly int _customerId;
    private readonly int _userId;
    private static readonly global::NLog.Logger Logger = global::NLog.LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Registrations are static, so a key added here affects preferences created later for every
    /// user.
    /// </summary>
    private static readonly HashSet<string> NonPersistedPreferences = new HashSet<string>();

    public int CustomerId
    {
      get { return _customerId; }
    }

    public int UserId
    {
      get { return _userId; }
    }

    public UserPreferences(int customerId, int userId, IDictionary<string, UserPreferenceValue> userPreferences)
    {
      _customerId = customerId;
      _userId = userId;
      _preferenceTable = userPreferences;
    }

    public static void AddTransientPreference(string preferenceKey)
    {
      Logger.Trace("Registering Transient Preference: ", preferenceKey);
      NonPersistedPreferences.Add(preferenceKey);
    }

    public IUserPreference GetUserPreference(string key)
    {
      lock (_lockObject)
      {
        // A missing key is created and stored in the table, so later calls with the same key
        // return that same object.
        var value = _preferenceTable.TryGetValue(key, out UserPreferenceValue userPreference) == false
          ? CreateNewValue(key) : (IUserPreference)userPreference;

        return value;
      }
    }

    public IEnumerable<IUserPreference> GetUserPreferences()
    {
      // Returns the live dictionary values, including entries added through GetUserPreference.
      return _preferenceTable.Values;
    }

    public void PersistChanges()
    {
      UserPreferenceManager.UpdateData(_preferenceTable.Values);
    }

    private static bool IsPreferencePersisted(string key)
    {
      return !key.EndsWith(".StartRowIndex") && !NonPersistedPreferences.Contains(key);
    }

    private IUserPreference CreateNewValue(string key)
    {
      var isPersisted = IsPreferencePersisted(key);
      // New values have no component and no id. Whether they can be saved is fixed here from the
      // key.
      var newItem = new UserPreferenceValue(_customerId, _userId, null, key, isPersisted);
      _preferenceTable.Add(key, newItem);
      return newItem;
    }
  }
}
