/*
 * Holds one project's settings in a read-mostly object: the constructor fills every stored
 * property, and afterwards only Status can be changed from outside this assembly. A few members
 * are derived on each read from stored ones, and the license object is created lazily from
 * LicenseKey and kept. Identity is the project id alone, since equality, the hash code and the ==
 * and != operators compare ProjectId. Sorting through either CompareTo orders by ProjectName with
 * ordinal comparison, so two distinct projects sharing a name compare as 0 yet are not equal.
 */
using System;
using System.Globalization;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.License;
using CymeVik.Business.Randomizers;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Core.Value
{
    public sealed class ProjectValue : IComparable, IComparable<ProjectValue>, IEntity, IProject, IEquatable<ProjectValue>
    {
        /// <summary>
        /// Get-only and set only by the constructor; CymeVikLicense parses it on demand.
        /// </summary>
        public string LicenseKey { get; }
        public int CustomerId { get; internal set; }
        /// <summary>
        /// Get-only identity: Equals, GetHashCode and EntityId all come from it, so the hash of a
        /// stored value cannot change while it sits in a hash-based collection.
        /// </summary>
        public int ProjectId { get; }
        public string AbVersion { get; internal set; }
        public string AdePassMessage { get; internal set; }
        public string AdeFailMessage { get; internal set; }
        public bool AdeFull { get; internal set; }
        public int? AdeSiteId { get; internal set; }
        public bool AllowDoubleDataEntry { get; internal set; }
        public bool AllowRewardRedemption { get; internal set; }
        public bool AnonymousDataEntry { get; internal set; }
        public bool AreSubjectsScreened { get; internal set; }
        public BlindingMethod BlindingMethod { get; internal set; }
        /// <summary>
        /// True when either SubjectAccessible or HasPortal is set; computed on each read, so it
        /// follows later changes to either.
        /// </summary>
        public bool HasPortalOrSubjectAccessible { get { return SubjectAccessible || HasPortal; } }
        public string Code { get; internal set; }
        public string DataEntryCss { get; internal set; }
        public string DataEntryScript { get; internal set; }
        public bool DoubleDataEnterAllSubjects { get; internal set; }
        public DateTime? EndDate { get; internal set; }
        public long FirstSecondsFromBaseline { get; internal set; }
        public bool HasIntervals { get; internal set; }
        public bool HasPortal { get; internal set; }
        public bool HasStratificationFactors { get; internal set; }
        public bool HasSubjectAccessibleSubjectReports { get; internal set; }
        public bool HasSubjectReports { get; internal set; }
        public bool IsAdverseEventInfoShown { get; internal set; }
        public bool IsMedicationInfoShown { get; internal set; }
        public bool IsProjectSpecificIdEditAllowed { get; internal set; }
        public bool IsProjectSpecificIdExportAllowed { get; internal set; }
        public bool IsRandomizationConfigured { get; internal set; }
        public bool IsReferenceIdExportAllowed { get; internal set; }
        public bool IsSubjectNameExportAllowed { get; internal set; }
        public bool IsSubjectNameShown { get; internal set; }
        public bool IsSubjectSequenceBySite { get; internal set; }
        public DateTime LastUpdateDate { get; internal set; }
        public int? MaxEnrollment { get; internal set; }
        public string NameForSubjectDataEntry { get; internal set; }
        public string ProjectName { get; internal set; }
        public string ProjectSpecificIdTemplate { get; internal set; }
        public string ProjectVariablesHeadingForSubjects { get; internal set; }
        public RandomizationMethod RandomizationMethod { get; internal set; }
        public bool Registration { get; internal set; }
        public int? RewardPointsPerDollar { get; internal set; }
        public bool ShowScreeningAndEnrollmentDate { get; internal set; }
        public DateTime? StartDate { get; internal set; }
        /// <summary>
        /// The only property with a public setter; every other stored value is get-only or settable
        /// only inside this assembly.
        /// </summary>
        public ProjectStatus Status { get; set; }
        public bool SubjectAccessible { get; internal set; }
        public string TangoAlertEmailAddress { get; internal set; }
        public int? TangoBalanceAlertThreshold { get; internal set; }
        public string TangoAccountId { get; internal set; }
        public string TangoGroupId { get; internal set; }
        public string TangoTestAccountId { get; internal set; }
        public string TangoTestGroupId { get; internal set; }
        public string TemplatePrefixList { get; internal set; }
        public string ThemeCss { get; internal set; }
        public bool UseProjectSpecificId { get; internal set; }
        public bool UseChangeReason { get; internal set; }
        public bool UseCustomEntities { get; internal set; }
        public bool UseElectronicSignatures { get; internal set; }
        public bool UseRandomization { get; internal set; }
        public bool UseRewards { get; internal set; }
        public bool UseVersioning { get; internal set; }

        /// <summary>
        /// Same as ProjectId, so entity lookups and project equality agree.
        /// </summary>
        public int EntityId => ProjectId;

        public string Name => ProjectName;
        /// <summary>
        /// The older name of SubjectAccessible: subjects may log in to the project.
        /// </summary>
        public bool AllowSubjectsToLogin => SubjectAccessible;
        /// <summary>
        /// Falls back to ProjectName when NameForSubjectDataEntry is null or empty: with "" and a
        /// ProjectName of "Trial A" the result is "Trial A", while a single space is returned as
        /// is.
        /// </summary>
        public string EffectiveNameForSubjectDataEntry => !string.IsNullOrEmpty(NameForSubjectDataEntry) ? NameForSubjectDataEntry : ProjectName;

        /// <summary>
        /// Stays null until a license is created, so the getter retries creation on each read until
        /// one is stored.
        /// </summary>
        private CymeVikLicense _cymeVikLicense = null;
        public CymeVikLicense CymeVikLicense
        {
            get
            {
                if (_cymeVikLicense == null)
                {
                    // A LicenseKey equal to the project id text is not parsed: for project 1234 a
                    // key of "1234" makes the getter return null; invariant culture keeps the
                    // comparison independent of the current culture.
                    if (LicenseKey != ProjectId.ToString(CultureInfo.InvariantCulture))
                    {
                        _cymeVikLicense = CymeVikLicense.CreateFromLicenseKey(LicenseKey);
                    }
                }

                if(_cymeVikLicense == null)
                    return null;

                // An invalid license stays stored, so it is not parsed again, but the getter
                // reports it as null.
                return _cymeVikLicense.IsValid ? _cymeVikLicense : null;
            }
        }

        /// <summary>
        /// Assigns each parameter to the property of the same name. Long runs of neighbouring
        /// parameters are bool, so inserting or reordering one compiles without error in a call
        /// that passes values by position while shifting their meaning; allowRewardRedemption sits
        /// after useRewards rather than in alphabetical order.
        /// </summary>
        public ProjectValue
            (
                int projectId,
                string abVersion,
                string adeFailMessage,
                string adePassMessage,
                int? adeSiteId,
                bool allowDoubleDataEntry,
                bool anonymousDataEntry,
                bool areSubjectsScreened,
                BlindingMethod blindingMethod,
                string code,
                int customerId,
                string dataEntryCss,
                string dataEntryScript,
                bool doubleDataEnterAllSubjects,
                DateTime? endDate,
                long firstSecondsFromBaseline,
                bool hasIntervals,
                bool hasPortal,
                bool hasStratificationFactors,
                bool hasSubjectAccessibleSubjectReports,
                bool hasSubjectReports,
                bool isAdverseEventInfoShown,
                bool isMedicationInfoShown,
                bool isProjectSpecificIdEditAllowed,
                bool isProjectSpecificIdExportAllowed,
                bool isRandomizationConfigured,
                bool isReferenceIdExportAllowed,
                bool isSubjectNameExportAllowed,
                bool isSubjectNameShown,
                bool isSubjectSequenceBySite,
                DateTime lastUpdateDate,
                string licenseKey,
                int? maxEnrollment,
                string nameForSubjectDataEntry,
                string projectName,
                string projectSpecificIdTemplate,
                string projectVariablesHeadingForSubjects,
                RandomizationMethod randomizationMethod,
                bool registration,
                int? rewardPointsPerDollar,
                bool showScreeningAndEnrollmentDate,
                DateTime? startDate,
                ProjectStatus status,
                bool subjectAccessible,
                string tangoAlertEmailAddress,
                int? tangoBalanceAlertThreshold,
                string tangoAccountId,
                string tangoGroupId,
                string tangoTestAccountId,
                string tangoTestGroupId,
                string templatePrefixList,
                string themeCss,
                bool useProjectSpecificId,
                bool useChangeReason,
                bool useCustomEntities,
                bool useElectronicSignatures,
                bool useRandomization,
                bool useRewards,
                bool allowRewardRedemption,
                bool useVersioning
            )
        {
            ProjectId = projectId;
            AbVersion = abVersion;
            AdeFailMessage = adeFailMessage;
            AdePassMessage = adePassMessage;
            AllowDoubleDataEntry = allowDoubleDataEntry;
            AllowRewardRedemption = allowRewardRedemption;
            AnonymousDataEntry = anonymousDataEntry;
            AdeSiteId = adeSiteId;
            AreSubjectsScreened = areSubjectsScreened;
            BlindingMethod = blindingMethod;
            Code = code;
            CustomerId = customerId;
            DataEntryCss = dataEntryCss;
            DataEntryScript = dataEntryScript;
            DoubleDataEnterAllSubjects = doubleDataEnterAllSubjects;
            EndDate = endDate;
            FirstSecondsFromBaseline = firstSecondsFromBaseline;
            HasIntervals = hasIntervals;
            HasPortal = hasPortal;
            HasStratificationFactors = hasStratificationFactors;
            HasSubjectAccessibleSubjectReports = hasSubjectAccessibleSubjectReports;
            HasSubjectReports = hasSubjectReports;
            IsAdverseEventInfoShown = isAdverseEventInfoShown;
            IsMedicationInfoShown = isMedicationInfoShown;
            IsProjectSpecificIdEditAllowed = isProjectSpecificIdEditAllowed;
            IsProjectSpecificIdExportAllowed = isProjectSpecificIdExportAllowed;
            IsRandomizationConfigured = isRandomizationConfigured;
            IsReferenceIdExportAllowed = isReferenceIdExportAllowed;
            IsSubjectNameExportAllowed = isSubjectNameExportAllowed;
            IsSubjectNameShown = isSubjectNameShown;
            IsSubjectSequenceBySite = isSubjectSequenceBySite;
            LastUpdateDate = lastUpdateDate;
            LicenseKey = licenseKey;
            MaxEnrollment = maxEnrollment;
            NameForSubjectDataEntry = nameForSubjectDataEntry;
            ProjectName = projectName;
            ProjectSpecificIdTemplate = projectSpecificIdTemplate;
            ProjectVariablesHeadingForSubjects = projectVariablesHeadingForSubjects;
            RandomizationMethod = randomizationMethod;
            Registration = registration;
            RewardPointsPerDollar = rewardPointsPerDollar;
            ShowScreeningAndEnrollmentDate = showScreeningAndEnrollmentDate;
            StartDate = startDate;
            Status = status;
            SubjectAccessible = subjectAccessible;
            TangoAlertEmailAddress = tangoAlertEmailAddress;
            TangoBalanceAlertThreshold = tangoBalanceAlertThreshold;
            TangoAccountId = tangoAccountId;
            TangoGroupId = tangoGroupId;
            TangoTestAccountId = tangoTestAccountId;
            TangoTestGroupId = tangoTestGroupId;
            TemplatePrefixList = templatePrefixList;
            ThemeCss = themeCss;
            UseProjectSpecificId = useProjectSpecificId;
            UseChangeReason = useChangeReason;
            UseCustomEntities = useCustomEntities;
            UseElectronicSignatures = useElectronicSignatures;
            UseRandomization = useRandomization;
            UseRewards = useRewards;
            UseVersioning = useVersioning;
        }

        // Testing Only constructor
        private ProjectValue() { }
        /// <summary>
        /// Leaves every property at its default: ProjectId 0, ProjectName and LicenseKey null,
        /// flags false.
        /// </summary>
        internal static ProjectValue CreateForTest()
        {
            return new ProjectValue();
        }

        public int CompareTo(object compareObject)
        {
            // Ordinal order sorts by character code, so "Zeta" comes before "alpha" and a null
            // ProjectName before any name; an argument of another type throws
            // InvalidCastException, and null throws NullReferenceException at the ProjectName
            // read.
            return string.Compare(ProjectName, ((ProjectValue)compareObject).ProjectName, StringComparison.Ordinal);
        }

        public int CompareTo(ProjectValue other)
        {
            // Same ordinal order as the object overload; a null other throws
            // NullReferenceException.
            return string.Compare(ProjectName, other.ProjectName, StringComparison.Ordinal);
        }

        public bool Equals(ProjectValue other)
        {
            // For a null other, other?.ProjectId is null, which never equals an int, giving false;
            // two values with the same ProjectId are equal even if every other property differs.
            return other?.ProjectId == ProjectId;
        }

        public override bool Equals(object obj)
        {
            // The cast throws InvalidCastException for an object of another type; null passes
            // through and gives false.
            return Equals((ProjectValue)obj);
        }

        public override int GetHashCode()
        {
            // Agrees with Equals, which also looks only at ProjectId.
            return ProjectId;
        }

        public override string ToString()
        {
            // Returns null for a value whose ProjectName was never set, such as one from
            // CreateForTest.
            return ProjectName;
        }

        public static bool operator ==(ProjectValue left, ProjectValue right)
        {
            // Resolves to the static object.Equals(object, object): the same reference or both
            // null gives true, exactly one null gives false, and otherwise the Equals(object)
            // override compares ProjectId. Going through object keeps this operator from calling
            // itself.
            return Equals(left, right);
        }

        public static bool operator !=(ProjectValue left, ProjectValue right)
        {
            // Negates the same chain, so two nulls are not unequal and two values with the same
            // ProjectId are not unequal.
            return !Equals(left, right);
        }
    }
}
