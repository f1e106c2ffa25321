/*
 * Serves user preferences by delegating to two data access classes. It also keeps the subject
 * search filter in step between the session's user preferences and the search preference saved per
 * user and project. GetSubjectFilter overlays the saved preference onto the session filter, and
 * SetSubjectFilter writes a filter back to both places.
 */
namespace CymeVik.Web.UI.Services
{
    using System.Collections.Generic;
    using CymeVik.Business.Subjects;
    using CymeVik.Business.UserNS;
    using CymeVik.Business.Users;
    using CymeVik.Data.Dao;
    using CymeVik.Business.Data.Dao.Users;
    using CymeVik.Business.Services;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Web.UI.Core;
    using UserPreferenceDAO = CymeVik.Data.Dao.UserPreferenceDAO;

    public class UserPreferenceServicesWeb : IUserPreferenceServices
    {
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
            UserPreferenceValue pref = new 
                UserPreferenceValue(customerId, userId, component, name, true);

            pref.Value = value;

            UserPreferenceDAO.Update(pref);
        }

        public void Update(ICollection<UserPreferenceValue> userPreferences)
        {
            UserPreferenceDAO.UpdateData(userPreferences);
        }

        public SubjectSearchParameters GetSubjectFilter(int? projectId)
        {
            var subjectFilter = Env.SessionManager.UserPreference.SubjectFilter;

            // The project id is set before the lookup, so the returned filter always carries the
            // requested project, including null.
            subjectFilter.ProjectId = projectId;

            // Without a project no saved search preference is looked up, and the session filter is
            // returned with only ProjectId changed.
            if(projectId != null)
            {
                var preference = ServiceLocator<IUserServices>.Instance.GetSearchPreference(subjectFilter.UserId,
                    (int)projectId);

                if (preference != null)
                {
                    subjectFilter.FilterByVariableGroupId = preference.VariableGroupId;
                    subjectFilter.FilterByVariableId = preference.VariableId;
                    subjectFilter.FilterOperator = preference.FilterOperator;

                    // The saved value is applied when the filter is already set to search or the
                    // user chose to remember it. Otherwise FilterByValue keeps its session value.
                    if (subjectFilter.PerformSearch || preference.RememberVariableValue)
                    {
                        subjectFilter.FilterByValue = preference.VariableValue;
                    }

                    subjectFilter.RememberVariableValue = preference.RememberVariableValue;
                }
            }

            return subjectFilter;
        }

        public void SetSubjectFilter(SubjectSearchParameters parameters)
        {
            // Saved search preferences are keyed by project, so a filter with no project is kept
            // only in the session.
            if (parameters.ProjectId != null)
            {
                var preference = new UserSearchPreference(parameters.UserId, (int)parameters.ProjectId, 
                    parameters.FilterByVariableGroupId, parameters.FilterByVariableId, parameters.FilterOperator,
                    parameters.FilterByValue, parameters.RememberVariableValue);

                ServiceLocator<IUserServices>.Instance.SaveOrDeleteSearchPreference(preference);
            }

			Env.SessionManager.UserPreference.SubjectFilter = parameters;
			// PersistChanges follows the assignment so that the updated filter is saved along with
			// the rest of the session's preferences.
			ContextManager.Current.SessionManager.UserPreference.Preferences.PersistChanges();
        }
    }
}
