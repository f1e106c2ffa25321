/*
 * Declares the customer fields as PropertyMetadata values, each built from a database field name,
 * a flag, a length set only on string fields, and a CLR type. MetadataUtils reads these public
 * fields by reflection to build UI models, and ModelValidator reads them to check customer models,
 * so every public field here must be a PropertyMetadata. MetadataUtils takes the entity prefix
 * Customer from this class name when turning field names into UI names.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata
{
	public class CustomerMetadata: MetadataBase<object>
	{
		/// <summary>
		/// Becomes Id in the UI model, since it is the entity name plus Id.
		/// </summary>
		public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", false, null, typeof(int));
		/// <summary>
		/// Becomes Name in the UI model, and 80 is the maximum string length ModelValidator applies
		/// to it.
		/// </summary>
		public readonly PropertyMetadata CustomerName = new PropertyMetadata("CustomerName", true, 80, typeof(string));
		public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
		public readonly PropertyMetadata DaysPasswordValid = new PropertyMetadata("DaysPasswordValid", true, null, typeof(int));
		public readonly PropertyMetadata MinPasswordLength = new PropertyMetadata("MinPasswordLength", true, null, typeof(int));
		public readonly PropertyMetadata PasswordNonRepeatCount = new PropertyMetadata("PasswordNonRepeatCount", true, null, typeof(int));
		/// <summary>
		/// Bool fields such as this one never show Required in the UI model.
		/// </summary>
		public readonly PropertyMetadata PasswordRequiresMixedCase = new PropertyMetadata("PasswordRequiresMixedCase", true, null, typeof(bool));
		public readonly PropertyMetadata PasswordRequiresNumber = new PropertyMetadata("PasswordRequiresNumber", true, null, typeof(bool));
		public readonly PropertyMetadata PasswordRequiresSymbol = new PropertyMetadata("PasswordRequiresSymbol", true, null, typeof(bool));
		/// <summary>
		/// The Is prefix is dropped, giving Active; the two Is fields below become
		/// ReferenceIdEditAllowed and SubjectMedicationEndDateInclusive.
		/// </summary>
		public readonly PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool));
		public readonly PropertyMetadata AllowDateFormatPreference = new PropertyMetadata("AllowDateFormatPreference", true, null, typeof(bool));
		public readonly PropertyMetadata HideInaccessibleUniversalVariables = new PropertyMetadata("HideInaccessibleUniversalVariables", true, null, typeof(bool));
		public readonly PropertyMetadata IsReferenceIdEditAllowed = new PropertyMetadata("IsReferenceIdEditAllowed", true, null, typeof(bool));
		public readonly PropertyMetadata IsSubjectMedicationEndDateInclusive = new PropertyMetadata("IsSubjectMedicationEndDateInclusive", true, null, typeof(bool));
		public readonly PropertyMetadata ReferenceIdGenerationRuleId = new PropertyMetadata("ReferenceIdGenerationRuleId", true, null, typeof(int));
		public readonly PropertyMetadata SubjectAndProjectVariableChangeDate = new PropertyMetadata("SubjectAndProjectVariableChangeDate", true, null, typeof(System.DateTime));
		public readonly PropertyMetadata SubjectSequence = new PropertyMetadata("SubjectSequence", true, null, typeof(int));
		public readonly PropertyMetadata DefaultDateFormat = new PropertyMetadata("DefaultDateFormat", false, 10, typeof(string));
		public readonly PropertyMetadata ReferenceIdTemplate = new PropertyMetadata("ReferenceIdTemplate", true, 256, typeof(string));
		public readonly PropertyMetadata TemplatePrefixList = new PropertyMetadata("TemplatePrefixList", false, 256, typeof(string));
		public readonly PropertyMetadata AbVersion = new PropertyMetadata("AbVersion", false, 80, typeof(string));
		public readonly PropertyMetadata LicenseKey = new PropertyMetadata("LicenseKey", true, 256, typeof(string));
		/// <summary>
		/// This field and LastUpdateDate are skipped by ModelValidator but still appear in the UI
		/// model.
		/// </summary>
		public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
		public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(System.DateTime));
	}
}
