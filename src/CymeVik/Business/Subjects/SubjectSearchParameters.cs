/*
 * Holds the criteria of a subject search and turns them into the form the query layer uses.
 * Assigning either "to" date moves it to one second before the next day. PrepareForSearch returns
 * a copy whose text fields are turned into LIKE patterns. SetRoleRelatedProperties fills the
 * name-visibility and primary/secondary data flags from the caller's role assignments and from
 * cached customer and project settings. Clone copies fields member-wise, so copies keep the
 * adjusted dates without adjusting them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;

namespace CymeVik.Business.Subjects
{
    [Serializable]
    public class SubjectSearchParameters
    {
        public int CustomerId { get; set; }
        public DateTime? EnrollmentDateFrom { get; set; }
        private DateTime? _enrollmentDateTo;
        public DateTime? EnrollmentDateTo
        {
            get { return _enrollmentDateTo; }
            // Every assignment adjusts the value again, so writing the getter's result back moves
            // the bound forward by another day less one second.
            set { _enrollmentDateTo = FixToDate(value); }
        }

        public string FilterByValue { get; set; }
        public int? FilterByVariableGroupId { get; set; }
        public int? FilterByVariableId { get; set; }
        public SearchFilterOperator FilterOperator { get; set; }
        public string FirstName { get; set; }

        public bool IncludePrimaryData { get; set; }
        public bool IncludeSecondaryData { get; set; }
        public string LastName { get; set; }
        public bool PerformSearch { get; set; }
        public int? ProjectId { get; set; }
        public string ProjectSpecificId { get; set; }
        public string ReferenceId { get; set; }
        public bool RememberVariableValue { get; set; }
        /// <summary>
        /// Read-only mirror of ShowDetails, with no field of its own.
        /// </summary>
        public bool ReturnEncounters
        {
            get { return ShowDetails; }
        }
        public DateTime? ScreeningDateFrom { get; set; }
        private DateTime? _screeningDateTo;
        public DateTime? ScreeningDateTo
        {
            get { return _screeningDateTo; }
            set { _screeningDateTo = FixToDate(value); }
        }

        public SubjectSearchType SearchType { get; set; }
        public bool ShowAdvanced { get; set; }
        public bool ShowDetails { get; set; }
        public bool ShowNamesForSubjectsNotInAnyProject { get; set; }
        public int? SiteId { get; set; }
        public int UserId { get; set; }

        public SubjectSearchParameters()
        {
        }

        public SubjectSearchParameters(int customerId, int userId)
        {
            CustomerId = customerId;
            UserId = userId;
        }

        public void Clear()
        {
            // Resets only the basic criteria; CustomerId, UserId, the variable filter fields and
            // the role-related flags keep their values.
            SearchType = SubjectSearchType.All;
            ProjectId = null;
            ReferenceId = "";
            ProjectSpecificId = "";
            LastName = "";
            FirstName = "";
            ScreeningDateFrom = null;
            ScreeningDateTo = null;
            EnrollmentDateFrom = null;
            EnrollmentDateTo = null;
            ShowDetails = false;
        }

        public SubjectSearchParameters Clone()
        {
            return (SubjectSearchParameters) MemberwiseClone();
        }

        internal static DateTime? FixToDate(DateTime? value)
        {
            // Example: midnight at the start of a day becomes 23:59:59 of that same day, so an
            // inclusive "to" bound covers the whole day. A value of 10:00 would become 09:59:59 on
            // the next day.
            if (value.HasValue)
            {
                var result = value.Value.AddDays(1);
                return result.AddSeconds(-1); // remove one second off the next day
            }

            return null;
        }

        internal static SubjectSearchParameters PrepareForSearch(SubjectSearchParameters obj)
        {
            // Works on a clone, so the caller's object keeps the text as entered.
            var result = obj.Clone();
            // ReferenceId and the name fields get a trailing "*" before conversion, so "Smi"
            // becomes "Smi%", and null or empty becomes "%", which matches any value.
            result.ReferenceId = PrepareWildcardFilter(result.ReferenceId);
            result.ProjectSpecificId = PrepareWildcardFilter(result.ProjectSpecificId);
            result.FirstName = PrepareWildcardFilter(result.FirstName);
            result.LastName = PrepareWildcardFilter(result.LastName);
            // FilterByValue gets no trailing wildcard, so it matches by pattern only where "*" or
            // "?" was typed.
            result.FilterByValue = PrepareFilter(result.FilterByValue);

            // An empty value with any operator other than IsNull or IsNotNull clears the variable
            // filter, because only those two operators work without a value.
            if (string.IsNullOrEmpty(result.FilterByValue) && result.FilterOperator != SearchFilterOperator.IsNotNull && result.FilterOperator != SearchFilterOperator.IsNull)
            {
                result.FilterByValue = null;
                result.FilterByVariableId = null;
                result.FilterOperator = SearchFilterOperator.NotSet;
            }
            return result;
        }

        private static bool DoesAnyProjectShowName(IEnumerable<UserRoleAssignment> roles)
        {
            // A role assignment with no project id is looked up in the cache as project 0.
            return GetProjectListByRole(roles, UserRole.SubjectManagement).Select(p => ProjectValueCache.GetValue(p.ProjectId.GetValueOrDefault())).Any(projectValue => projectValue.IsSubjectNameShown);
        }

        private static IEnumerable<UserRoleAssignment> GetProjectListByRole(IEnumerable<UserRoleAssignment> projectRoles, UserRole role)
        {
            // Asking for SubjectManagement also accepts SubjectManagementSecondary assignments;
            // any other role matches only itself.
            return projectRoles.Where(r => (role == UserRole.SubjectManagement && r.Role == UserRole.SubjectManagementSecondary) || r.Role == role);
        }

        private static string PrepareFilter(string value)
        {
            if (string.IsNullOrEmpty(value)) { return value; }

            // Order matters: literal "%" and "_" are escaped with "~" first, and only then are "*"
            // and "?" turned into "%" and "_", so the new wildcards are not escaped. Example:
            // "A_1*" becomes "A~_1%".
            return value.Replace("%", "~%").Replace("_", "~_").Replace("*", "%").Replace("?", "_");
        }

        private static string PrepareWildcardFilter(string value)
        {
            return PrepareFilter(StringUtils.EnsureEndsWith(value ?? "", ("*")));
        }

        public void SetRoleRelatedProperties(int customerId, IEnumerable<UserRoleAssignment> roles)
        {
            var customer = CustomerCache.GetValue(customerId);
            // When the customer hides inaccessible universal variables, names of subjects in no
            // project stay hidden whatever the roles allow. The lookup uses the customerId
            // argument, not the CustomerId property.
            if (customer.HideInaccessibleUniversalVariables)
                ShowNamesForSubjectsNotInAnyProject = false;
            else
                ShowNamesForSubjectsNotInAnyProject = DoesAnyProjectShowName(roles);

            // Both flags start false, and the loop below can only switch them on.
            IncludePrimaryData = false;
            IncludeSecondaryData = false;
            foreach (var role in roles)
            {
                // Nullable comparison: when ProjectId is null, only role assignments that also
                // have no project id match.
                if (role.ProjectId == ProjectId)
                {
                    if (role.Role == UserRole.SubjectManagement || role.Role == UserRole.SubjectManagementReader)
                        IncludePrimaryData = true;
                    if (role.Role == UserRole.SubjectManagementSecondary)
                        IncludeSecondaryData = true;
                }
            }
        }
    }
}
