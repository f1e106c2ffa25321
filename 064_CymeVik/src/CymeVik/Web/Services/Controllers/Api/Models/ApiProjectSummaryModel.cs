/*
 * Summarizes a project's settings and feature switches for API clients. The ProjectValue
 * constructor copies them, mostly one to one, but many are renamed, so match a property by the
 * source member it reads, not by its name. The constructor also works out the upload size limit
 * from the project's license.
 */
using System;
using CymeVik.Business.Randomizers;
using CymeVik.Core.Value;
using CymeVik.Web.Services.Models;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Projects;
using ProjectValue = CymeVik.Core.Value.ProjectValue;

namespace CymeVik.Web.Services.Controllers.Api.Models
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

		/// <summary>
		/// Counted in bytes and capped by the int range, so it can report at most 2,147,483,647.
		/// </summary>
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

		public ApiProjectSummaryModel()
		{
		}

		public ApiProjectSummaryModel(ProjectValue project)
		{
			// Every property is filled from the ProjectValue; there is no reverse mapping.
			this.LastUpdateDate = project.LastUpdateDate;

			this.Id = project.ProjectId;
			this.Name = project.ProjectName;
			this.UseDoubleDataEntry = project.AllowDoubleDataEntry;
			// UseLegacyPortal is read from AllowSubjectsToLogin, not from a portal setting.
			this.UseLegacyPortal = project.AllowSubjectsToLogin;
			this.AllowSubjectsToTurnOffNotifications = project.AllowSubjectsToTurnOffNotifications;
			this.BlindingMethod = project.BlindingMethod;
			this.DataEntryScript = project.DataEntryScript;
			this.DataEntryCss = project.DataEntryCss;
			// EnableSubjectPortals and HasSubjectPortals both read
			// HasSubjectPortalsOrLegacyPortal, so they always hold the same value.
			this.EnableSubjectPortals = project.HasSubjectPortalsOrLegacyPortal;
			this.HasIntervals = project.HasIntervals;
			this.HasStratificationFactors = project.HasStratificationFactors;
			this.HasSubjectPortals = project.HasSubjectPortalsOrLegacyPortal;
			// UseScreening comes from AreSubjectsScreened, and UseDoubleDataEnterForAllSubjects
			// comes from DoubleDataEnterAllSubjects.
			this.UseScreening = project.AreSubjectsScreened;
			this.UseDoubleDataEnterForAllSubjects = project.DoubleDataEnterAllSubjects;
			this.UseAdverseEvents = project.IsAdverseEventInfoShown;
			this.IsInProduction = project.IsInProduction;
			this.UseMedications = project.IsMedicationInfoShown;
			this.CanUpdateProjectSpecificId = project.IsProjectSpecificIdEditAllowed;
			this.CanExportProjectSpecificId = project.IsProjectSpecificIdExportAllowed;
			this.IsRandomizationConfigured = project.IsRandomizationConfigured;
			this.CanExportReferenceId = project.IsReferenceIdExportAllowed;
			this.CanExportSubjectName = project.IsSubjectNameExportAllowed;
			this.UseSubjectName = project.IsSubjectNameShown;
			
			// With no license there is no limit to read, so the largest int is reported. Uploads
			// are then bounded only by the range of this property.
			if (project.CymeVikLicense == null)
			{
				this.MaxDocumentUploadBytes = Int32.MaxValue;
			}
			else
			{
				// With a license, its limit is passed through unchanged, even when it is zero.
				this.MaxDocumentUploadBytes = project.CymeVikLicense.MaxDocumentUploadBytes; // the number of bytes that an uploaded file can be
			}

			// UseScreeningAndEnrollmentDate comes from ShowScreeningAndEnrollmentDate. The
			// remaining Use flags copy members with matching names.
			this.UseScreeningAndEnrollmentDate = project.ShowScreeningAndEnrollmentDate;
			this.UseProjectSpecificId = project.UseProjectSpecificId;
			this.UseChangeReason = project.UseChangeReason;
			this.UseElectronicSignatures = project.UseElectronicSignatures;
			this.UseRandomization = project.UseRandomization;
			this.UseVersioning = project.UseVersioning;
		}
	}
}
