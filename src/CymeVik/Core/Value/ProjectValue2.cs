/*
 * Holds one project's settings as a value that is loaded once and then only read: every property
 * is set in the constructor and has a private setter. Its identity is the project id, which drives
 * equality, hashing and EntityId, while its ordering and text form come from the project name. The
 * only state computed after construction is the license, which is parsed lazily from the stored
 * key and kept in a field for later reads.
 */
namespace CymeVik.Core.Value
{
    using System;

    using CymeVik.Business.Randomizers;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Common.Core.License;

    /// <summary>
    /// Equality uses ProjectId but ordering uses ProjectName, so two different projects with the
    /// same name compare as 0 yet are not equal.
    /// </summary>
    public sealed class ProjectValue2 : IComparable, IComparable<ProjectValue2>, IEntity, IEquatable<ProjectValue2>
    {
        /// <summary>
        /// Raw key, read only by CymeVikLicense.
        /// </summary>
        private readonly string _licenseKey;
        /// <summary>
        /// Null until the first parse, and stays null when the key matches the project id.
        /// </summary>
        private CymeVikLicense _cymeVikLicense;

        /// <summary>
        /// Takes every setting by position; arguments of the same type, mostly bool, can be swapped
        /// without a compile error, so callers must match this exact order.
        /// </summary>
        public ProjectValue2(int projectId, bool areSubjectsScreened, bool allowDoubleDataEntry, bool allowSubjectsAccessToFormHistory, bool allowSubjectsToEditPastForms, bool allowSubjectsToTurnOffNotifications, bool allowSubjectsToLogin, BlindingMethod blindingMethod, string dataEntryCss, string dataEntryScript, bool hasIntervals, bool isAdverseEventInfoShown, bool isCrossSectionalStudy, bool isDiagnosisInfoShown, bool isInProduction, bool isMedicationInfoShown, bool isProjectSpecificIdEditAllowed, bool isProjectSpecificIdExportAllowed, bool isRandomizationConfigured, bool isReferenceIdExportAllowed, bool isSubjectNameExportAllowed, bool isSubjectNameShown, bool isSubjectSequenceBySite, string licenseKey, string nameForSubjectDataEntry, string projectName, string projectSpecificIdTemplate, bool useProjectSpecificId, bool useChangeReason, bool useElectronicSignatures, bool useRandomization, bool useVersioning)
        {
            ProjectId = projectId;
            AreSubjectsScreened = areSubjectsScreened;
            AllowDoubleDataEntry = allowDoubleDataEntry;
            AllowSubjectsAccessToFormHistory = allowSubjectsAccessToFormHistory;
            AllowSubjectsToEditPastForms = allowSubjectsToEditPastForms;
            AllowSubjectsToTurnOffNotifications = allowSubjectsToTurnOffNotifications;
            AllowSubjectsToLogin = allowSubjectsToLogin;
            BlindingMethod = blindingMethod;
            DataEntryCss = dataEntryCss;
            DataEntryScript = dataEntryScript;
            HasIntervals = hasIntervals;
            IsAdverseEventInfoShown = isAdverseEventInfoShown;
            IsCrossSectionalStudy = isCrossSectionalStudy;
            IsDiagnosisInfoShown = isDiagnosisInfoShown;
            IsInProduction = isInProduction;
            IsMedicationInfoShown = isMedicationInfoShown;
            IsProjectSpecificIdEditAllowed = isProjectSpecificIdEditAllowed;
            IsProjectSpecificIdExportAllowed = isProjectSpecificIdExportAllowed;
            IsRandomizationConfigured = isRandomizationConfigured;
            IsReferenceIdExportAllowed = isReferenceIdExportAllowed;
            IsSubjectNameExportAllowed = isSubjectNameExportAllowed;
            IsSubjectNameShown = isSubjectNameShown;
            IsSubjectSequenceBySite = isSubjectSequenceBySite;
            _licenseKey = licenseKey;
            NameForSubjectDataEntry = nameForSubjectDataEntry;
            ProjectName = projectName;
            ProjectSpecificIdTemplate = projectSpecificIdTemplate;
            UseProjectSpecificId = useProjectSpecificId;
            UseChangeReason = useChangeReason;
            UseElectronicSignatures = useElectronicSignatures;
            UseRandomization = useRandomization;
            UseVersioning = useVersioning;
        }

        public bool AllowDoubleDataEntry { get; private set; }

        public bool AllowSubjectsAccessToFormHistory { get; private set; }

        public bool AllowSubjectsToEditPastForms { get; private set; }

        public bool AllowSubjectsToTurnOffNotifications { get; private set; }

        public bool AllowSubjectsToLogin { get; private set; }

        public bool AreSubjectsScreened { get; private set; }

        public BlindingMethod BlindingMethod { get; private set; }

        public string DataEntryCss { get; private set; }

        public string DataEntryScript { get; private set; }

        /// <summary>
        /// Falls back to ProjectName when the override is null or empty, e.g.
        /// NameForSubjectDataEntry "" with ProjectName "Trial A" gives "Trial A".
        /// </summary>
        public string EffectiveNameForSubjectDataEntry
        {
            get { return !String.IsNullOrEmpty(NameForSubjectDataEntry) ? NameForSubjectDataEntry : ProjectName; }
        }

        /// <summary>
        /// Identifies the project to IEntity consumers and always equals ProjectId.
        /// </summary>
        public int EntityId
        {
            get { return ProjectId; }
        }

        public bool HasIntervals { get; private set; }

        public bool IsAdverseEventInfoShown { get; private set; }

        public bool IsCrossSectionalStudy { get; private set; }

        public bool IsDiagnosisInfoShown { get; private set; }

        public bool IsInProduction { get; private set; }

        public bool IsMedicationInfoShown { get; private set; }

        public bool IsProjectSpecificIdEditAllowed { get; private set; }

        public bool IsProjectSpecificIdExportAllowed { get; private set; }

        public bool IsRandomizationConfigured { get; private set; }

        public bool IsReferenceIdExportAllowed { get; private set; }

        public bool IsSubjectNameExportAllowed { get; private set; }

        public bool IsSubjectNameShown { get; private set; }

        public bool IsSubjectSequenceBySite { get; private set; }

        /// <summary>
        /// Exposes ProjectName under the entity-facing name.
        /// </summary>
        public string Name
        {
            get { return ProjectName; }
        }

        public string NameForSubjectDataEntry { get; private set; }

        public string ProjectName { get; private set; }

        public int ProjectId { get; private set; }

        public string ProjectSpecificIdTemplate { get; private set; }

        /// <summary>
        /// Returns a valid license or null; a parsed license is kept, so later reads only recheck
        /// IsValid instead of parsing again.
        /// </summary>
        public CymeVikLicense CymeVikLicense
        {
            get
            {
                if (_cymeVikLicense == null)
                {
                    // A key equal to the id's text, e.g. key "123" for ProjectId 123, means no
                    // license is parsed and the result stays null.
                    if (_licenseKey != ProjectId.ToString())
                    {
                        _cymeVikLicense = CymeVikLicense.CreateFromLicenseKey(_licenseKey);
                    }
                }

                // A parsed license whose IsValid is false is reported as null.
                return _cymeVikLicense == null ? null : _cymeVikLicense.IsValid ? _cymeVikLicense : null;
            }
        }

        public bool UseProjectSpecificId { get; private set; }

        public bool UseChangeReason { get; private set; }

        public bool UseElectronicSignatures { get; private set; }

        public bool UseRandomization { get; private set; }

        public bool UseVersioning { get; private set; }

        /// <summary>
        /// The argument is cast without a check, so it must be a ProjectValue2; names are ordered
        /// by string.CompareTo, which is culture-sensitive.
        /// </summary>
        public int CompareTo(object compareObject)
        {
            var otherObject = (ProjectValue2) compareObject;

            return ProjectName.CompareTo(otherObject.ProjectName);
        }

        public int CompareTo(ProjectValue2 other)
        {
            return ProjectName.CompareTo(other.ProjectName);
        }

        public bool Equals(ProjectValue2 other)
        {
            // A null argument is unequal; otherwise only ProjectId is compared, so every other
            // setting may differ.
            return !ReferenceEquals(other, null) && other.ProjectId == ProjectId;
        }

        public override bool Equals(object obj)
        {
            // The cast means the argument must be null or a ProjectValue2.
            return Equals((ProjectValue2) obj);
        }

        public override int GetHashCode()
        {
            // Equal ids give equal hashes, which keeps hashing consistent with Equals.
            return ProjectId;
        }

        /// <summary>
        /// Text form is the project name alone.
        /// </summary>
        public override string ToString()
        {
            return ProjectName;
        }

        /// <summary>
        /// object.Equals(left, right) gives true for two nulls and false for one null; otherwise it
        /// calls left.Equals(object), so the comparison ends at ProjectId.
        /// </summary>
        public static bool operator ==(ProjectValue2 left, ProjectValue2 right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Exact negation of ==, including the null cases.
        /// </summary>
        public static bool operator !=(ProjectValue2 left, ProjectValue2 right)
        {
            return !Equals(left, right);
        }
    }
}
