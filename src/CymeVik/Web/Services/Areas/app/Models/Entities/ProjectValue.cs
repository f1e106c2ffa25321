/*
 * Data-contract copy of a project's settings for serialization, filled from the core ProjectValue
 * type. The copy constructor assigns each of the 44 data members one to one, with no conversion or
 * checks; the parameterless constructor leaves them all at their defaults. A member added to this
 * class must be assigned in the constructor as well, or copies will carry its default.
 */
namespace CymeVik.Web.Services.Areas.app.Models.Entities {
	using System;
	using System.Runtime.Serialization;

	using Enums            = CymeVik.Common.Core.Enums;
	using Randomizers      = CymeVik.Business.Randomizers;
	using Value            = CymeVik.Core.Value;

	/// <summary>
	/// The contract name is fixed to "ProjectValue", so moving or renaming the class namespace does
	/// not change it.
	/// </summary>
	[Serializable]
	[DataContract(Name = "ProjectValue")]
	public class ProjectValue {

		#region Constructors

		/// <summary>
		/// Here every bool is false, every number zero, and every nullable and string null.
		/// </summary>
		public ProjectValue() { }

		/// <summary>
		/// value must not be null; a null throws NullReferenceException at the first read. String
		/// members end up referring to the same instances as the source.
		/// </summary>
		public ProjectValue(Value.ProjectValue value) {
			CustomerId                       = value.CustomerId;
			ProjectId                        = value.ProjectId;
			AllowDoubleDataEntry             = value.AllowDoubleDataEntry;
			AnonymousDataEntry               = value.AnonymousDataEntry;
			AllowRewardRedemption            = value.AllowRewardRedemption;
			SubjectAccessible                = value.SubjectAccessible;
			BlindingMethod                   = value.BlindingMethod;
			DataEntryCss                     = value.DataEntryCss;
			DataEntryScript                  = value.DataEntryScript;
			DoubleDataEnterAllSubjects       = value.DoubleDataEnterAllSubjects;
			EndDate                          = value.EndDate;
			HasIntervals                     = value.HasIntervals;
			HasPortal                        = value.HasPortal;
			IsAdverseEventInfoShown          = value.IsAdverseEventInfoShown;
			IsMedicationInfoShown            = value.IsMedicationInfoShown;
			IsProjectSpecificIdEditAllowed   = value.IsProjectSpecificIdEditAllowed;
			IsProjectSpecificIdExportAllowed = value.IsProjectSpecificIdExportAllowed;
			IsRandomizationConfigured        = value.IsRandomizationConfigured;
			IsReferenceIdExportAllowed       = value.IsReferenceIdExportAllowed;
			IsSubjectNameExportAllowed       = value.IsSubjectNameExportAllowed;
			IsSubjectNameShown               = value.IsSubjectNameShown;
			IsSubjectSequenceBySite          = value.IsSubjectSequenceBySite;
			MaxEnrollment                    = value.MaxEnrollment;
			NameForSubjectDataEntry          = value.NameForSubjectDataEntry;
			Code                             = value.Code;
			ProjectName                      = value.ProjectName;
			ProjectSpecificIdTemplate        = value.ProjectSpecificIdTemplate;
			ProjectVariablesHeadingForSubjects = value.ProjectVariablesHeadingForSubjects;
			Registration                     = value.Registration;
			RewardPointsPerDollar            = value.RewardPointsPerDollar;
			ShowScreeningAndEnrollmentDate   = value.ShowScreeningAndEnrollmentDate;
			StartDate                        = value.StartDate;
			Status                           = value.Status;
			AreSubjectsScreened              = value.AreSubjectsScreened;
			TangoAlertEmailAddress           = value.TangoAlertEmailAddress;
			TangoBalanceAlertThreshold       = value.TangoBalanceAlertThreshold;
			TemplatePrefixList               = value.TemplatePrefixList;
			UseChangeReason                  = value.UseChangeReason;
			UseCustomEntities                = value.UseCustomEntities;
			UseElectronicSignatures          = value.UseElectronicSignatures;
			UseProjectSpecificId             = value.UseProjectSpecificId;
			UseRandomization                 = value.UseRandomization;
			UseRewards                       = value.UseRewards;
			UseVersioning                    = value.UseVersioning;
		}

		#endregion

		#region DataContract Accessors

		[DataMember]
		public int CustomerId { get; set; }

		[DataMember]
		public int ProjectId { get; set; }

		[DataMember]
		public bool AllowDoubleDataEntry { get; set; }

		[DataMember]
		public bool AnonymousDataEntry { get; set; }

		/// <summary>
		/// This setter and several below are internal, so code outside this assembly can set them
		/// only through this constructor or through deserialization.
		/// </summary>
		[DataMember]
		public bool AllowRewardRedemption { get; internal set; }

		[DataMember]
		public bool AreSubjectsScreened { get; set; }

		/// <summary>
		/// The enum comes from the randomizers namespace; DataContract serialization writes it as
		/// the member name, not the number.
		/// </summary>
		[DataMember]
		public Randomizers.BlindingMethod BlindingMethod { get; set; }

		[DataMember]
		public string DataEntryCss { get; set; }

		[DataMember]
		public string DataEntryScript { get; set; }

		[DataMember]
		public bool DoubleDataEnterAllSubjects { get; set; }

		[DataMember]
		public DateTime? EndDate { get; internal set; }

		[DataMember]
		public bool HasIntervals { get; set; }

		[DataMember]
		public bool HasPortal { get; set; }

		[DataMember]
		public bool IsAdverseEventInfoShown { get; set; }

		[DataMember]
		public bool IsMedicationInfoShown { get; set; }

		[DataMember]
		public bool IsProjectSpecificIdEditAllowed { get; set; }

		[DataMember]
		public bool IsProjectSpecificIdExportAllowed { get; set; }

		[DataMember]
		public bool IsRandomizationConfigured { get; set; }

		[DataMember]
		public bool IsReferenceIdExportAllowed { get; set; }

		[DataMember]
		public bool IsSubjectNameExportAllowed { get; set; }

		[DataMember]
		public bool IsSubjectNameShown { get; set; }

		[DataMember]
		public bool IsSubjectSequenceBySite { get; set; }

		/// <summary>
		/// A null source value is copied as null; it is not replaced with zero.
		/// </summary>
		[DataMember]
		public int? MaxEnrollment { get; set; }

		[DataMember]
		public string NameForSubjectDataEntry { get; set; }

		[DataMember]
		public string Code { get; internal set; }

		[DataMember]
		public string ProjectName { get; set; }

		[DataMember]
		public string ProjectSpecificIdTemplate { get; set; }

		[DataMember]
		public string ProjectVariablesHeadingForSubjects { get; internal set; }

		[DataMember]
		public bool Registration { get; internal set; }

		[DataMember]
		public int? RewardPointsPerDollar { get; internal set; }

		[DataMember]
		public bool ShowScreeningAndEnrollmentDate { get; set; }

		[DataMember]
		public DateTime? StartDate { get; internal set; }

		/// <summary>
		/// Like BlindingMethod, the status is serialized by enum member name.
		/// </summary>
		[DataMember]
		public Enums.ProjectStatus Status { get; set; }

		[DataMember]
		public bool SubjectAccessible { get; set; }

		[DataMember]
		public string TangoAlertEmailAddress { get; internal set; }

		[DataMember]
		public int? TangoBalanceAlertThreshold { get; internal set; }

		[DataMember]
		public string TemplatePrefixList { get; set; }

		[DataMember]
		public bool UseChangeReason { get; set; }

		[DataMember]
		public bool UseCustomEntities { get; set; }

		[DataMember]
		public bool UseElectronicSignatures { get; set; }

		[DataMember]
		public bool UseProjectSpecificId { get; set; }

		[DataMember]
		public bool UseRandomization { get; set; }

		[DataMember]
		public bool UseRewards { get; set; }

		[DataMember]
		public bool UseVersioning { get; set; }

		#endregion

	}
}
