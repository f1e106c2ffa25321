/*
 * Reads and writes one user's preferences through two stores. Most properties go through GetValue
 * and SetValue, which act on the IUserPreference object that the wrapped IUserPreferences returns
 * for a name. NumberOfItemsPerPage, ProjectId and the recent-subjects list instead call
 * IUserPreferenceServices directly, with the wrapped object's CustomerId and UserId. GetValue and
 * SetValue convert between typed values and stored text, with dates held in a neutral string form
 * and booleans in BooleanValue. The recent-subjects list is kept as JSON, and each change reads,
 * rebuilds and rewrites the whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// This class is a wrapper around the UserPreferences class and I will
    /// dump all UserPreferences related here. The abstraction around what the
    /// components do while storing this information might change later on. This
    /// object's interface should stay consistent while not altering how other
    /// components use it 
    /// </summary>
    public class UserPreference
    {
        /// <summary>
        /// The wrapped preference set; it supplies the per-name IUserPreference objects and the
        /// CustomerId and UserId passed to every service call in this class.
        /// </summary>
        private readonly IUserPreferences _userPreferences;

        #region Subject Filter

        public SubjectSearchParameters SubjectFilter
        {
            get
            {
                // The search parameters take customer and user ids from CymeVikPrincipal.Current
                // rather than from Preferences.
                var user = CymeVikPrincipal.Current;
                // Text fields bind to the non-generic string overload, so an empty stored value
                // yields the empty-string default; unset dates and site id fall back to null, the
                // search type to All and the flags to false.
                return new SubjectSearchParameters(user.Session.CustomerId, user.UserId)
                    {
                        ReferenceId = GetValue(UserPreferenceIds.SubjectFilterReferenceId, ""),
                        ProjectSpecificId = GetValue(UserPreferenceIds.SubjectFilterProjectSpecificId, ""),
                        FirstName = GetValue(UserPreferenceIds.SubjectFilterFirstName, ""),
                        LastName = GetValue(UserPreferenceIds.SubjectFilterLastName, ""),
                        ScreeningDateFrom = GetValue(UserPreferenceIds.SubjectFilterFromScreeningDate, (DateTime?) null),
                        ScreeningDateTo = GetValue(UserPreferenceIds.SubjectFilterToScreeningDate, (DateTime?) null),
                        EnrollmentDateFrom = GetValue(UserPreferenceIds.SubjectFilterFromEnrollmentDate, (DateTime?) null),
                        EnrollmentDateTo = GetValue(UserPreferenceIds.SubjectFilterToEnrollmentDate, (DateTime?) null),
                        SiteId = GetValue(UserPreferenceIds.SubjectFilterSiteId, (int?) null),
                        SearchType = GetValue(UserPreferenceIds.SubjectFilterSubjectSearchType, SubjectSearchType.All),
                        ShowDetails = GetValue(UserPreferenceIds.SubjectFilterShowDetails, false),
                        PerformSearch = GetValue(UserPreferenceIds.SubjectFilterPerformSearch, false),
                        ShowAdvanced = GetValue(UserPreferenceIds.SubjectFilterShowAdvanced, false)
                    };
            }
            set
            {
                // A null text field or SiteId is stored as an empty string, because SetValue
                // passes non-date, non-bool values through Convert.ToString.
                SetValue(UserPreferenceIds.SubjectFilterReferenceId, value.ReferenceId);
                SetValue(UserPreferenceIds.SubjectFilterProjectSpecificId, value.ProjectSpecificId);
                SetValue(UserPreferenceIds.SubjectFilterFirstName, value.FirstName);
                SetValue(UserPreferenceIds.SubjectFilterLastName, value.LastName);
                // The date bounds take the nullable-date branch of SetValue, so a null bound sets
                // the stored value to null rather than to text.
                SetValue(UserPreferenceIds.SubjectFilterFromScreeningDate, value.ScreeningDateFrom);
                SetValue(UserPreferenceIds.SubjectFilterToScreeningDate, value.ScreeningDateTo);
                SetValue(UserPreferenceIds.SubjectFilterFromEnrollmentDate, value.EnrollmentDateFrom);
                SetValue(UserPreferenceIds.SubjectFilterToEnrollmentDate, value.EnrollmentDateTo);
                SetValue(UserPreferenceIds.SubjectFilterSiteId, value.SiteId);
                SetValue(UserPreferenceIds.SubjectFilterSubjectSearchType, value.SearchType);
                SetValue(UserPreferenceIds.SubjectFilterShowDetails, value.ShowDetails);
                SetValue(UserPreferenceIds.SubjectFilterPerformSearch, value.PerformSearch);
                SetValue(UserPreferenceIds.SubjectFilterShowAdvanced, value.ShowAdvanced);
            }
        }

        #endregion Subject Filter

        public bool AllProjects
        {
            get { return GetValue(UserPreferenceIds.AllProjects, false); }
            set { SetValue(UserPreferenceIds.AllProjects, value); }
        }

        public string DateFormat
        {
            get { return GetValue(UserPreferenceIds.DateFormat, (string) null); }
            set { SetValue(UserPreferenceIds.DateFormat, value); }
        }

        public string Language
        {
            get { return GetValue(UserPreferenceIds.Language, (string) null); }
            set { SetValue(UserPreferenceIds.Language, value); }
        }

        public int NumberOfItemsPerPage
        {
            // Read through the service, not the per-name preference set; a missing, empty or
            // non-integer value such as "abc" yields 20.
            get { return GetIntValueFromDatabase(UserPreferenceIds.NumberOfItemsPerPage) ?? 20; } // default to 20 items per page if no preference set
            set
            {
                // Stored as a plain decimal string (50 becomes "50"), which
                // GetIntValueFromDatabase parses back.
                var preferenceValue = value.ToString();
                SetValueInDatabase(UserPreferenceIds.NumberOfItemsPerPage, preferenceValue);
            }
        }

        public PageResolution PageResolution
        {
            get
            {
                // Uses a literal name with no constant in UserPreferenceIds and stores the
                // resolution's Id, with Small's Id as the default handed to GetValue.
                var pageResolutionId = GetValue("Current.PageResolution", PageResolution.Small.Id);
                return PageResolution.FromId(pageResolutionId);
            }

            set { SetValue("Current.PageResolution", value.Id); }
        }

        public int? ProjectId
        {
            get { return GetIntValueFromDatabase(UserPreferenceIds.ProjectId); }
            set
            {
                // A null project passes null to the service instead of an empty string.
                var preferenceValue = value.HasValue ? value.Value.ToString() : null;
                SetValueInDatabase(UserPreferenceIds.ProjectId, preferenceValue);
            }
        }

        public bool ShowDataCompletionStatusMeaningDialog
        {
            get { return GetValue(UserPreferenceIds.ShowDataCompletionStatusMeaningDialog, false); }
            set
            {
                // Turning the flag off writes an empty string through the text path of SetValue,
                // while turning it on sets BooleanValue, so the two states go to different fields
                // of the preference.
                if(value == false)
                {
                    SetValue(UserPreferenceIds.ShowDataCompletionStatusMeaningDialog, "");
                }
                else
                {
                    SetValue(UserPreferenceIds.ShowDataCompletionStatusMeaningDialog, true);
                }
            }
        }

        public bool ShowVariableActionsMenu
        {
            get { return GetValue(UserPreferenceIds.ShowVariableActionsMenu, false); }
            set
            {
                SetValue(UserPreferenceIds.ShowVariableActionsMenu, value);
            }
        }

        public bool ShowWelcomeScreen
        {
            get { return GetValue(UserPreferenceIds.ShowWelcomeScreen, false); }
            set
            {
                SetValue(UserPreferenceIds.ShowWelcomeScreen, value);
            }
        }

        public class SubjectMruObject
        {
            public int Id { get; set; }
            public string ReferenceId { get; set; }
        }

        public List<SubjectMruObject> SubjectMru
        {
            get
            {
                // The list is found by a component and name pair, so it goes around both GetValue
                // and GetValueFromDatabase, which passes a null component.
                var value = ServiceLocator<IUserPreferenceServices>.Instance.Get(Preferences.CustomerId, Preferences.UserId, UserPreferenceIds.SubjectMruComponent, UserPreferenceIds.SubjectMruName);
                
                return value != null ? ConvertJsonToMruObjects(value.Value).ToList() : new List<SubjectMruObject>();
            }
        }

        private static IEnumerable<SubjectMruObject> ConvertJsonToMruObjects(string json)
        {
            // Null or empty JSON gives an empty list without attempting to parse.
            if (string.IsNullOrEmpty(json)) return new List<SubjectMruObject>();

            try
            {
                return JsonUtils.FromJson<IList<SubjectMruObject>>(json);
            }
            catch
            {
                // if there's an exception, that's fine we'll store the most recently used JSON as a proper format
                
                return new List<SubjectMruObject>();
            }
        }

        public void AddReferenceIdToSubjectMru(string referenceId)
        {
            var userPreferenceServices = ServiceLocator<IUserPreferenceServices>.Instance;

            var existingJson = userPreferenceServices.Get(Preferences.CustomerId, Preferences.UserId, UserPreferenceIds.SubjectMruComponent, UserPreferenceIds.SubjectMruName);
            var existingItems = existingJson != null ? ConvertJsonToMruObjects(existingJson.Value) : new List<SubjectMruObject>();

            var items = new List<SubjectMruObject>();

            // the most recently used subjectId will be the first one in our list
            var subjectId = ServiceLocator<ISubjectServices>.Instance.GetSubjectIdFromReferenceId(Preferences.CustomerId, referenceId, null);
            // If the lookup returns null, GetValueOrDefault gives the new entry Id 0.
            items.Add(new SubjectMruObject {Id = subjectId.GetValueOrDefault(), ReferenceId = referenceId});

            // then we take the existing items and filter out anything with the same reference ID
            foreach(var item in existingItems)
            {
                // Older entries with the same reference id are skipped, so the added reference
                // appears once, at the front.
                if (item.ReferenceId != referenceId)
                {
                    items.Add(item);
                    // The count is checked after each add, so the list never exceeds ten entries
                    // including the new front one.
                    if (items.Count >= 10) break;
                }
            }

            var json = JsonUtils.ToJson(items);

            userPreferenceServices.Update(Preferences.CustomerId, Preferences.UserId, UserPreferenceIds.SubjectMruComponent, UserPreferenceIds.SubjectMruName, json);
        }

        /// <summary>
        /// Drops every entry with the given reference id and keeps the rest in their order, with no
        /// size limit; the list is rewritten even when nothing matched.
        /// </summary>
        public void RemoveReferenceIdFromSubjectMru(string referenceId)
        {
            var userPreferenceServices = ServiceLocator<IUserPreferenceServices>.Instance;

            var existingJson = userPreferenceServices.Get(Preferences.CustomerId, Preferences.UserId, UserPreferenceIds.SubjectMruComponent, UserPreferenceIds.SubjectMruName);
            var existingItems = existingJson != null ? ConvertJsonToMruObjects(existingJson.Value) : new List<SubjectMruObject>();

            var items = new List<SubjectMruObject>();

            foreach (var item in existingItems)
            {
                if (item.ReferenceId != referenceId)
                {
                    items.Add(item);
                }
            }

            var json = JsonUtils.ToJson(items);
            userPreferenceServices.Update(Preferences.CustomerId, Preferences.UserId, UserPreferenceIds.SubjectMruComponent, UserPreferenceIds.SubjectMruName, json);
        }

        /// <summary>
        /// The supplied preference set is kept as given and used by every member.
        /// </summary>
        public UserPreference(IUserPreferences userPreferences)
        {
            _userPreferences = userPreferences;
        }

        public IUserPreferences Preferences
        {
            get { return _userPreferences; }
        }

        /// <summary>
        /// Chosen over the generic overload when both arguments are strings, so DateFormat and
        /// Language, which pass a null string default, get null back for a missing or empty value.
        /// </summary>
        public string GetValue(string preferenceName, string defaultValue)
        {
            var value = GetPreference(preferenceName).Value;
            return !string.IsNullOrEmpty(value) ? value : defaultValue;
        }

        public T GetValue<T>(string preferenceName, T defaultValue)
        {
            var value = GetPreference(preferenceName).Value;

            var type = typeof (T);
            var neutralDateType = typeof (DateTime?);

            // The date branch never consults defaultValue: a missing value gives null for
            // DateTime?, and a failed parse gives null for DateTime? or DateTime.Now for DateTime.
            if (type == neutralDateType || type == typeof (DateTime))
            {
                // If the type of the expected return value is a date
                if(value == null)
                {
                    // and if the value  is null, that is if this user preference wasn't yet stored
                    if(type == neutralDateType)
                    {
                        // must return null for nullable date types...
                        return (T) (object) null;
                    }
                }

                T result;
                try
                {
                    result = (T)(object) DateUtils.ParseNeutralDateTime(value);
                }
                catch
                {
                    result = type == neutralDateType ? (T) (object) null : (T)(object) DateTime.Now;
                }

                return result;
            }
            
            // A null default is not a string, so it falls through to TypeConvert; calls with two
            // string arguments never get here because they bind to the non-generic overload.
            if (defaultValue is string)
            {
                return (T) (object) (string.IsNullOrEmpty(value) ? defaultValue.ToString() : value);
            }

            // convert the stored value to the requested type
            return TypeConvert.ChangeType(value, defaultValue);
        }

        /// <summary>
        /// Writes a typed value onto the named preference object. Dates become neutral text,
        /// booleans go to BooleanValue, and everything else becomes text via Convert.ToString,
        /// which turns null into an empty string; an empty name makes the call do nothing.
        /// </summary>
        public void SetValue<T>(string preferenceName, T value)
        {
            if (string.IsNullOrEmpty(preferenceName)) return;

            var prefs = GetPreference(preferenceName);
            var type = typeof (T);
            var neutralDateType = typeof (DateTime?);

            if (type == neutralDateType || type == typeof (DateTime))
            {
                // If the type of the value is a date
                if (value == null)
                {
                    // and if the value is null
                    if (type == neutralDateType)
                    {
                        // must store null for nullable date types...
                        prefs.Value = null;
                        return;
                    }
                }

                // Only a real date reaches this cast, since DateTime cannot be null and a null
                // DateTime? returned above.
                prefs.Value = DateUtils.GetNeutralDateTime((DateTime) (object) value);
            }
            else if (type == typeof (bool))
            {
                prefs.BooleanValue = (bool)(object)value;
            }
            else
            {
                prefs.Value = Convert.ToString(value);
            }

        }

        #region Private Methods

        private IUserPreference GetPreference(string name)
        {
            return Preferences.GetUserPreference(name);
        }

        private string GetValueFromDatabase(string preferenceName)
        {
            // Uses a null component, unlike the recent-subjects list; a missing record yields null
            // through the null-conditional access.
            return ServiceLocator<IUserPreferenceServices>.Instance.Get(Preferences.CustomerId, Preferences.UserId, null, preferenceName)?.Value;
        }

        private int? GetIntValueFromDatabase(string preferenceName)
        {
            var valueString = GetValueFromDatabase(preferenceName);
            if (string.IsNullOrEmpty(valueString))
            {
                return null;
            }
            else
            {
                int parsedValue;
                // Text that int.TryParse rejects, such as "12a" or a number beyond int range, is
                // treated the same as no preference.
                if (int.TryParse(valueString, out parsedValue))
                {
                    return parsedValue;
                }
                else
                {
                    return null;
                }
            }
        }

        private void SetValueInDatabase(string preferenceName, string value)
        {
            // Writes with the same null component that GetValueFromDatabase reads with, so the two
            // stay paired.
            ServiceLocator<IUserPreferenceServices>.Instance.Update(Preferences.CustomerId, Preferences.UserId, null, preferenceName, value);
        }

        #endregion
    }
}
