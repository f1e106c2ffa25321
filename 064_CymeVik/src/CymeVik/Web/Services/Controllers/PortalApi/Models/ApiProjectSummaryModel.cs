/*
 * Turns a ProjectValue into a flat set of project settings for the portal API. The constructor
 * that takes a project copies most values under new names, such as SubjectAccessible to
 * EnableSubjectPortals and HasPortal to HasSubjectPortals. It also fixes two flags to constants,
 * derives IsInProduction from the status, and picks an upload limit depending on whether a license
 * is attached. The parameterless constructor leaves everything at its default so properties can be
 * set one by one.
 */
using System;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiProjectSummaryModel
    {
        public bool AllowSubjectsToTurnOffNotifications { get; set; }
        public BlindingMethod BlindingMethod { get; set; }
        public bool CanExportProjectSpecificId { get; set; }
        public bool CanExportReferenceId { get; set; }
        public bool CanExportSubjectName { get; set; }
        public bool CanUpdateProjectSpecificId { get; set; }
        public string DataEntryCss { get; set; }
        public string DataEntryScript { get; set; }
        public bool EnableSubjectPortals { get; set; }
        public bool HasIntervals { get; set; }
        public bool HasStratificationFactors { get; set; }
        public bool HasSubjectPortals { get; set; }
        public int Id { get; set; }
        public bool IsInProduction { get; set; }
        public bool IsRandomizationConfigured { get; set; }
        public int MaxDocumentUploadBytes { get; set; }
        public string Name { get; set; }
        public bool UseAdverseEvents { get; set; }
        public bool UseChangeReason { get; set; }
        public bool UseDoubleDataEnterForAllSubjects { get; set; }
        public bool UseDoubleDataEntry { get; set; }
        public bool UseElectronicSignatures { get; set; }
        public bool UseLegacyPortal { get; set; }
        public bool UseMedications { get; set; }
        public bool UseProjectSpecificId { get; set; }
        public bool UseRandomization { get; set; }
        public bool UseScreening { get; set; }
        public bool UseScreeningAndEnrollmentDate { get; set; }
        public bool UseSubjectName { get; set; }
        public bool UseVersioning { get; set; }
        public DateTime LastUpdateDate { get; set; }

        /// <summary>
        /// Leaves every flag false, every string null, every number zero and LastUpdateDate at
        /// DateTime.MinValue.
        /// </summary>
        public ApiProjectSummaryModel() { }

        /// <summary>
        /// Reads project without a null check, so a null project throws NullReferenceException on
        /// the first assignment; a null CymeVikLicense, by contrast, is handled below.
        /// </summary>
        public ApiProjectSummaryModel(ProjectValue project)
        {
            LastUpdateDate = project.LastUpdateDate;
            Id = project.ProjectId;
            Name = project.ProjectName;
            UseDoubleDataEntry = project.AllowDoubleDataEntry;

            // These two values do not come from the project: every model built here reports
            // UseLegacyPortal as false and AllowSubjectsToTurnOffNotifications as true.
            UseLegacyPortal = false;
            AllowSubjectsToTurnOffNotifications = true;
            BlindingMethod = project.BlindingMethod;
            DataEntryScript = project.DataEntryScript;
            DataEntryCss = project.DataEntryCss;
            EnableSubjectPortals = project.SubjectAccessible;
            HasIntervals = project.HasIntervals;
            HasStratificationFactors = project.HasStratificationFactors;
            HasSubjectPortals = project.HasPortal;
            UseScreening = project.AreSubjectsScreened;
            UseDoubleDataEnterForAllSubjects = project.DoubleDataEnterAllSubjects;
            UseAdverseEvents = project.IsAdverseEventInfoShown;
            // Only ProjectStatus.Active counts as production; any other status yields false.
            IsInProduction = project.Status == ProjectStatus.Active;
            UseMedications = project.IsMedicationInfoShown;
            CanUpdateProjectSpecificId = project.IsProjectSpecificIdEditAllowed;
            CanExportProjectSpecificId = project.IsProjectSpecificIdExportAllowed;
            IsRandomizationConfigured = project.IsRandomizationConfigured;
            CanExportReferenceId = project.IsReferenceIdExportAllowed;
            CanExportSubjectName = project.IsSubjectNameExportAllowed;
            UseSubjectName = project.IsSubjectNameShown;

            // With no license object the limit falls back to int.MaxValue, 2,147,483,647 bytes,
            // the largest value the property can hold; with a license, the license's own
            // MaxDocumentUploadBytes is used as is.
            if (project.CymeVikLicense == null)
                MaxDocumentUploadBytes = int.MaxValue;
            else
                MaxDocumentUploadBytes = project.CymeVikLicense.MaxDocumentUploadBytes;

            UseScreeningAndEnrollmentDate = project.ShowScreeningAndEnrollmentDate;
            UseProjectSpecificId = project.UseProjectSpecificId;
            UseChangeReason = project.UseChangeReason;
            UseElectronicSignatures = project.UseElectronicSignatures;
            UseRandomization = project.UseRandomization;
            UseVersioning = project.UseVersioning;
        }
    }
}
