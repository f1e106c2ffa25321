using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http.Filters;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    /// <summary>
    /// Data specific to a subject within a study.
    /// </summary>
    public class ProjectSubjectModel : IRedactor<ProjectSubjectModel>
    {
        /// <summary>
        /// Unique identifier for the project subject.
        /// </summary>
        public string Id
        {
            get
            {
                // Derived on each read, so it always matches the current ids and no client value
                // is kept. Example: project 12 and subject 345 give "12$345".
                return CreateProjectSubjectId(ProjectId, SubjectId);
            }
        }

        /// <summary>
        /// The identifier of the study that the subject is enrolled in.
        /// </summary>
        public int ProjectId { get; set; }

        /// <summary>
        /// The identifier of the subject that is enrolled in the study.
        /// </summary>
        public int SubjectId { get; set; }

        /// <summary>
        /// Gets or sets whether the data should be double entered.
        /// </summary>
        public bool AllowDoubleDataEntry { get; set; }

        /// <summary>
        /// Gets or sets the data completion status of the enrolled subject.
        /// </summary>
        public DataCompletionStatus DataCompletionStatus { get; set; }

        /// <summary>
        /// Gets or sets the date the subject died.
        /// </summary>
        public CymeVikDate DeathDate { get; set; }

        /// <summary>
        /// Gets or sets the date the subject's participation in the study was discontinued.
        /// </summary>
        public CymeVikDate DiscontinuationDate { get; set; }

        /// <summary>
        /// The date the subject was enrolled in the study.
        /// </summary>
        public CymeVikDate EnrollmentDate { get; set; }

        /// <summary>
        /// The enrollment status of the subject.
        /// </summary>
        public EnrollmentStatus EnrollmentStatus { get; set; }

        /// <summary>
        /// Study unique identifier for the subject.
        /// </summary>
        public string ProjectSpecificId { get; set; }

        /// <summary>
        /// Gets or sets the randomization identifier for the subject.
        /// </summary>
        public string RandomizationId { get; set; }

        /// <summary>
        /// Gets or sets the reference ID for the site-specific identifier of the subject.
        /// </summary>
        public string ReferenceId { get; set; }

        /// <summary>
        /// The date the subject was screened.
        /// </summary>
        public CymeVikDate ScreeningDate { get; set; }

        /// <summary>
        /// Gets or sets the site identifier for the subject in a multi-site study.
        /// </summary>
        public int SiteId { get; set; }
        
        /// <summary>
        /// Unique identifier and display name of the treatment group the subject is assigned to.
        /// </summary>
        public IdNameModel TreatmentGroup { get; set; }

        /// <summary>
        /// The date the subject was last updated in the datastore.
        /// </summary>
        public DateTime? LastUpdateDate { get; set; }

        /// <summary>
        /// The aggregate (rolled up) data completion status of all rows the subject has entered a value for.
        /// </summary>
        public DataCompletionStatus AggregateDataCompletionStatus { get; set; }

        /// <summary>
        /// Gets or sets whether the subject can be unscreened.
        /// </summary>
        public bool CanUnscreen { get; set; }

        /// <summary>
        /// Gets or sets whether the subject can be unenrolled.
        /// </summary>
        public bool CanUnenroll { get; set; }

        /// <summary>
        /// Gets or sets whether the subject's enrollment status can be advanced to the next stage in the enrollment 
        /// process.
        /// </summary>
        public bool CanUpgrade { get; set; }

        /// <summary>
        /// Gets or sets the statuses for variable groups assigned to the subject.
        /// </summary>
        public IEnumerable<VariableGroupStatusModel> VariableGroupStatuses { get; set; }

        /// <summary>
        /// Gets or sets data for variables in variable groups assigned to the subject.
        /// </summary>
        public IList<VariableValueModel> VariableValues { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectSubjectModel" /> class.
        /// </summary>
        public ProjectSubjectModel()
        {
        }
        
        /// <summary>
        /// Creates a unique identifier from the passed <paramref name="projectId"/> and <paramref name="subjectId"/> 
        /// values.
        /// </summary>
        /// <param name="projectId">The identifier of the study the subject is enrolled in.</param>
        /// <param name="subjectId">
        ///     The identifier of the subject enrolled in the study.
        /// </param>
        /// <returns>The string identifier</returns>
        public static string CreateProjectSubjectId(int projectId, int subjectId)
        {
            // The dollar sign separates the two numbers so different pairs never collide; "1$23"
            // and "12$3" stay distinct where plain joining would give "123" for both.
            return string.Format("{0}${1}", projectId, subjectId);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectSubjectModel" /> class with the specified 
        /// <paramref name="projectSubject"/> and <paramref name="blindingMethod" />.
        /// </summary>
        /// <param name="projectSubject">A <see cref="ProjectSubject" /> instance.</param>
        /// <param name="blindingMethod">The blinding method being used for treatment group assignments.</param>
        public ProjectSubjectModel(ProjectSubject projectSubject, BlindingMethod blindingMethod)
        {
            ProjectId = projectSubject.ProjectId;
            SubjectId = projectSubject.SubjectId;
            AllowDoubleDataEntry = projectSubject.AllowDoubleDataEntry;
            DataCompletionStatus = projectSubject.DataCompletionStatus;
            DeathDate = projectSubject.DeathDate;
            DiscontinuationDate = projectSubject.DiscontinuationDate;
            EnrollmentDate = projectSubject.EnrollmentDate;
            EnrollmentStatus = projectSubject.EnrollmentStatus;
            ProjectSpecificId = projectSubject.ProjectSpecificId;
            RandomizationId = projectSubject.RandomizationId;
            ReferenceId = projectSubject.ReferenceId;
            ScreeningDate = projectSubject.ScreeningDate;
            SiteId = projectSubject.SiteId;
            // A treatment group is shown only when the subject has one and the study uses blinding
            // other than None; otherwise TreatmentGroup stays null.
            if (projectSubject.TreatmentGroupId.HasValue && blindingMethod != BlindingMethod.None)
            {
                // NoneShared exposes the treatment name; every other allowed method exposes the
                // display name. The id is returned in both cases.
                TreatmentGroup = blindingMethod == BlindingMethod.NoneShared
                    ? new IdNameModel(projectSubject.TreatmentGroupId.Value, 
                        projectSubject.TreatmentGroup.TreatmentName)
                    : new IdNameModel(projectSubject.TreatmentGroupId.Value, 
                        projectSubject.TreatmentGroup.DisplayName);
            }
            
            LastUpdateDate = projectSubject.LastUpdateDate;
            AggregateDataCompletionStatus = projectSubject.AggregateDataCompletionStatus;
            CanUnenroll = projectSubject.CanUnenroll;
            CanUnscreen = projectSubject.CanUnscreen;
            CanUpgrade = projectSubject.CanUpgrade;
            // Null-conditional calls keep a missing collection null rather than empty. The group
            // statuses stay a lazy query that runs when enumerated, while the values are copied
            // into a list at once.
            VariableGroupStatuses = projectSubject.VariableGroupStatuses?
                .Select(s => new VariableGroupStatusModel(s));
            VariableValues = projectSubject.VariableValues?.Select(s => new VariableValueModel(s)).ToList();
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ProjectSubject" /> class with the specified 
        /// <paramref name="projectId" /> and <paramref name="subjectId" /> then maps the model to the instance 
        /// returned.
        /// </summary>
        /// <param name="projectId">The identifier of the project the subject is associated with.</param>
        /// <param name="subjectId">The identifier of the subject.</param>
        /// <param name="getVariableCallback">
        ///     The <see cref="Func{Int32, DataEntryVariableDefinition}" /> method to use when getting the variable
        ///     data variable.
        /// </param>
        /// <returns>A new <see cref="ProjectSubject" /> instance that matches the model.</returns>
        public ProjectSubject ToBusinessObject(int projectId, int subjectId, 
            Func<int, DataEntryVariableDefinition> getVariableCallback)
        {
            // DeathDate, DiscontinuationDate, ReferenceId and the Can... flags are not mapped
            // back, so a client cannot set them through this model.
            var projectSubject = new ProjectSubject
            {
                ProjectId = projectId,
                SubjectId = subjectId,
                AllowDoubleDataEntry = AllowDoubleDataEntry,
                DataCompletionStatus = DataCompletionStatus,
                EnrollmentDate = EnrollmentDate,
                EnrollmentStatus = EnrollmentStatus,
                ProjectSpecificId = ProjectSpecificId, 
                RandomizationId = RandomizationId,
                ScreeningDate = ScreeningDate,
                SiteId = SiteId,
                TreatmentGroupId = TreatmentGroup?.Id
            };

            // A missing LastUpdateDate leaves the new object's default in place instead of writing
            // a null.
            if (LastUpdateDate.HasValue)
            {
                projectSubject.LastUpdateDate = LastUpdateDate.Value;
            }

            // Both collections must be present in the payload; a null VariableGroupStatuses or
            // VariableValues throws here, unlike the constructor, which accepts nulls.
            projectSubject.VariableGroupStatuses = VariableGroupStatuses
                .Select(s => s.ToBusinessObject(projectId, subjectId))
                .ToList();
            projectSubject.VariableValues = VariableValues
                .Select(v => v.ToBusinessObject(getVariableCallback))
                .ToList();

            return projectSubject;
        }

        /// <summary>
        /// Redacts the project subject data in the <paramref name="context"/> based on settings for the parent 
        /// project.
        /// </summary>
        /// <param name="context">
        ///     An <see cref="HttpActionExecutedContext" /> instance to redact the project subject data in.
        /// </param>
        /// <param name="data">The <see cref="ProjectSubjectModel" /> instance.</param>
        /// <returns>A <see cref="ProjectSubjectModel" /> instance with redacted data.</returns>
        protected override object Redact(HttpActionExecutedContext context, ProjectSubjectModel data)
        {
            // Settings come from the project cache keyed by the subject's own ProjectId, so each
            // subject is redacted by the rules of its study.
            var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(data.ProjectId);

            if (!project.UseProjectSpecificId)
            {
                // The study-specific id is hidden when the study does not use one.
                data.ProjectSpecificId = null;
            }

            // When the study shows these dates, the data returns here with only the study-specific
            // id rule applied.
            if (project.ShowScreeningAndEnrollmentDate)
            {
                return data;
            }
            
            // Otherwise both dates are cleared. The object passed in is changed directly, not
            // copied.
            data.ScreeningDate = null;
            data.EnrollmentDate = null;
            
            return data;
        }
    }
}
