/*
 * Names the parameters attached to reported errors, each with a Display name. Values run from 0 to
 * 73 in declaration order with no gaps, and the members are mostly in alphabetical order. Because
 * of this, a key added in the middle of the alphabet cannot take the next number in sequence
 * there; it needs a free number, and the next unused value is 74.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core.Errors
{
	/// <summary>The ErrorParameterKey enumerator contains the parameters used throughout CymeVik when an error should
	/// be reported.
	/// </summary>
	public enum ErrorParameterKey
	{
		/// <summary>
		/// Numbering starts at zero with Action, so a default-initialized key reads as Action
		/// rather than as an unset value.
		/// </summary>
		[Display(Name="Action")]
		Action = 0,
		[Display(Name="Allowed")]
		Allowed = 1,
		/// <summary>
		/// Ancestor1 and Ancestor2 are separate keys, 2 and 3, so one error can name two ancestors
		/// at once.
		/// </summary>
		[Display(Name="Ancestor 1")]
		Ancestor1 = 2,
		[Display(Name="Ancestor 2")]
		Ancestor2 = 3,
		[Display(Name="App Version")]
		AppVersion = 4,
		[Display(Name="Available")]
		Available = 5,
		[Display(Name="Code")]
		Code = 6,
		[Display(Name="Code List")]
		CodeList = 7,
		[Display(Name="Column")]
		Column = 8,
		[Display(Name="Component")]
		Component = 9,
		/// <summary>
		/// The label is plural, Composite Keys, although the member name is singular.
		/// </summary>
		[Display(Name="Composite Keys")]
		CompositeKey = 10,
		[Display(Name="Configuration Errors")]
		ConfigurationErrors = 11,
		[Display(Name="Conflicting Entity Name")]
		ConflictingEntityName = 12,
		[Display(Name="Controller")]
		Controller = 13,
		/// <summary>
		/// DbVersion is a separate key from AppVersion (4), so both versions can be reported side
		/// by side.
		/// </summary>
		[Display(Name="DB Version")]
		DbVersion = 14,
		[Display(Name="Description")]
		Description = 15,
		[Display(Name="Email Address")]
		EmailAddress = 16,
		[Display(Name="Enrollment Status")]
		EnrollmentStatus = 17,
		[Display(Name="Entity")]
		Entity = 18,
		[Display(Name="Entity Name")]
		EntityName = 19,
		[Display(Name="Error Code")]
		ErrorCode = 20,
		[Display(Name="Error Message")]
		ErrorMessage = 21,
		[Display(Name="Exception")]
		Exception = 22,
		[Display(Name="Expiration Days")]
		ExpirationDays = 23,
		[Display(Name="Failed Step")]
		FailedStep = 24,
		[Display(Name="Feature")]
		Feature = 25,
		[Display(Name="Field Name")]
		FieldName = 26,
		[Display(Name="Field Value")]
		FieldValue = 27,
		[Display(Name="File Name")]
		FileName = 28,
		[Display(Name="Foreign Key Table")]
		ForeignKeyTable = 29,
		[Display(Name="Function Name")]
		FunctionName = 30,
		[Display(Name="Id")]
		Id = 31,
		[Display(Name="Invalid Characters")]
		InvalidCharacters = 32,
		[Display(Name="Invalid Symbols")]
		InvalidSymbols = 33,
		[Display(Name="IP Address")]
		IpAddress = 34,
		[Display(Name="Length")]
		Length = 35,
		[Display(Name="Limiting Name Name")]
		LimitingEntity = 36,
		[Display(Name="Line")]
		Line = 37,
		[Display(Name="Max Length")]
		MaxLength = 38,
		[Display(Name="Max Seconds")]
		MaxSeconds = 39,
		[Display(Name="Max Value")]
		MaxValue = 40,
		[Display(Name="Minimum Password Length")]
		MinimumPasswordLength = 41,
		[Display(Name="Min Value")]
		MinValue = 42,
		[Display(Name="Name")]
		Name = 43,
		[Display(Name="Option")]
		Option = 44,
		[Display(Name="Overlapping Encounter Date")]
		OverlappingEncounterDate = 45,
		[Display(Name="Overlapping Interval Name")]
		OverlappingIntervalName = 46,
		[Display(Name="Parameter")]
		Parameter = 47,
		[Display(Name="Parent Code")]
		ParentCode = 48,
		/// <summary>
		/// PasswordNonRepeatCount falls outside alphabetical order, sitting between ParentCode and
		/// ParentEntityName.
		/// </summary>
		[Display(Name="Password Non-repeat Count")]
		PasswordNonRepeatCount = 49,
		[Display(Name="Parent Entity Name")]
		ParentEntityName = 50,
		[Display(Name="Permissions")]
		Permissions = 51,
		[Display(Name="Portal Page Name")]
		PortalPageName = 52,
		[Display(Name="Previous Value")]
		PreviousValue = 53,
		[Display(Name="Procedure")]
		Procedure = 54,
		/// <summary>
		/// The member PropertyName is shown as Property, so its label and name differ.
		/// </summary>
		[Display(Name="Property")]
		PropertyName = 55,
		[Display(Name="Reason")]
		Reason = 56,
		[Display(Name="Reference Id")]
		ReferenceId = 57,
		[Display(Name="Report Name")]
		ReportName = 58,
		[Display(Name="Required")]
		Required = 59,
		[Display(Name="Script Snippet")]
		ScriptSnippet = 60,
		[Display(Name="Search Results")]
		SearchResults = 61,
		[Display(Name="Status")]
		Status = 62,
		[Display(Name="Supplied Keys")]
		SuppliedKeys = 63,
		[Display(Name="System Name")]
		SystemName = 64,
		[Display(Name="Table")]
		Table = 65,
		[Display(Name="Tag")]
		Tag = 66,
		[Display(Name="Type")]
		Type = 67,
		[Display(Name="User Roles")]
		UserRoles = 68,
		[Display(Name="User Id")]
		UserId = 69,
		[Display(Name="Username")]
		Username = 70,
		[Display(Name="Value")]
		Value = 71,
		[Display(Name="Variable Group Name")]
		VariableGroupName = 72,
		/// <summary>
		/// This is the highest value, 73; a key appended after it would take 74.
		/// </summary>
		[Display(Name="Variable Type")]
		VariableType = 73
	}
}
