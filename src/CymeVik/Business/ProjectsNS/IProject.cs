/*
 * Exposes a read-only view of a project's settings: identity, dates, status, subject display and
 * export permissions, feature switches, rewards and styling strings. Every property has only a
 * getter, so code holding an IProject can read the project through it but cannot change it. The
 * second enum in the namespace lists the warning kinds that project validation can report.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ProjectsNS
{
    ///<summary>
    /// This basically represents the <seealso cref="Project"/> business object
    /// in a limited way - so that classes can expose project information
    /// without getting the entire <seealso cref="Project"/>.
    /// </summary>
    public interface IProject
    {
        #region properties

        /// <summary>
        /// Nullable, so callers must handle a project that has no value set.
        /// </summary>
        int? MaxEnrollment { get; }
        bool IsMedicationInfoShown { get; }
        bool UseCustomEntities { get; }
        bool IsAdverseEventInfoShown { get; }
        /// <summary>
        /// Nullable, so the rate may be absent whether UseRewards is true or false.
        /// </summary>
        int? RewardPointsPerDollar { get; }
        bool UseRewards { get; }
        string ProjectVariablesHeadingForSubjects { get; }
        string Code { get; }
        string DataEntryCss { get; }
        string DataEntryScript { get; }
        /// <summary>
        /// StartDate and EndDate are both nullable, so either end of the project's date range may
        /// be open.
        /// </summary>
        DateTime? EndDate { get; }
        bool DoubleDataEnterAllSubjects { get; }
        bool AnonymousDataEntry { get; }
        bool AllowRewardRedemption { get; }
        string AbVersion { get; }
        DateTime? StartDate { get; }
        ProjectStatus Status { get; }
        string TemplatePrefixList { get; }
        bool IsSubjectNameExportAllowed { get; }
        bool IsSubjectNameShown { get; }
        bool IsProjectSpecificIdExportAllowed { get; }
        bool IsProjectSpecificIdEditAllowed { get; }
        bool IsReferenceIdExportAllowed { get; }
        bool UseProjectSpecificId { get; }
        string ProjectSpecificIdTemplate { get; }
        bool IsSubjectSequenceBySite { get; }
        string NameForSubjectDataEntry { get; }
        /// <summary>
        /// CustomerId and ProjectId are non-nullable ints, so every IProject carries both ids.
        /// </summary>
        int CustomerId { get; }
        bool ShowScreeningAndEnrollmentDate { get; }
        string LicenseKey { get; }
        string ThemeCss { get; }
        bool UseRandomization { get; }
        bool UseChangeReason { get; }
        bool AllowDoubleDataEntry { get; }
        bool SubjectAccessible { get; }
        bool UseElectronicSignatures { get; }
        bool Registration { get; }
        bool AreSubjectsScreened { get; }
        bool UseVersioning { get; }
        string TangoAlertEmailAddress { get; }
        string TangoAccountId { get; }
        string TangoGroupId { get; }
        string TangoTestAccountId { get; }
        string TangoTestGroupId { get; }
        string ProjectName { get; }
        int ProjectId { get; }
        #endregion
    }

    /// <summary>
    /// None of the members has an explicit value, so they are numbered from 0 in declaration order.
    /// Inserting or reordering members changes their numeric values.
    /// </summary>
    public enum ProjectValidationWarning
    {
        AllowSubjectNameToBeExported,
        ShowSubjectName,
        NoProjectSpecificId,
        EmptyVariableGroups,
        UserRolesNotAssigned,
        InCompleteProjectVariables,
        NoMedicationsIncluded,
        NoScreeningStatusInterval
    }
}
