/*
 * Gives typed access to one user's stored preferences, each kept as a string under a dotted name
 * in an IUserPreferences store. GetValue and SetValue do the conversion. Dates use DateUtils'
 * neutral format, and other types go through TypeConvert on read and Convert.ToString on write.
 * SubjectFilter and TaskFilter spread one object over several keys, and SubjectMru keeps a
 * comma-separated list of up to ten reference ids. Every getter builds a fresh value, so a change
 * to a returned object is stored only when it is assigned back through the setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Subjects;
using CymeVik.Business.Tasks;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Core
{
    public class UserPreference
    {
        private readonly IUserPreferences _userPreferences;

        /// <summary>
        /// Reading needs an authorization context from SessionManager, because the filter is built
        /// from the current LoginResult.
        /// </summary>
        public SubjectSearchParameters SubjectFilter
        {
            get
            {
                return new SubjectSearchParameters(new SessionManager().AuthorizationContext.LoginResult)
                {
                    OnlyShowDueSubjects = GetValue("SubjectFilter.OnlyShowDueSubjects",false),
                    ReferenceId = GetValue("SubjectFilter.ReferenceId",""),
                    ProjectSpecificId = GetValue("SubjectFilter.ProjectSpecificId",""),
                    FirstName = GetValue("SubjectFilter.FirstName",""),
                    LastName = GetValue("SubjectFilter.LastName",""),
                    FromEnrollmentDate = GetValue<DateTime?>("SubjectFilter.FromEnrollmentDate",null),
                    ToEnrollmentDate = GetValue<DateTime?>("SubjectFilter.ToEnrollmentDate",null)
                };
            }
            set
            {
                SetValue("SubjectFilter.OnlyShowDueSubjects", value.OnlyShowDueSubjects);
                SetValue("SubjectFilter.ReferenceId", value.ReferenceId);
                SetValue("SubjectFilter.ProjectSpecificId", value.ProjectSpecificId);
                SetValue("SubjectFilter.FirstName", value.FirstName);
                SetValue("SubjectFilter.LastName", value.LastName);
                SetValue("SubjectFilter.FromEnrollmentDate", value.FromEnrollmentDate);
                SetValue("SubjectFilter.ToEnrollmentDate", value.ToEnrollmentDate);
            }
        }

        public bool AllProjects
        {
            get { return GetValue("Current.AllProjects",false); }
            set { SetValue("Current.AllProjects", value); }
        }

        public string DateFormat
        {
            get { return GetValue<string>("Current.DateFormat", null); }
            set { SetValue("Current.DateFormat", value); }
        }

        public string Language
        {
            get { return GetValue<string>("Current.Language", null); }
            set { SetValue("Current.Language", value); }
        }

        public int NumberOfItemsPerPage
        {
            get { return GetValue("Current.NumberOfItemsPerPage", 20); }
            set { SetValue("Current.NumberOfItemsPerPage", value); }
        }

        /// <summary>
        /// Stored by Id, with Small's Id as the default when nothing is stored.
        /// </summary>
        public PageResolution PageResolution
        {
            get
            {
                var pageResolutionId = GetValue("Current.PageResolution", PageResolution.Small.Id);
                return PageResolution.FromId(pageResolutionId);
            }

            set { SetValue("Current.PageResolution", value.Id); }
        }

        /// <summary>
        /// A null id is stored as an empty string, because Convert.ToString returns an empty string
        /// for null.
        /// </summary>
        public int? ProjectId
        {
            get { return GetValue<int?>("Current.ProjectId", null); }
            set { SetValue("Current.ProjectId", value); }
        }

        public bool ShowVariableActionsMenu
        {
            get { return GetValue("ShowVariableActionsMenu",true); }
            set { SetValue("ShowVariableActionsMenu", value); }
        }

        public bool ShowWelcomeScreen
        {
            get { return GetValue("ShowWelcomeScreen", true); }
            set { SetValue("ShowWelcomeScreen", value); }
        }

        /// <summary>
        /// On read, a missing FromDate gives the current time. A FromDate saved as null is stored
        /// as null, so it also reads back as the current time.
        /// </summary>
        public TaskFilter TaskFilter
        {
            get
            {
                return new TaskFilter()
                {
                    AssignedToUserId = GetValue<int?>("TaskFilter.AssignedTo",null),
                    DateRangeType = GetValue("TaskFilter.DateRangeType",TaskFilterDateRangeType.OnOrAfter),
                    FromDate = GetValue("TaskFilter.FromDate",(DateTime?)DateTime.Now),
                    ToDate = GetValue<DateTime?>("TaskFilter.ToDate",null),
                    Status = GetValue("TaskFilter.Status", TaskStatus.None)
                };
            }
            set
            {
                SetValue("TaskFilter.AssignedTo", value.AssignedToUserId);
                SetValue("TaskFilter.DateRangeType", value.DateRangeType);
                SetValue("TaskFilter.FromDate", value.FromDate);
                SetValue("TaskFilter.ToDate", value.ToDate);
                SetValue("TaskFilter.Status", value.Status);
                SetValue("TaskFilter.AssignedTo", value.AssignedToUserId);
            }
        }

        /// <summary>
        /// A comma inside a reference id would split it into two entries when the list is read
        /// back.
        /// </summary>
        public List<string> SubjectMru
        {
            get { return StringUtils.GetListFromDelimiter(GetValue("Home.SubjectMru", ""), ",").Cast<string>().ToList(); }
            set
            {
                string val = StringUtils.GetDelimitedString(value, ",");
                SetValue("Home.SubjectMru", val);
            }
        }

        internal IUserPreferences Preferences
        {
            get { return _userPreferences; }
        }

        /// <summary>
        /// Moves the id to the front and keeps the ten newest. For example, ten stored ids plus a
        /// new one gives eleven, and the oldest is dropped.
        /// </summary>
        public void AddReferenceIdToSubjectMru(string referenceId)
        {
            var mostRecentlyUsedSubjects = SubjectMru.ToList();
            if (mostRecentlyUsedSubjects.Contains(referenceId))
            {
                mostRecentlyUsedSubjects.Remove(referenceId);
            }

            mostRecentlyUsedSubjects.Insert(0,referenceId);
            while (mostRecentlyUsedSubjects.Count > 10)
            {
                mostRecentlyUsedSubjects.RemoveAt(mostRecentlyUsedSubjects.Count-1);
            }

            SubjectMru = mostRecentlyUsedSubjects;
        }

        /// <summary>
        /// For DateTime? a missing value gives defaultValue, and an unparsable one gives null. For
        /// DateTime a parse failure gives the current time, and defaultValue is not used.
        /// </summary>
        public T GetValue<T>(string preferenceName, T defaultValue)
        {
            var pref = GetPreference(preferenceName);
            string prefValue = pref.Value;
            var type = typeof(T);
            T returnValue;
            if (type == typeof(DateTime?) || type == typeof(DateTime))
            {
                // A missing nullable date returns defaultValue.
                if (prefValue == null && type == typeof(DateTime?))
                {
                    return defaultValue;
                }
                try
                {
                    returnValue = (T)(object)DateUtils.ParseNeutralDateTime(prefValue);
                }
                catch
                {
                    // Casting null through object to T is valid only because T is DateTime? here.
                    returnValue = (type == typeof(DateTime?)) ? (T)(object)null : (T)(object)DateTime.Now;
                }
            }
            else
            {
                // All non-date types, including enums and nullable ints, rely on
                // TypeConvert.ChangeType to parse the text or fall back to defaultValue.
                return TypeConvert.ChangeType(prefValue, defaultValue);
            }
            return returnValue;
        }

        public void RemoveReferenceIdFromSubjectMru(string referenceId)
        {
            var mostRecentlyUsedSubjects = SubjectMru.ToList();
            if (mostRecentlyUsedSubjects.Contains(referenceId))
            {
                mostRecentlyUsedSubjects.Remove(referenceId);
            }

            SubjectMru = mostRecentlyUsedSubjects;
        }

        /// <summary>
        /// Writes straight into the preference object returned by the store. Dates are stored in
        /// the neutral format so that GetValue can parse them back.
        /// </summary>
        public void SetValue<T>(string preferenceName, T value)
        {
            var pref = GetPreference(preferenceName);
            Type type = typeof (T);

            if (type == typeof(DateTime?) || type == typeof(DateTime))
            {
                // A null DateTime? clears the stored value, which later reads treat as missing.
                if (value == null &&type==typeof(DateTime?))
                {
                    pref.Value = null;
                }
                else
                {
                    pref.Value = DateUtils.GetNeutralDateTime((DateTime)(object)value);
                }
            }
            else
            {
                pref.Value = Convert.ToString(value);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can wrap a preference store.
        /// </summary>
        internal UserPreference(IUserPreferences userPreferences)
        {
            _userPreferences = userPreferences;
        }

        private IUserPreference GetPreference(string name)
        {
            return Preferences.GetUserPreference(name);
        }
    }
}
