/*
 * Holds a flat, settable copy of a project's settings for the MVC layer. One constructor copies
 * each of the 33 properties one-to-one from CymeVik.Core.Value.ProjectValue, and the parameterless
 * one leaves them at their defaults. No property is checked, converted or derived, so every value
 * comes across exactly as the core object holds it, including nulls in the strings and in
 * MaxEnrollment.
 */
using System;
using CymeVik.Business.Randomizers;
using CymeVik.Core.Value;

namespace CymeVik.Web.App._mvc.Models.Entities
{
    /// <summary>
    /// Shares its simple name with the core type it copies from. Inside this namespace the bare
    /// name ProjectValue means this class, so the core type has to be written fully qualified.
    /// </summary>
    public class ProjectValue
    {
        #region Properties

        public Int32 CustomerId { get; set; }
        public Int32 ProjectId { get; set; }
        public Boolean AllowDoubleDataEntry { get; set; }
        public Boolean AllowSubjectsToLogin { get; set; }
        public Boolean AllowSubjectsToTurnOffNotifications { get; set; }
        public Boolean AreSubjectsScreened { get; set; }
        public BlindingMethod BlindingMethod { get; set; }
        public String DataEntryCss { get; set; }
        public String DataEntryScript { get; set; }
        public Boolean DoubleDataEnterAllSubjects { get; set; }
        public Boolean EnableSubjectPortals { get; set; }
        public Boolean HasIntervals { get; set; }
        public Boolean IsAdverseEventInfoShown { get; set; }
        public Boolean IsInProduction { get; set; }
        public Boolean IsMedicationInfoShown { get; set; }
        public Boolean IsProjectSpecificIdEditAllowed { get; set; }
        public Boolean IsProjectSpecificIdExportAllowed { get; set; }
        public Boolean IsRandomizationConfigured { get; set; }
        public Boolean IsReferenceIdExportAllowed { get; set; }
        public Boolean IsSubjectNameExportAllowed { get; set; }
        public Boolean IsSubjectNameShown { get; set; }
        public Boolean IsSubjectSequenceBySite { get; set; }
        /// <summary>
        /// Nullable, so a null in the core object stays null here instead of becoming 0.
        /// </summary>
        public Int32? MaxEnrollment { get; set; }
        public String NameForSubjectDataEntry { get; set; }
        public String ProjectName { get; set; }
        public String ProjectSpecificIdTemplate { get; set; }
        public String TemplatePrefixList { get; set; }
        public Boolean ShowScreeningAndEnrollmentDate { get; set; }
        public Boolean UseChangeReason { get; set; }
        public Boolean UseElectronicSignatures { get; set; }
        public Boolean UseProjectSpecificId { get; set; }
        public Boolean UseRandomization { get; set; }
        public Boolean UseVersioning { get; set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Leaves every Boolean false, CustomerId and ProjectId 0, and MaxEnrollment and each
        /// String null, for callers that fill the properties themselves.
        /// </summary>
        public ProjectValue()
        {
        }

        /// <summary>
        /// Copies property by property with no checks, and a null argument fails with a
        /// NullReferenceException on the first read. A property added to both types must also be
        /// added here, or it stays at its default.
        /// </summary>
        public ProjectValue(CymeVik.Core.Value.ProjectValue value)
        {
            CustomerId = value.CustomerId;
            ProjectId = value.ProjectId;
            AllowDoubleDataEntry = value.AllowDoubleDataEntry;
            AllowSubjectsToLogin = value.AllowSubjectsToLogin;
            AllowSubjectsToTurnOffNotifications = value.AllowSubjectsToTurnOffNotifications;
            AreSubjectsScreened = value.AreSubjectsScreened;
            BlindingMethod = value.BlindingMethod;
            DataEntryCss = value.DataEntryCss;
            DataEntryScript = value.DataEntryScript;
            DoubleDataEnterAllSubjects = value.DoubleDataEnterAllSubjects;
            EnableSubjectPortals = value.EnableSubjectPortals;
            HasIntervals = value.HasIntervals;
            IsAdverseEventInfoShown = value.IsAdverseEventInfoShown;
            IsInProduction = value.IsInProduction;
            IsMedicationInfoShown = value.IsMedicationInfoShown;
            IsProjectSpecificIdEditAllowed = value.IsProjectSpecificIdEditAllowed;
            IsProjectSpecificIdExportAllowed = value.IsProjectSpecificIdExportAllowed;
            IsRandomizationConfigured = value.IsRandomizationConfigured;
            IsReferenceIdExportAllowed = value.IsReferenceIdExportAllowed;
            IsSubjectNameExportAllowed = value.IsSubjectNameExportAllowed;
            IsSubjectNameShown = value.IsSubjectNameShown;
            IsSubjectSequenceBySite = value.IsSubjectSequenceBySite;
            MaxEnrollment = value.MaxEnrollment;
            NameForSubjectDataEntry = value.NameForSubjectDataEntry;
            ProjectName = value.ProjectName;
            ProjectSpecificIdTemplate = value.ProjectSpecificIdTemplate;
            TemplatePrefixList = value.TemplatePrefixList;
            ShowScreeningAndEnrollmentDate = value.ShowScreeningAndEnrollmentDate;
            UseChangeReason = value.UseChangeReason;
            UseElectronicSignatures = value.UseElectronicSignatures;
            UseProjectSpecificId = value.UseProjectSpecificId;
            UseRandomization = value.UseRandomization;
            UseVersioning = value.UseVersioning;
        }

        #endregion Public methods

    }
}
