/*
 * Flattens a project value, plus its customer, into a serializable model of project settings. Most
 * properties are copied one-to-one from the project in the constructor, a few under shorter or
 * different names. The customer is consulted only for the upload size limit, as a fallback when
 * the project carries no license of its own.
 */
using CymeVik.Business.Customers;
using CymeVik.Business.Randomizers;
using CymeVik.Core.Value;

namespace CymeVik.Web.Services.Models
{
    public class ProjectValueModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool AllowDoubleDataEntry { get; set; }
        public bool AllowSubjectsToTurnOffNotifications { get; set; }
        public bool AllowSubjectsToLogin { get; set; }
        public bool AreSubjectsScreened { get; set; }
        public BlindingMethod BlindingMethod { get; set; }
        public string DataEntryCss { get; set; }
        public string DataEntryScript { get; set; }
        public bool DoubleDataEnterAllSubjects { get; set; }
        public bool HasCustomSubjectPortals { get; set; }
        public bool HasIntervals { get; set; }
        public bool IsAdverseEventInfoShown { get; set; }
        public bool IsInProduction { get; set; }
        public bool IsMedicationInfoShown { get; set; }
        public bool IsProjectSpecificIdEditAllowed { get; set; }
        public bool IsProjectSpecificIdExportAllowed { get; set; }
        public bool IsRandomizationConfigured { get; set; }
        public bool IsReferenceIdExportAllowed { get; set; }
        public bool IsSubjectNameExportAllowed { get; set; }
        public bool IsSubjectSequenceBySite { get; set; }
        /// <summary>
        /// Nullable, so a project with no value here passes through as null rather than as 0.
        /// </summary>
        public int? MaxEnrollment { get; set; }
        /// <summary>
        /// Byte limit for document uploads, taken from the project license when there is one and
        /// from the customer license otherwise.
        /// </summary>
        public int MaxDocumentUploadBytes { get; set; }
        public string NameForSubjectDataEntry { get; set; }
        public bool ShowScreeningAndEnrollmentDate { get; set; }
        public bool ShowSubjectName { get; set; }
        public string ProjectSpecificIdTemplate { get; set; }
        /// <summary>
        /// Carried as a single string; the model does no splitting or parsing of it.
        /// </summary>
        public string TemplatePrefixList { get; set; }
        public bool UseProjectSpecificId { get; set; }
        public bool UseChangeReason { get; set; }
        public bool UseElectronicSignatures { get; set; }
        public bool UseRandomization { get; set; }
        public bool UseVersioning { get; set; }

        #region Special constructors

        /// <summary>
        /// Requires a non-null project; the customer is read only when the project has no license,
        /// so a null customer is dereferenced only in that case.
        /// </summary>
        public ProjectValueModel(CustomerValue customer, ProjectValue project)
        {
            // Id and Name are the project's ProjectId and ProjectName under shorter names.
            Id = project.ProjectId;
            Name = project.ProjectName;
            AllowDoubleDataEntry = project.AllowDoubleDataEntry;
            AllowSubjectsToLogin = project.AllowSubjectsToLogin;
            AllowSubjectsToTurnOffNotifications = project.AllowSubjectsToTurnOffNotifications;
            AreSubjectsScreened = project.AreSubjectsScreened;
            BlindingMethod = project.BlindingMethod;
            DataEntryCss = project.DataEntryCss;
            DataEntryScript = project.DataEntryScript;
            DoubleDataEnterAllSubjects = project.DoubleDataEnterAllSubjects;
            HasCustomSubjectPortals = project.HasCustomSubjectPortals;
            HasIntervals = project.HasIntervals;
            IsAdverseEventInfoShown = project.IsAdverseEventInfoShown;
            IsInProduction = project.IsInProduction;
            IsMedicationInfoShown = project.IsMedicationInfoShown;
            IsProjectSpecificIdEditAllowed = project.IsProjectSpecificIdEditAllowed;
            IsProjectSpecificIdExportAllowed = project.IsProjectSpecificIdExportAllowed;
            IsRandomizationConfigured = project.IsRandomizationConfigured;
            IsReferenceIdExportAllowed = project.IsReferenceIdExportAllowed;
            IsSubjectNameExportAllowed = project.IsSubjectNameExportAllowed;
            IsSubjectSequenceBySite = project.IsSubjectSequenceBySite;
            MaxEnrollment = project.MaxEnrollment;

            // The project license takes precedence: a project license allowing 5,000,000 bytes
            // wins over a customer license allowing 10,000,000, and only a project with no license
            // falls back to the customer's value.
            if (project.CymeVikLicense == null)
                MaxDocumentUploadBytes = customer.CustomerLicense.MaxDocumentUploadBytes;
            else
                MaxDocumentUploadBytes = project.CymeVikLicense.MaxDocumentUploadBytes;

            NameForSubjectDataEntry = project.NameForSubjectDataEntry;
            ShowScreeningAndEnrollmentDate = project.ShowScreeningAndEnrollmentDate;
            // Exposed as ShowSubjectName although the source property is IsSubjectNameShown, so
            // the serialized name differs from the business object's.
            ShowSubjectName = project.IsSubjectNameShown;
            ProjectSpecificIdTemplate = project.ProjectSpecificIdTemplate;
            TemplatePrefixList = project.TemplatePrefixList;
            UseProjectSpecificId = project.UseProjectSpecificId;
            UseChangeReason = project.UseChangeReason;
            UseElectronicSignatures = project.UseElectronicSignatures;
            UseRandomization = project.UseRandomization;
            UseVersioning = project.UseVersioning;
        }

        #endregion
    }
}
