/*
 * Flattens a ProjectValue into one object of ids, names, feature flags and limits that a
 * data-entry client reads. The constructor copies every value, often under a client-facing name
 * that differs from the source's, such as UseScreening from AreSubjectsScreened.
 * CreateForNonSecureResponse copies only nine identifying and sign-up values and leaves the rest
 * at their defaults.
 */
using System;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Rewards;
using CymeVik.Core.Value;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// The project settings a data-entry client works by.
	/// </summary>
	public class ProjectSummaryModel
	{
		public int Id { get; set; }
		public int CustomerId { get; set; }
		public string Code { get; set; }
		public string Name { get; set; }
		public string NameForSubjectDataEntry { get; set; }
		public bool AnonymousDataEntry { get; set; }
		public bool Registration { get; set; }
		public bool SubjectAccessible { get; set; }
		public BlindingMethod BlindingMethod { get; set; }
		/// <summary>
		/// The three CanExport flags and CanUpdateProjectSpecificId are read from
		/// IsProjectSpecificIdExportAllowed, IsReferenceIdExportAllowed, IsSubjectNameExportAllowed
		/// and IsProjectSpecificIdEditAllowed.
		/// </summary>
		public bool CanExportProjectSpecificId { get; set; }
		public bool CanExportReferenceId { get; set; }
		public bool CanExportSubjectName { get; set; }
		public bool CanUpdateProjectSpecificId { get; set; }
		public string DataEntryCss { get; set; }
		public string DataEntryScript { get; set; }
		public bool HasIntervals { get; set; }
		public bool HasPortal { get; set; }
		public bool HasStratificationFactors { get; set; }
		public bool HasSubjectReports { get; set; }
		public bool HasSubjectAccessibleSubjectReports { get; set; }
		/// <summary>
		/// This is computed from the project's status by RewardUtils.IsInProduction rather than
		/// read from a stored flag.
		/// </summary>
		public bool IsInProduction { get; set; }
		public bool IsRandomizationConfigured { get; set; }
		/// <summary>
		/// Holds either the licence's limit or int.MaxValue (2,147,483,647 bytes) when the project
		/// has no licence, so a client can compare any file size against it with no special case.
		/// </summary>
		public int MaxDocumentUploadBytes { get; set; }
		public bool UseAdverseEvents { get; set; }
		public bool UseChangeReason { get; set; }
		public bool UseCustomEntities { get; set; }
		/// <summary>
		/// UseDoubleDataEnterForAllSubjects comes from DoubleDataEnterAllSubjects, and
		/// UseDoubleDataEntry comes from AllowDoubleDataEntry; these are two separate source flags.
		/// </summary>
		public bool UseDoubleDataEnterForAllSubjects { get; set; }
		public bool UseDoubleDataEntry { get; set; }
		public bool UseElectronicSignatures { get; set; }
		public bool UseMedications { get; set; }
		public bool UseProjectSpecificId { get; set; }
		public bool UseRandomization { get; set; }
		public bool UseRewards { get; set; }
		public bool AllowRewardRedemption { get; set; }
		public bool UseScreening { get; set; }
		public bool UseScreeningAndEnrollmentDate { get; set; }
		public bool UseSubjectName { get; set; }
		public bool UseVersioning { get; set; }
		public DateTime LastUpdateDate { get; set; }

		public ProjectSummaryModel()
		{
		}

		public ProjectSummaryModel(ProjectValue project)
		{
			Id = project.ProjectId;
			CustomerId = project.CustomerId;
			Code = project.Code;
			Name = project.ProjectName;
			NameForSubjectDataEntry = project.EffectiveNameForSubjectDataEntry;
			AnonymousDataEntry = project.AnonymousDataEntry;
			Registration = project.Registration;
			SubjectAccessible = project.SubjectAccessible;
			BlindingMethod = project.BlindingMethod;
			CanExportProjectSpecificId = project.IsProjectSpecificIdExportAllowed;
			CanExportReferenceId = project.IsReferenceIdExportAllowed;
			CanExportSubjectName = project.IsSubjectNameExportAllowed;
			CanUpdateProjectSpecificId = project.IsProjectSpecificIdEditAllowed;
			DataEntryCss = project.DataEntryCss;
			DataEntryScript = project.DataEntryScript;
			HasIntervals = project.HasIntervals;
			HasPortal = project.HasPortal;
			HasStratificationFactors = project.HasStratificationFactors;
			HasSubjectReports = project.HasSubjectReports;
			HasSubjectAccessibleSubjectReports = project.HasSubjectAccessibleSubjectReports;
			IsInProduction = RewardUtils.IsInProduction(project.Status);
			IsRandomizationConfigured = project.IsRandomizationConfigured;
			// Without a licence there is no upload limit.
			MaxDocumentUploadBytes = project.CymeVikLicense == null ? int.MaxValue : project.CymeVikLicense.MaxDocumentUploadBytes;
			// UseAdverseEvents, UseMedications, UseScreeningAndEnrollmentDate and UseSubjectName
			// are read from the project's IsAdverseEventInfoShown, IsMedicationInfoShown,
			// ShowScreeningAndEnrollmentDate and IsSubjectNameShown.
			UseAdverseEvents = project.IsAdverseEventInfoShown;
			UseChangeReason = project.UseChangeReason;
			UseCustomEntities = project.UseCustomEntities;
			UseDoubleDataEnterForAllSubjects = project.DoubleDataEnterAllSubjects;
			UseDoubleDataEntry = project.AllowDoubleDataEntry;
			UseElectronicSignatures = project.UseElectronicSignatures;
			UseMedications = project.IsMedicationInfoShown;
			UseProjectSpecificId = project.UseProjectSpecificId;
			UseRandomization = project.UseRandomization;
			UseRewards = project.UseRewards;
			AllowRewardRedemption = project.AllowRewardRedemption;
			UseScreening = project.AreSubjectsScreened;
			UseScreeningAndEnrollmentDate = project.ShowScreeningAndEnrollmentDate;
			UseSubjectName = project.IsSubjectNameShown;
			UseVersioning = project.UseVersioning;
			LastUpdateDate = project.LastUpdateDate;
		}

		/// <summary>
		/// For callers that are not signed in (looking a project up by its code): only what a
		/// sign-up or anonymous entry page shows.
		/// </summary>
		public static ProjectSummaryModel CreateForNonSecureResponse(ProjectValue project)
		{
			// Every value not listed keeps its default: flags are false, MaxDocumentUploadBytes is
			// 0, and strings such as DataEntryScript are null. A property added to the class is
			// left out of this response unless it is also set here.
			return new ProjectSummaryModel
			{
				Id = project.ProjectId,
				CustomerId = project.CustomerId,
				Code = project.Code,
				Name = project.ProjectName,
				NameForSubjectDataEntry = project.EffectiveNameForSubjectDataEntry,
				AnonymousDataEntry = project.AnonymousDataEntry,
				Registration = project.Registration,
				SubjectAccessible = project.SubjectAccessible,
				LastUpdateDate = project.LastUpdateDate
			};
		}
	}
}
