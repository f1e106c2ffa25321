/*
 * Reads and writes a user's stored preferences, mostly by delegating to preference DAO classes. It
 * also manages the subject search filter kept with the current session's user preferences.
 * GetSubjectFilter starts from the session's filter and overlays the stored per-project search
 * preference. SetSubjectFilter saves that per-project preference, then writes the filter back to
 * the session preferences and persists them.
 */
using System.Collections.Generic;
using CymeVik.Business.Services;
using CymeVik.Business.Subjects;
using CymeVik.Business.UserNS;
using CymeVik.Business.Users;
using CymeVik.Data.Dao;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Core;
using UserPreferenceValue = CymeVik.Business.UserNS.UserPreferenceValue;

namespace CymeVik.Web.UI.Services
{
    public class UserPreferenceServicesWeb : IUserPreferenceServices
    {
        #region Public Methods and Operators

        public IDictionary<string, UserPreferenceValue> GetDictionary(int customerId, int userId, string name)
        {
            return UserPreferenceDAO.GetDictionary(customerId, userId, name);
        }

        public IList<UserPreferenceValue> GetList(int customerId, int userId, string component, string name)
        {
            return UserPreferenceDAO.GetList(customerId, userId, component, name);
        }

        public UserPreferenceValue Get(int customerId, int userId, string component, string name)
        {
            return UserPreferenceDAO.Get(customerId, userId, component, name);
        }

        /// <summary>
        /// This overload and Save use the fully qualified
        /// CymeVik.Business.Data.Dao.Users.UserPreferenceDAO. That is a different class from the
        /// UserPreferenceDAO the other methods reach through the using directives.
        /// </summary>
        public IList<UserPreferenceValue> Get(int customerId, int userId, string[] components)
        {
            return CymeVik.Business.Data.Dao.Users.UserPreferenceDAO.Get(customerId, userId, components);
        }

        public void Save(IEnumerable<UserPreferenceValue> userPreferences)
        {
            CymeVik.Business.Data.Dao.Users.UserPreferenceDAO.Save(userPreferences);
        }

        public void Update(int customerId, int userId, string component, string name, string value)
        {
            // Only the identifying fields, the isPersisted flag set to true and the new Value are
            // filled in before the single object is passed to Update.
            UserPreferenceDAO.Update(new UserPreferenceValue(customerId, userId, component, name, isPersisted: true)
                {
                    Value = value
                });
        }

        public void Update(ICollection<UserPreferenceValue> userPreferences)
        {
            UserPreferenceDAO.UpdateData(userPreferences);
        }

        public SubjectSearchParameters GetSubjectFilter(int? projectId)
        {
            SubjectSearchParameters result = ContextManager.Current.SessionManager.UserPreference.SubjectFilter;
            // ProjectId is overwritten even when null. With a null projectId no stored search
            // preference is looked up, and the session filter is returned with only that change.
            result.ProjectId = projectId;
            if (projectId != null)
            {
                UserSearchPreference searchPreference = ServiceLocator<IUserServices>.Instance.GetSearchPreference(result.UserId, projectId.Value);
                if (searchPreference != null)
                {
                    result.FilterByVariableGroupId = searchPreference.VariableGroupId;
                    result.FilterByVariableId = searchPreference.VariableId;
                    result.FilterOperator = searchPreference.FilterOperator;
                    // The saved filter value is applied only when a search is being performed or
                    // the user chose to remember it. Otherwise FilterByValue keeps whatever the
                    // session filter already held.
                    if (result.PerformSearch || searchPreference.RememberVariableValue)
                    {
                        result.FilterByValue = searchPreference.VariableValue;
                    }
                    result.RememberVariableValue = searchPreference.RememberVariableValue;
                }
            }

            return result;
        }

        public void SetSubjectFilter(SubjectSearchParameters parameters)
        {
            // Without a ProjectId nothing is saved per project, but the parameters still replace
            // the session's subject filter and are persisted.
            if (parameters.ProjectId != null)
            {
                var userSearchPreference = new UserSearchPreference(parameters.UserId, parameters.ProjectId.Value, parameters.FilterByVariableGroupId, parameters.FilterByVariableId,
                                                                     parameters.FilterOperator, parameters.FilterByValue, parameters.RememberVariableValue);
                ServiceLocator<IUserServices>.Instance.SaveOrDeleteSearchPreference(userSearchPreference);
            }
            ContextManager.Current.SessionManager.UserPreference.SubjectFilter = parameters;
            ContextManager.Current.SessionManager.UserPreference.Preferences.PersistChanges();
        }

        #endregion
    }
}
