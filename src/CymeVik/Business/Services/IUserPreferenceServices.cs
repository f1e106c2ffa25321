using CymeVik.Business.Subjects;
using CymeVik.Business.UserNS;
using CymeVik.Data.Core;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Services related to the user preference entity.
  /// </summary>
  public interface IUserPreferenceServices
  {
    /// <summary>
    /// Gets a user preference.
    /// </summary>
    /// <param name="customerId">The id of the customer the user is a part of (fail-safe value)</param>
    /// <param name="userId">The user id.</param>
    /// <param name="component">The component owning the preference, i.e. "Universal"</param>
    /// <param name="name">The preference name.</param>
    UserPreferenceValue Get(int customerId, int userId, string component, string name);
    
    /// <summary>
    /// Gets a list of user preferences.
    /// </summary>
    /// <param name="customerId">The id of the customer the user is a part of (fail-safe value)</param>
    /// <param name="userId">The user id.</param>
    /// <param name="components">The components to filter down to.</param>
    /// <returns>A list or empty list of user preferences.</returns>
    IList<UserPreferenceValue> Get(int customerId, int userId, string[] components);

    /// <summary>
    /// Gets a user preference dictionary based on search parameters.
    /// </summary>
    /// <param name="customerId">The id of the customer the user is a part of (fail-safe value)</param>
    /// <param name="userId">The user id.</param>
    /// <param name="name">The preference name filter, i.e. 'Outcomes -> *'</param>
    IDictionary<string, UserPreferenceValue> GetDictionary(int customerId, int userId, string name);
    
    /// <summary>
    /// Gets a user preference list based on search parameters.
    /// </summary>
    /// <param name="customerId">The id of the customer the user is a part of (fail-safe value)</param>
    /// <param name="userId">The user id.</param>
    /// <param name="component">The component owning the preference, i.e. "Universal"</param>
    /// <param name="name">The preference name.</param>
    IList<UserPreferenceValue> GetList(int customerId, int userId, string component, string name);

    /// <summary>
    /// projectId is nullable, so a filter can exist without a project.
    /// </summary>
    SubjectSearchParameters GetSubjectFilter(int? projectId);
    
    /// <summary>
    /// Saves a list of user preferences.
    /// </summary>
    /// <param name="userPreferences">The user preferences to save.</param>
    void Save(IEnumerable<UserPreferenceValue> userPreferences);

    /// <summary>
    /// Stores the filter that GetSubjectFilter reads back.
    /// </summary>
    void SetSubjectFilter(SubjectSearchParameters parameters);

    /// <summary>
    /// Updates a preference to a new value.
    /// </summary>
    /// <param name="customerId">The id of the customer the user is a part of (fail-safe value)</param>
    /// <param name="userId">The user id.</param>
    /// <param name="component">The component owning the preference, i.e. "Universal"</param>
    /// <param name="name">The preference name.</param>
    /// <param name="value">The new value for the preference.</param>
    void Update(int customerId, int userId, string component, string name, string value);
    
    /// <summary>
    /// Bulk form of Update for many preferences at once.
    /// </summary>
    void Update(ICollection<UserPreferenceValue> userPreferences);
  }
}
