#region

using CymeVik.Business.Core;

#endregion

namespace CymeVik.Web.App._mvc.Models.Entities
{
    /// <summary>
    /// ProjectValue.
    /// </summary>
    public class ProjectValue
    {

        /// <summary>
        /// Gets or sets a value indicating whether [allow double data entry].
        /// </summary>
        /// <value><c>true</c> if [allow double data entry]; otherwise, <c>false</c>.</value>
        public bool AllowDoubleDataEntry { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow subjects access to form history].
        /// </summary>
        /// <value><c>true</c> if [allow subjects access to form history]; otherwise, <c>false</c>.</value>
        public bool AllowSubjectsAccessToFormHistory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow subjects to edit past forms].
        /// </summary>
        /// <value><c>true</c> if [allow subjects to edit past forms]; otherwise, <c>false</c>.</value>
        public bool AllowSubjectsToEditPastForms { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow subjects to login].
        /// </summary>
        /// <value><c>true</c> if [allow subjects to login]; otherwise, <c>false</c>.</value>
        public bool AllowSubjectsToLogin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow subjects to turn off notifications].
        /// </summary>
        /// <value><c>true</c> if [allow subjects to turn off notifications]; otherwise, <c>false</c>.</value>
        public bool AllowSubjectsToTurnOffNotifications { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [are subjects screened].
        /// </summary>
        /// <value><c>true</c> if [are subjects screened]; otherwise, <c>false</c>.</value>
        public bool AreSubjectsScreened { get; set; }

        /// <summary>
        /// Gets or sets the blinding method.
        /// </summary>
        /// <value>The blinding method.</value>
        public CymeVik.Business.Randomizers.BlindingMethod BlindingMethod { get; set; }

        /// <summary>
        /// Gets or sets the data entry CSS.
        /// </summary>
        /// <value>The data entry CSS.</value>
        public string DataEntryCss { get; set; }

        /// <summary>
        /// Gets or sets the data entry script.
        /// </summary>
        /// <value>The data entry script.</value>
        public string DataEntryScript { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has intervals.
        /// </summary>
        /// <value><c>true</c> if this instance has intervals; otherwise, <c>false</c>.</value>
        public bool HasIntervals { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is adverse event info shown.
        /// </summary>
        /// <value><c>true</c> if this instance is adverse event info shown; otherwise, <c>false</c>.</value>
        public bool IsAdverseEventInfoShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cross sectional study.
        /// </summary>
        /// <value><c>true</c> if this instance is cross sectional study; otherwise, <c>false</c>.</value>
        public bool IsCrossSectionalStudy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is diagnosis info shown.
        /// </summary>
        /// <value><c>true</c> if this instance is diagnosis info shown; otherwise, <c>false</c>.</value>
        public bool IsDiagnosisInfoShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in production.
        /// </summary>
        /// <value><c>true</c> if this instance is in production; otherwise, <c>false</c>.</value>
        public bool IsInProduction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is medication info shown.
        /// </summary>
        /// <value><c>true</c> if this instance is medication info shown; otherwise, <c>false</c>.</value>
        public bool IsMedicationInfoShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is project specific id edit allowed.
        /// </summary>
        /// <value><c>true</c> if this instance is project specific id edit allowed; otherwise, <c>false</c>.</value>
        public bool IsProjectSpecificIdEditAllowed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is project specific id export allowed.
        /// </summary>
        /// <value><c>true</c> if this instance is project specific id export allowed; otherwise, <c>false</c>.</value>
        public bool IsProjectSpecificIdExportAllowed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is randomization configured.
        /// </summary>
        /// <value><c>true</c> if this instance is randomization configured; otherwise, <c>false</c>.</value>
        public bool IsRandomizationConfigured { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is reference id export allowed.
        /// </summary>
        /// <value><c>true</c> if this instance is reference id export allowed; otherwise, <c>false</c>.</value>
        public bool IsReferenceIdExportAllowed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is slave.
        /// </summary>
        /// <value><c>true</c> if this instance is slave; otherwise, <c>false</c>.</value>
        public bool IsSlave { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is subject name export allowed.
        /// </summary>
        /// <value><c>true</c> if this instance is subject name export allowed; otherwise, <c>false</c>.</value>
        public bool IsSubjectNameExportAllowed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is subject name shown.
        /// </summary>
        /// <value><c>true</c> if this instance is subject name shown; otherwise, <c>false</c>.</value>
        public bool IsSubjectNameShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is subject sequence by site.
        /// </summary>
        /// <value><c>true</c> if this instance is subject sequence by site; otherwise, <c>false</c>.</value>
        public bool IsSubjectSequenceBySite { get; set; }

        /// <summary>
        /// Gets or sets the max enrollment.
        /// </summary>
        /// <value>The max enrollment.</value>
        public int? MaxEnrollment { get; set; }

        /// <summary>
        /// Gets or sets the name for subject data entry.
        /// </summary>
        /// <value>The name for subject data entry.</value>
        public string NameForSubjectDataEntry { get; set; }

        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        /// <value>The project id.</value>
        public EncryptedValue<int> ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        /// <value>The name of the project.</value>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets the project specific id template.
        /// </summary>
        /// <value>The project specific id template.</value>
        public string ProjectSpecificIdTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show screening and enrollment date].
        /// </summary>
        /// <value><c>true</c> if [show screening and enrollment date]; otherwise, <c>false</c>.</value>
        public bool ShowScreeningAndEnrollmentDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use change reason].
        /// </summary>
        /// <value><c>true</c> if [use change reason]; otherwise, <c>false</c>.</value>
        public bool UseChangeReason { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use electronic signatures].
        /// </summary>
        /// <value><c>true</c> if [use electronic signatures]; otherwise, <c>false</c>.</value>
        public bool UseElectronicSignatures { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use project specific id].
        /// </summary>
        /// <value><c>true</c> if [use project specific id]; otherwise, <c>false</c>.</value>
        public bool UseProjectSpecificId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use randomization].
        /// </summary>
        /// <value><c>true</c> if [use randomization]; otherwise, <c>false</c>.</value>
        public bool UseRandomization { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use versioning].
        /// </summary>
        /// <value><c>true</c> if [use versioning]; otherwise, <c>false</c>.</value>
        public bool UseVersioning { get; set; }
    }
}
