using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.App._mvc.Models.Subjects
{
    /// <summary>
    /// Params to use for a quick search.  Quick Project Specific Id Search
    /// </summary>
    public class QuickProjectSpecificIdSearchModel
    {
        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        /// <value>The project id.</value>
        [ScaffoldColumn(false)]
        public EncryptedValue<int> ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the project specific id.
        /// </summary>
        /// <value>The project specific id.</value>
        [Required]
        [StringLength(80)]
        public string ProjectSpecificId { get; set; }
    }

    /// <summary>
    /// The processes posted search results from the quick search 
    /// </summary>
    public class QuickSearchModel : IValidatableObject
    {
        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>The command.</value>
        [ScaffoldColumn(false)]
        public string Command { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is project specific id search.
        /// </summary>
        /// <value><c>true</c> if this instance is project specific id search; otherwise, <c>false</c>.</value>
        public bool IsProjectSpecificIdSearch
        {
            // The comparison is exact and case-sensitive, so "projectspecificid" matches neither
            // search.
            get { return Command == "ProjectSpecificId"; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is reference id search.
        /// </summary>
        /// <value><c>true</c> if this instance is reference id search; otherwise, <c>false</c>.</value>
        public bool IsReferenceIdSearch
        {
            get { return Command == "ReferenceId"; }
        }

        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        /// <value>The project id.</value>
        [ScaffoldColumn(false)]
        public EncryptedValue<int>? ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the project specific id.
        /// </summary>
        /// <value>The project specific id.</value>
        [StringLength(80)]
        public String ProjectSpecificId { get; set; }

        /// <summary>
        /// Gets or sets the reference id.
        /// </summary>
        /// <value>The reference id.</value>
        [StringLength(80)]
        public string ReferenceId { get; set; }

        /// <summary>
        /// Checks run only for the command that was posted. A null or empty Command passes with no
        /// results.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Gives member names for ValidationResult so each error is tied to the field that
            // caused it.
            ReflectionHelper<QuickSearchModel> helper = new ReflectionHelper<QuickSearchModel>();

            if (IsReferenceIdSearch)
            {
                if (string.IsNullOrEmpty(ReferenceId))
                    yield return new ValidationResult(
                        Resources.Page.Subject_QuickSearch_ReferenceIdRequired,
                        new[] { helper.PropertyName(t => t.ReferenceId) });
            }
            else if (IsProjectSpecificIdSearch)
            {
                // A project-specific id has no meaning without a project, so a missing ProjectId
                // is treated as a broken request and throws, rather than being shown as a field
                // error.
                if (!ProjectId.HasValue)
                    throw new Exception("ProjectID is null.");

                if (string.IsNullOrEmpty(ProjectSpecificId))
                    yield return new ValidationResult(
                        Resources.Page.Subject_QuickSearch_ProjectSpecificIdRequired,
                        new[] { helper.PropertyName(t => t.ProjectSpecificId) });
            }
            else if (!string.IsNullOrEmpty(Command))
            {
                // Any Command other than "ReferenceId" or "ProjectSpecificId" throws instead of
                // returning a validation result.
                throw new Exception("Invalid Command: " + Command);
            }
        }
    }

    /// <summary>
    /// Recent subjects that the authenticated user has viewed.
    /// </summary>
    public class RecentSubjectsModel
    {
        /// <summary>
        /// Gets or sets the reference ids.
        /// </summary>
        /// <value>The reference ids.</value>
        public IList<string> ReferenceIds { get; private set; }

        /// <summary>
        /// The list is stored by reference, so later changes to it show through this model.
        /// </summary>
        public RecentSubjectsModel(IList<string> referenceIds)
        {
            ReferenceIds = referenceIds;
        }
    }

    /// <summary>
    /// Parameters to use for a quick search.  Quick Reference Id Search
    /// </summary>
    public class QuickReferenceIdSearchModel
    {
        /// <summary>
        /// Gets or sets the reference id.
        /// </summary>
        /// <value>The reference id.</value>
        [Required]
        [StringLength(80)]
        public string ReferenceId { get; set; }
    }

    /// <summary>
    /// Search parameters of a subject search.
    /// </summary>
    public class SubjectSearchModel
    {
        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        public SubjectSearchParameters Parameters { get; set; }

        /// <summary>
        /// Wraps the parameters so the view gets one model object. The value may be null.
        /// </summary>
        public SubjectSearchModel(SubjectSearchParameters parameters)
        {
            Parameters = parameters;
        }
    }

    /// <summary>
    /// Result of a subject search query
    /// </summary>
    public class SubjectSearchResult
    {
        #region Properties
        //Generic Search Result
        /// <summary>
        /// Gets or sets the subject id.
        /// </summary>
        /// <value>The subject id.</value>
        public EncryptedValue<int> SubjectId { get; set; }

        /// <summary>
        /// Gets or sets the reference id.
        /// </summary>
        /// <value>The reference id.</value>
        public string ReferenceId { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName { get; set; }

        //Additional for Enrolled or Screened
        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        /// <value>The project id.</value>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the project specific id.
        /// </summary>
        /// <value>The project specific id.</value>
        public string ProjectSpecificId { get; set; }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        /// <value>The name of the project.</value>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets the name of the site.
        /// </summary>
        /// <value>The name of the site.</value>
        public string SiteName { get; set; }

        /// <summary>
        /// Gets or sets the enrollment date.
        /// </summary>
        /// <value>The enrollment date.</value>
        public DateTime? EnrollmentDate { get; set; }

        /// <summary>
        /// Gets or sets the screening date.
        /// </summary>
        /// <value>The screening date.</value>
        public DateTime? ScreeningDate { get; set; }

        /// <summary>
        /// Gets or sets the status of the data completion.
        /// </summary>
        /// <value>The status of the data completion.</value>
        public DataCompletionStatus DataCompletionStatus { get; set; }

        //Additional for DueForScreening Search
        /// <summary>
        /// Gets or sets the interval id.
        /// </summary>
        /// <value>The interval id.</value>
        public int? IntervalId { get; set; }

        /// <summary>
        /// Gets or sets the name of the interval.
        /// </summary>
        /// <value>The name of the interval.</value>
        public string IntervalName { get; set; }

        /// <summary>
        /// Gets or sets the due date.
        /// </summary>
        /// <value>The due date.</value>
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// Gets or sets the days over due.
        /// </summary>
        /// <value>The days over due.</value>
        public int? DaysOverDue { get; set; }
        #endregion
    }
}
