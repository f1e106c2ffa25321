/*
 * Describes the columns of five entities (portal, portal page, preference, project and project
 * subject) as metadata objects that other code can read field by field. Each class derives from
 * MetadataBase<object> and exposes one public readonly PropertyMetadata per column. Each entry is
 * built from the column name, a boolean flag, an optional length and the CLR type. Field
 * initializers fill the entries when an instance is created, and every constructor only chains to
 * the parameterless base constructor. In each entry shown, the name string is spelled exactly like
 * the field that holds it, so renaming one without the other breaks that match.
 */
using System;
using System.Xml.Serialization;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
    /// <summary>
    /// Defines the metadata of the PortalMetadata entity. 
    /// </summary>
    /// <remarks>Not all entities may have metadata. The PortalMetadata entity was decorated for long text, max length, nullable fields etc.</remarks>
    public class PortalMetadata 
		: MetadataBase<object>
    {           
        /// <summary>
        /// The exposed portal id.
        /// </summary>
        public readonly PropertyMetadata PortalId =	new PropertyMetadata("PortalId", false, null, typeof(System.Int32));
		/// <summary>
		/// ProjectId and SiteId pass true as the flag, while the PortalId key above passes false.
		/// In this class the flag is false for the key, Description, Fqdn, SubjectPortalPath,
		/// BootstrapThemeUrl and RowVersion, and true for every other column.
		/// </summary>
		public readonly PropertyMetadata ProjectId =	new PropertyMetadata("ProjectId", true, null, typeof(System.Int32));
		public readonly PropertyMetadata SiteId =	new PropertyMetadata("SiteId", true, null, typeof(System.Int32));
        /// <summary>
        /// The code for the Portal
        /// </summary>
		public readonly PropertyMetadata Code =	new PropertyMetadata("Code", true, 255, typeof(System.String));
		/// <summary>
		/// Name is limited to 80 by its length argument, against 255 for Code, so a value that fits
		/// Code can still be too long for Name.
		/// </summary>
		public readonly PropertyMetadata Name =	new PropertyMetadata("Name", true, 80, typeof(System.String));
		/// <summary>
		/// Description is flagged false and given a length of 500; the same pairing is used for
		/// Description in PortalPageMetadata.
		/// </summary>
		public readonly PropertyMetadata Description =	new PropertyMetadata("Description", false, 500, typeof(System.String));
        /// <summary>
        /// The URL or host header for which this portal should be loaded.
        /// </summary>
		public readonly PropertyMetadata Fqdn =	new PropertyMetadata("Fqdn", false, 255, typeof(System.String));
		/// <summary>
		/// Non-string columns such as this Int32 pass null for the length. In this file every
		/// Int32, Boolean, Guid, DateTime and Binary entry does so.
		/// </summary>
		public readonly PropertyMetadata PreferredUrlTypeId =	new PropertyMetadata("PreferredUrlTypeId", true, null, typeof(System.Int32));
		public readonly PropertyMetadata UserTypeId =	new PropertyMetadata("UserTypeId", true, null, typeof(System.Int32));
		/// <summary>
		/// Every Boolean entry in this file, in all five classes, passes true as the flag.
		/// </summary>
		public readonly PropertyMetadata AllowAnonymousDataEntry =	new PropertyMetadata("AllowAnonymousDataEntry", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata AllowRegistration =	new PropertyMetadata("AllowRegistration", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata SendEncounterDueNotifications =	new PropertyMetadata("SendEncounterDueNotifications", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata EnableSubjectPortal =	new PropertyMetadata("EnableSubjectPortal", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata SubjectPortalPath =	new PropertyMetadata("SubjectPortalPath", false, 255, typeof(System.String));
		public readonly PropertyMetadata BootstrapThemeUrl =	new PropertyMetadata("BootstrapThemeUrl", false, 255, typeof(System.String));
		/// <summary>
		/// GlobalId is a Guid flagged true with no length. The same triple is repeated in
		/// PortalPageMetadata and ProjectMetadata.
		/// </summary>
		public readonly PropertyMetadata GlobalId =	new PropertyMetadata("GlobalId", true, null, typeof(System.Guid));
		/// <summary>
		/// RowVersion is typed as System.Data.Linq.Binary, so this assembly must reference
		/// System.Data.Linq to compile. The entry is flagged false with no length, here and in
		/// PortalPageMetadata.
		/// </summary>
		public readonly PropertyMetadata RowVersion =	new PropertyMetadata("RowVersion", false, null, typeof(System.Data.Linq.Binary));
		public readonly PropertyMetadata IsDefault =	new PropertyMetadata("IsDefault", true, null, typeof(System.Boolean));

        /// <summary>
        /// C# runs field initializers before the base constructor call. All PropertyMetadata fields
        /// above already hold their values by the time MetadataBase&lt;object&gt;'s constructor
        /// body executes.
        /// </summary>
        public PortalMetadata() :
			base()
		{
        }            
    }        
    /// <summary>
    /// Defines the metadata of the PortalPageMetadata entity. 
    /// </summary>
    /// <remarks>Not all entities may have metadata. The PortalPageMetadata entity was decorated for long text, max length, nullable fields etc.</remarks>
    public class PortalPageMetadata 
		: MetadataBase<object>
    {           
        /// <summary>
        /// The exposed portal page id.
        /// </summary>
        public readonly PropertyMetadata PortalPageId =	new PropertyMetadata("PortalPageId", false, null, typeof(System.Int32));
		/// <summary>
		/// PortalId is flagged true here but false in PortalMetadata. Each class creates its own
		/// PropertyMetadata instances, so the two entries are independent even though they share a
		/// name.
		/// </summary>
		public readonly PropertyMetadata PortalId =	new PropertyMetadata("PortalId", true, null, typeof(System.Int32));
		/// <summary>
		/// ParentPortalPageId is an Int32 flagged false, unlike the PortalId and PageTypeId
		/// integers beside it, which are flagged true.
		/// </summary>
		public readonly PropertyMetadata ParentPortalPageId =	new PropertyMetadata("ParentPortalPageId", false, null, typeof(System.Int32));
		public readonly PropertyMetadata PageTypeId =	new PropertyMetadata("PageTypeId", true, null, typeof(System.Int32));
		public readonly PropertyMetadata IsParent =	new PropertyMetadata("IsParent", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata Name =	new PropertyMetadata("Name", true, 80, typeof(System.String));
		public readonly PropertyMetadata Code =	new PropertyMetadata("Code", true, 80, typeof(System.String));
		/// <summary>
		/// Path allows 250 characters, five fewer than the 255 given to the path and URL columns in
		/// PortalMetadata.
		/// </summary>
		public readonly PropertyMetadata Path =	new PropertyMetadata("Path", true, 250, typeof(System.String));
		public readonly PropertyMetadata Description =	new PropertyMetadata("Description", false, 500, typeof(System.String));
		public readonly PropertyMetadata Title =	new PropertyMetadata("Title", false, 80, typeof(System.String));
		/// <summary>
		/// Template is a String flagged true but passes null for the length, unlike the other text
		/// columns of this class, which each give a number.
		/// </summary>
		public readonly PropertyMetadata Template =	new PropertyMetadata("Template", true, null, typeof(System.String));
		/// <summary>
		/// ConsolidatedTitle shares Title's limit of 80, so a Title value that fits also fits here.
		/// </summary>
		public readonly PropertyMetadata ConsolidatedTitle =	new PropertyMetadata("ConsolidatedTitle", false, 80, typeof(System.String));
		/// <summary>
		/// ConsolidatedTemplate, like Template, is a String with a null length. It differs from
		/// Template only in passing false as the flag.
		/// </summary>
		public readonly PropertyMetadata ConsolidatedTemplate =	new PropertyMetadata("ConsolidatedTemplate", false, null, typeof(System.String));
		public readonly PropertyMetadata GlobalId =	new PropertyMetadata("GlobalId", true, null, typeof(System.Guid));
		public readonly PropertyMetadata RowVersion =	new PropertyMetadata("RowVersion", false, null, typeof(System.Data.Linq.Binary));

        /// <summary>
        /// Only chains to base(); the entries come from the field initializers above.
        /// </summary>
        public PortalPageMetadata() :
			base()
		{
        }            
    }        
    /// <summary>
    /// Defines the metadata of the PreferenceMetadata entity. 
    /// </summary>
    /// <remarks>Not all entities may have metadata. The PreferenceMetadata entity was decorated for long text, max length, nullable fields etc.</remarks>
    public class PreferenceMetadata 
		: MetadataBase<object>
    {           
        /// <summary>
        /// The exposed user preference id.
        /// </summary>
        public readonly PropertyMetadata UserPreferenceId =	new PropertyMetadata("UserPreferenceId", false, null, typeof(System.Int32));
		/// <summary>
		/// CustomerId is flagged false here, while the same column name in ProjectMetadata is
		/// flagged true.
		/// </summary>
		public readonly PropertyMetadata CustomerId =	new PropertyMetadata("CustomerId", false, null, typeof(System.Int32));
		public readonly PropertyMetadata UserId =	new PropertyMetadata("UserId", true, null, typeof(System.Int32));
        /// <summary>
        /// Component is an optional-looking text column of at most 80 characters, flagged false.
        /// </summary>
        public readonly PropertyMetadata Component =	new PropertyMetadata("Component", false, 80, typeof(System.String));
		public readonly PropertyMetadata Name =	new PropertyMetadata("Name", true, 255, typeof(System.String));
		/// <summary>
		/// Value allows 1024 characters, the largest finite length in this file. Only the
		/// int.MaxValue entries in ProjectMetadata are larger.
		/// </summary>
		public readonly PropertyMetadata Value =	new PropertyMetadata("Value", true, 1024, typeof(System.String));
		
        /// <summary>
        /// Only chains to base(); the six entries above are set by their initializers.
        /// </summary>
        public PreferenceMetadata() :
			base()
		{
        }            
    }        
    /// <summary>
    /// Defines the metadata of the ProjectMetadata entity. 
    /// </summary>
    /// <remarks>Not all entities may have metadata. The ProjectMetadata entity was decorated for long text, max length, nullable fields etc.</remarks>
    public class ProjectMetadata 
		: MetadataBase<object>
    {           
        /// <summary>
        /// The exposed project id.
        /// </summary>
        public readonly PropertyMetadata ProjectId =	new PropertyMetadata("ProjectId", false, null, typeof(System.Int32));
		/// <summary>
		/// CustomerId is flagged true and ProjectName true with 80, while the next three text
		/// columns are flagged false.
		/// </summary>
		public readonly PropertyMetadata CustomerId =	new PropertyMetadata("CustomerId", true, null, typeof(System.Int32));
		public readonly PropertyMetadata ProjectName =	new PropertyMetadata("ProjectName", true, 80, typeof(System.String));
		public readonly PropertyMetadata NameForSubjectDataEntry =	new PropertyMetadata("NameForSubjectDataEntry", false, 80, typeof(System.String));
		public readonly PropertyMetadata Code =	new PropertyMetadata("Code", false, 80, typeof(System.String));
		/// <summary>
		/// int.MaxValue (2,147,483,647) is passed as the length for six text columns in
		/// ProjectMetadata: this one plus DataEntryCss, AdePassMessage, AdeFailMessage,
		/// DataEntryScript and ThemeCss. No .NET string can be longer than int.MaxValue characters,
		/// so a comparison against this length can never reject a value on size.
		/// </summary>
		public readonly PropertyMetadata ProjectVariablesHeadingForSubjects =	new PropertyMetadata("ProjectVariablesHeadingForSubjects", false, int.MaxValue, typeof(System.String));
		public readonly PropertyMetadata AreSubjectsScreened =	new PropertyMetadata("AreSubjectsScreened", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata SubjectAccessible =	new PropertyMetadata("SubjectAccessible", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata AllowDoubleDataEntry =	new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata DoubleDataEnterAllSubjects =	new PropertyMetadata("DoubleDataEnterAllSubjects", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata IsMedicationInfoShown =	new PropertyMetadata("IsMedicationInfoShown", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata IsAdverseEventInfoShown =	new PropertyMetadata("IsAdverseEventInfoShown", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata IsSubjectNameShown =	new PropertyMetadata("IsSubjectNameShown", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata IsSubjectNameExportAllowed =	new PropertyMetadata("IsSubjectNameExportAllowed", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata IsReferenceIdExportAllowed =	new PropertyMetadata("IsReferenceIdExportAllowed", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata AnonymousDataEntry =	new PropertyMetadata("AnonymousDataEntry", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata Registration =	new PropertyMetadata("Registration", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata UseProjectSpecificId =	new PropertyMetadata("UseProjectSpecificId", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata IsProjectSpecificIdEditAllowed =	new PropertyMetadata("IsProjectSpecificIdEditAllowed", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata IsProjectSpecificIdExportAllowed =	new PropertyMetadata("IsProjectSpecificIdExportAllowed", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata IsSubjectSequenceBySite =	new PropertyMetadata("IsSubjectSequenceBySite", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata ShowScreeningAndEnrollmentDate =	new PropertyMetadata("ShowScreeningAndEnrollmentDate", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata UseChangeReason =	new PropertyMetadata("UseChangeReason", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata UseCustomEntities =	new PropertyMetadata("UseCustomEntities", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata UseElectronicSignatures =	new PropertyMetadata("UseElectronicSignatures", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata UseRandomization =	new PropertyMetadata("UseRandomization", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata UseRewards =	new PropertyMetadata("UseRewards", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata AllowRewardRedemption =	new PropertyMetadata("AllowRewardRedemption", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata UseVersioning =	new PropertyMetadata("UseVersioning", true, null, typeof(System.Boolean));
		/// <summary>
		/// SubjectSequence is flagged true, while the counts MaxEnrollment, RewardPointsPerDollar
		/// and TangoBalanceAlertThreshold are flagged false.
		/// </summary>
		public readonly PropertyMetadata SubjectSequence =	new PropertyMetadata("SubjectSequence", true, null, typeof(System.Int32));
		public readonly PropertyMetadata MaxEnrollment =	new PropertyMetadata("MaxEnrollment", false, null, typeof(System.Int32));
		public readonly PropertyMetadata RewardPointsPerDollar =	new PropertyMetadata("RewardPointsPerDollar", false, null, typeof(System.Int32));
		/// <summary>
		/// StartDate and EndDate are DateTime entries flagged false. The two change-date columns
		/// further down are flagged true.
		/// </summary>
		public readonly PropertyMetadata StartDate =	new PropertyMetadata("StartDate", false, null, typeof(System.DateTime));
		public readonly PropertyMetadata EndDate =	new PropertyMetadata("EndDate", false, null, typeof(System.DateTime));
		public readonly PropertyMetadata StatusId =	new PropertyMetadata("StatusId", true, null, typeof(System.Int32));
		/// <summary>
		/// LicenseKey and the next string and list columns use 256 rather than the 255 used for
		/// TangoAlertEmailAddress. Of these, LicenseKey alone is flagged true.
		/// </summary>
		public readonly PropertyMetadata LicenseKey =	new PropertyMetadata("LicenseKey", true, 256, typeof(System.String));
		public readonly PropertyMetadata ProjectSpecificIdTemplate =	new PropertyMetadata("ProjectSpecificIdTemplate", false, 256, typeof(System.String));
		/// <summary>
		/// All six Tango-prefixed entries are flagged false. The string ones are capped at 255 or
		/// 80.
		/// </summary>
		public readonly PropertyMetadata TangoAlertEmailAddress =	new PropertyMetadata("TangoAlertEmailAddress", false, 255, typeof(System.String));
		public readonly PropertyMetadata TangoBalanceAlertThreshold =	new PropertyMetadata("TangoBalanceAlertThreshold", false, null, typeof(System.Int32));
		public readonly PropertyMetadata TangoAccountId =	new PropertyMetadata("TangoAccountId", false, 80, typeof(System.String));
		public readonly PropertyMetadata TangoGroupId =	new PropertyMetadata("TangoGroupId", false, 80, typeof(System.String));
		public readonly PropertyMetadata TangoTestAccountId =	new PropertyMetadata("TangoTestAccountId", false, 80, typeof(System.String));
		public readonly PropertyMetadata TangoTestGroupId =	new PropertyMetadata("TangoTestGroupId", false, 80, typeof(System.String));
		public readonly PropertyMetadata TemplatePrefixList =	new PropertyMetadata("TemplatePrefixList", false, 256, typeof(System.String));
		/// <summary>
		/// ProjectSubjectAndEncounterVariableChangeDate and ProjectSubjectExpressionChangeDate are
		/// the only DateTime entries in the file flagged true.
		/// </summary>
		public readonly PropertyMetadata ProjectSubjectAndEncounterVariableChangeDate =	new PropertyMetadata("ProjectSubjectAndEncounterVariableChangeDate", true, null, typeof(System.DateTime));
		public readonly PropertyMetadata ProjectSubjectExpressionChangeDate =	new PropertyMetadata("ProjectSubjectExpressionChangeDate", true, null, typeof(System.DateTime));
		public readonly PropertyMetadata DataEntryCss =	new PropertyMetadata("DataEntryCss", false, int.MaxValue, typeof(System.String));
		public readonly PropertyMetadata AdePassMessage =	new PropertyMetadata("AdePassMessage", false, int.MaxValue, typeof(System.String));
		public readonly PropertyMetadata AdeFailMessage =	new PropertyMetadata("AdeFailMessage", false, int.MaxValue, typeof(System.String));
		public readonly PropertyMetadata DataEntryScript =	new PropertyMetadata("DataEntryScript", false, int.MaxValue, typeof(System.String));
		public readonly PropertyMetadata ThemeCss =	new PropertyMetadata("ThemeCss", false, int.MaxValue, typeof(System.String));
		/// <summary>
		/// AbVersion is a String capped at 80 and flagged false.
		/// </summary>
		public readonly PropertyMetadata AbVersion =	new PropertyMetadata("AbVersion", false, 80, typeof(System.String));
		public readonly PropertyMetadata GlobalId =	new PropertyMetadata("GlobalId", true, null, typeof(System.Guid));
		/// <summary>
		/// LastUpdateUserId is flagged true, but LastUpdateDate below is flagged false, so the two
		/// audit columns do not share a flag.
		/// </summary>
		public readonly PropertyMetadata LastUpdateUserId =	new PropertyMetadata("LastUpdateUserId", true, null, typeof(System.Int32));
		public readonly PropertyMetadata LastUpdateDate =	new PropertyMetadata("LastUpdateDate", false, null, typeof(System.DateTime));

        /// <summary>
        /// Only chains to base(); all project entries are assigned by their initializers before the
        /// base constructor body runs.
        /// </summary>
        public ProjectMetadata() :
			base()
		{
        }            
    }        
    /// <summary>
    /// Defines the metadata of the ProjectSubjectMetadata entity. 
    /// </summary>
    /// <remarks>Not all entities may have metadata. The ProjectSubjectMetadata entity was decorated for long text, max length, nullable fields etc.</remarks>
    public class ProjectSubjectMetadata 
		: MetadataBase<object>
    {           
		/// <summary>
		/// This class has no GlobalId or RowVersion entry and no single id column with a false
		/// flag. ProjectId, SubjectId and SiteId are all flagged true.
		/// </summary>
		public readonly PropertyMetadata ProjectId =	new PropertyMetadata("ProjectId", true, null, typeof(System.Int32));
		public readonly PropertyMetadata SubjectId =	new PropertyMetadata("SubjectId", true, null, typeof(System.Int32));
		public readonly PropertyMetadata SiteId =	new PropertyMetadata("SiteId", true, null, typeof(System.Int32));
		/// <summary>
		/// DataCompletionStatusId and EnrollmentStatusId are Int32 columns flagged true, like
		/// StatusId in ProjectMetadata.
		/// </summary>
		public readonly PropertyMetadata DataCompletionStatusId =	new PropertyMetadata("DataCompletionStatusId", true, null, typeof(System.Int32));
		/// <summary>
		/// AllowDoubleDataEntry appears here as well as in ProjectMetadata, with the same flag and
		/// type in both.
		/// </summary>
		public readonly PropertyMetadata AllowDoubleDataEntry =	new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(System.Boolean));
		public readonly PropertyMetadata EnrollmentStatusId =	new PropertyMetadata("EnrollmentStatusId", true, null, typeof(System.Int32));
		/// <summary>
		/// ProjectSpecificId and RandomizationId are text columns capped at 80 and flagged false.
		/// </summary>
		public readonly PropertyMetadata ProjectSpecificId =	new PropertyMetadata("ProjectSpecificId", false, 80, typeof(System.String));
		public readonly PropertyMetadata RandomizationId =	new PropertyMetadata("RandomizationId", false, 80, typeof(System.String));
		/// <summary>
		/// TreatmentGroupId, SubGroupBlockSizeHistoryId and SequenceNumber are Int32 columns
		/// flagged false, unlike the integer keys at the top of this class.
		/// </summary>
		public readonly PropertyMetadata TreatmentGroupId =	new PropertyMetadata("TreatmentGroupId", false, null, typeof(System.Int32));
		public readonly PropertyMetadata SubGroupBlockSizeHistoryId =	new PropertyMetadata("SubGroupBlockSizeHistoryId", false, null, typeof(System.Int32));
		public readonly PropertyMetadata SequenceNumber =	new PropertyMetadata("SequenceNumber", false, null, typeof(System.Int32));
		/// <summary>
		/// ScreeningDate and EnrollmentDate are DateTime entries flagged false.
		/// </summary>
		public readonly PropertyMetadata ScreeningDate =	new PropertyMetadata("ScreeningDate", false, null, typeof(System.DateTime));
		public readonly PropertyMetadata EnrollmentDate =	new PropertyMetadata("EnrollmentDate", false, null, typeof(System.DateTime));
		/// <summary>
		/// LastUpdateDate matches the ProjectMetadata entry of the same name: DateTime, flagged
		/// false, no length.
		/// </summary>
		public readonly PropertyMetadata LastUpdateDate =	new PropertyMetadata("LastUpdateDate", false, null, typeof(System.DateTime));

        /// <summary>
        /// Only chains to base(); the subject entries above come from the field initializers.
        /// </summary>
        public ProjectSubjectMetadata() :
			base()
		{
        }            
    }        
}
