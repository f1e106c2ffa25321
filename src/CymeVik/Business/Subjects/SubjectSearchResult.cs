/*
 * Represents one subject row in a search result, together with the per-interval encounter entries
 * attached to it. Customer and project names are not stored; each read fetches them from the cache
 * service through the service locator, using the stored ids. Equality and hashing look only at
 * SubjectId and ProjectId, so results for the same subject in the same project match in sets and
 * dictionaries whatever their other fields hold. The short constructor builds such a key-only
 * instance.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// SubjectId, CustomerId, ProjectId, ProjectSpecificId and SiteName are fixed at construction,
    /// while the rest can be changed later; SiteId is settable but SiteName does not follow it.
    /// </summary>
    [Serializable]
    public class SubjectSearchResult : IEquatable<SubjectSearchResult>
    {
        public int CustomerId { get; }

        public string CustomerName
        {
            get
            {
                // Looked up on every read through the service locator, so reading this needs a
                // configured factory and customer cache.
                var value = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(CustomerId);
                return value.CustomerName;
            }
        }

        public DataCompletionStatus DataCompletionStatus { get; set; }
        /// <summary>
        /// Neither constructor sets this, so it stays null until a caller assigns it.
        /// </summary>
        public int? DaysOverDue { get; set; }
        /// <summary>
        /// The full constructor starts this as an empty list, while the key-only constructor leaves
        /// it null.
        /// </summary>
        public List<SubjectSearchResultEncounterData> Encounters { get; set; }
        public DateTime? EnrollmentDate { get; set; }
        public bool HasPhoto { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int? ProjectId { get; }

        public string ProjectName
        {
            get
            {
                if (ProjectId.HasValue)
                {
                    // The cache is consulted only when a project id exists, so project-less
                    // results never touch the service locator here.
                    var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(ProjectId.Value);
                    return project.Name;
                }

                // Subjects outside any project report an empty name rather than null.
                return "";
            }
        }

        public string ProjectSpecificId { get; }
        public string ReferenceId { get; set; }
        public DateTime? ScreeningDate { get; set; }
        public int? SiteId { get; set; }
        public string SiteName { get; }
        public int SubjectId { get; }

        public SubjectSearchResult(
            int customerId,
            int subjectId,
            string referenceId,
            string firstName,
            string lastName,
            bool hasPhoto,
            int? projectId,
            string projectSpecificId,
            int? siteId,
            string siteName,
            DateTime? enrollmentDate,
            DateTime? screeningDate,
            DataCompletionStatus dataCompletionStatus)
        {
            CustomerId = customerId;
            SubjectId = subjectId;
            ReferenceId = referenceId;
            FirstName = firstName;
            LastName = lastName;
            HasPhoto = hasPhoto;
            ProjectId = projectId;
            ProjectSpecificId = projectSpecificId;
            SiteId = siteId;
            SiteName = siteName;
            EnrollmentDate = enrollmentDate;
            ScreeningDate = screeningDate;
            DataCompletionStatus = dataCompletionStatus;
            Encounters = new List<SubjectSearchResultEncounterData>();
        }

        /// <summary>
        /// Leaves names, encounters and the rest unset, with Encounters null; this form is meant
        /// for equality and hashing lookups by subject and project.
        /// </summary>
        public SubjectSearchResult(int subjectId, int? projectId)
        {
            SubjectId = subjectId;
            ProjectId = projectId;
        }

        public override bool Equals(object obj)
        {
            // Anything that is not a SubjectSearchResult becomes null through the cast, and the
            // typed Equals returns false for it.
            return Equals(obj as SubjectSearchResult);
        }

        public override int GetHashCode()
        {
            var hashCode = 17;
            // For SubjectId 2 and ProjectId 5 this gives 37*17 + 2*523 = 1675, then 37*1675 + 5 =
            // 61980.
            hashCode = 37 * hashCode + SubjectId * 523;
            // Precedence binds + before ??, so a null ProjectId makes the whole expression null
            // and the hash falls back to 0.
            hashCode = 37 * hashCode + ProjectId ?? 0;
            return hashCode;
        }

        /// <summary>
        /// Two results are equal when subject and project both match; a null project matches only
        /// another null project.
        /// </summary>
        public bool Equals(SubjectSearchResult other)
        {
            if (other == null)
            {
                return false;
            }
            if (SubjectId == other.SubjectId)
            {
                // Comparing the two nullable ints matches 5 with 5 and null with null, but not
                // null with any number.
                return ProjectId == other.ProjectId;
            }

            return false;
        }
    }

    /// <summary>
    /// Holds one interval's status for a subject; it does not override equality, so two instances
    /// compare by reference.
    /// </summary>
    [Serializable]
    public class SubjectSearchResultEncounterData
    {
        public int SubjectId { get; set; }
        public int? ProjectId { get; set; }
        public int IntervalId { get; set; }
        public int? EncounterId { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsSecondary { get; set; }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public DateTime? DueDate { get; set; }
        public int? DaysOverDue { get; set; }
        public string IntervalName { get; set; }

        public SubjectSearchResultEncounterData(
            int subjectId, 
            int? projectId, 
            int intervalId,
            int? encounterId,
            bool isPrimary, 
            bool isSecondary, 
            DataCompletionStatus dataCompletionStatus, 
            DateTime? dueDate, 
            int? daysOverDue,
            string intervalName)
        {
            // SubjectId and ProjectId are stored here as given, and nothing checks that they match
            // the SubjectSearchResult whose Encounters list holds this entry.
            SubjectId = subjectId;
            ProjectId = projectId;
            IntervalId = intervalId;
            EncounterId = encounterId;
            IsPrimary = isPrimary;
            IsSecondary = isSecondary;
            DataCompletionStatus = dataCompletionStatus;
            DueDate = dueDate;
            DaysOverDue = daysOverDue;
            IntervalName = intervalName;
        }
    }
}
