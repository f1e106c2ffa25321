/*
 * Defines a closed set of system variables as static readonly instances, each with a negative id,
 * a value type, a grouping category, an export code, a display description and whether it may be
 * used in expressions. Each constructor call registers its instance in a case-insensitive map
 * keyed by export code, which GetByCode reads. GetByInt instead maps ids through a hard-coded
 * switch that has to be kept in step with the declared fields. IsSystemVariable tests only the id
 * range, not whether a variable with that id exists.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Enums
{
	public sealed class SystemVariableEnum
	{
		/// <summary>
		/// This field must stay above every instance field. Static initializers run in textual
		/// order, and each constructor adds to this map, so if it were declared lower it would
		/// still be null when the first constructor runs and type initialization would fail. Keys
		/// compare with OrdinalIgnoreCase, so "SiteName" and "sitename" are the same key.
		/// </summary>
		private static readonly Dictionary<string, SystemVariableEnum> VariablesByCode = new Dictionary<string, SystemVariableEnum>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// The last constructor argument sets AllowedInExpression. ReferenceId is in the Subject
		/// category even though it is declared apart from the other Subject variables.
		/// </summary>
		public static readonly SystemVariableEnum ReferenceId = new SystemVariableEnum(-100, VariableType.Text, VariableGroupCategory.Subject, "ReferenceID", "Reference ID", true);

		/// <summary>
		/// ProjectSubject variables take ids from -150 down to -265. Adjacent pairs such as
		/// SiteName -200 and SiteCode -201 are still distinct keys for GetByInt.
		/// </summary>
		public static readonly SystemVariableEnum ProjectSpecificId = new SystemVariableEnum(-150, VariableType.Text, VariableGroupCategory.ProjectSubject, "ProjectSpecificID", "Project Specific ID", true);
		public static readonly SystemVariableEnum AllowDoubleDataEntry = new SystemVariableEnum(-175, VariableType.Checkbox, VariableGroupCategory.ProjectSubject, "DDE", "Allow Double Data Entry", false);
		public static readonly SystemVariableEnum SiteName = new SystemVariableEnum(-200, VariableType.Text, VariableGroupCategory.ProjectSubject, "SiteName", "Site Name", true);
		public static readonly SystemVariableEnum SiteCode = new SystemVariableEnum(-201, VariableType.Text, VariableGroupCategory.ProjectSubject, "SiteCode", "Site Code", false);
		public static readonly SystemVariableEnum Site = new SystemVariableEnum(-205, VariableType.DropDownList, VariableGroupCategory.ProjectSubject, "Site", "Site (Categorical)", false);
		public static readonly SystemVariableEnum ScreeningDate = new SystemVariableEnum(-225, VariableType.Date, VariableGroupCategory.ProjectSubject, "ScreeningDate", "Screening Date", true);
		public static readonly SystemVariableEnum EnrollmentDate = new SystemVariableEnum(-226, VariableType.Date, VariableGroupCategory.ProjectSubject, "EnrollmentDate", "Enrollment Date", true);
		public static readonly SystemVariableEnum EnrollmentStatusId = new SystemVariableEnum(-230, VariableType.DropDownList, VariableGroupCategory.ProjectSubject, "EnrollmentStatusID", "Enrollment Status ID", false);
		public static readonly SystemVariableEnum RandomizationId = new SystemVariableEnum(-250, VariableType.Text, VariableGroupCategory.ProjectSubject, "RandomizationID", "Randomization ID", true);
		public static readonly SystemVariableEnum TreatmentCode = new SystemVariableEnum(-252, VariableType.Text, VariableGroupCategory.ProjectSubject, "TreatmentCode", "Treatment Code", true);
		public static readonly SystemVariableEnum TreatmentDisplayName = new SystemVariableEnum(-254, VariableType.Text, VariableGroupCategory.ProjectSubject, "TreatmentDisplayName", "Treatment Display Name", false);
		public static readonly SystemVariableEnum TreatmentName = new SystemVariableEnum(-256, VariableType.Text, VariableGroupCategory.ProjectSubject, "TreatmentName", "Treatment Name", false);
		public static readonly SystemVariableEnum ProjectVariablesCompletionStatusId = new SystemVariableEnum(-260, VariableType.DropDownList, VariableGroupCategory.ProjectSubject, "ProjectVariablesCompletionStatusId", "Project Variables Completion Status Id", false);
		public static readonly SystemVariableEnum ProjectVariablesCompletionStatusName = new SystemVariableEnum(-261, VariableType.Text, VariableGroupCategory.ProjectSubject, "ProjectVariablesCompletionStatusName", "Project Variables Completion Status Name", false);
		public static readonly SystemVariableEnum RewardPoints = new SystemVariableEnum(-265, VariableType.Numeric, VariableGroupCategory.ProjectSubject, "RewardPoints", "Reward Points", true);

		/// <summary>
		/// Subject name fields use ids -300, -350 and -400. FirstName has the lowest id although it
		/// is declared last.
		/// </summary>
		public static readonly SystemVariableEnum LastName = new SystemVariableEnum(-300, VariableType.Text, VariableGroupCategory.Subject, "LastName", "Last Name", true);
		public static readonly SystemVariableEnum MiddleInitial = new SystemVariableEnum(-350, VariableType.Text, VariableGroupCategory.Subject, "MiddleInitial", "Middle Initial", true);
		public static readonly SystemVariableEnum FirstName = new SystemVariableEnum(-400, VariableType.Text, VariableGroupCategory.Subject, "FirstName", "First Name", true);

		/// <summary>
		/// Interval variables span -500 to -1800. Of these, Interval, IntervalStatusId and
		/// EncounterVariablesCompletionStatusId use the DropDownList type.
		/// </summary>
		public static readonly SystemVariableEnum EncounterSequence = new SystemVariableEnum(-500, VariableType.Numeric, VariableGroupCategory.Interval, "EncounterSequence", "Encounter Sequence", false);
		public static readonly SystemVariableEnum IntervalName = new SystemVariableEnum(-600, VariableType.Text, VariableGroupCategory.Interval, "IntervalName", "Interval Name", true);
		public static readonly SystemVariableEnum Interval = new SystemVariableEnum(-625, VariableType.DropDownList, VariableGroupCategory.Interval, "Interval", "Interval", false);
		public static readonly SystemVariableEnum EncounterDate = new SystemVariableEnum(-700, VariableType.Date, VariableGroupCategory.Interval, "EncounterDate", "Encounter Date", true);
		public static readonly SystemVariableEnum EncounterExpectedDate = new SystemVariableEnum(-800, VariableType.Date, VariableGroupCategory.Interval, "EncounterExpectedDate", "Encounter Expected Date", false);
		public static readonly SystemVariableEnum Delta = new SystemVariableEnum(-900, VariableType.Numeric, VariableGroupCategory.Interval, "Delta", "Delta", false);
		public static readonly SystemVariableEnum IntervalStatusId = new SystemVariableEnum(-1000, VariableType.DropDownList, VariableGroupCategory.Interval, "IntervalStatusID", "Interval Status ID", false);
		public static readonly SystemVariableEnum IntervalStatusName = new SystemVariableEnum(-1100, VariableType.Text, VariableGroupCategory.Interval, "IntervalStatusName", "Interval Status Name", false);
		public static readonly SystemVariableEnum EncounterVariablesCompletionStatusId = new SystemVariableEnum(-1200, VariableType.DropDownList, VariableGroupCategory.Interval, "EncounterVariablesCompletionStatusId", "Encounter Variables Completion Status Id", false);
		public static readonly SystemVariableEnum EncounterVariablesCompletionStatusName = new SystemVariableEnum(-1300, VariableType.Text, VariableGroupCategory.Interval, "EncounterVariablesCompletionStatusName", "Encounter Variables Completion Status Name", false);
		public static readonly SystemVariableEnum EncounterRewardPoints = new SystemVariableEnum(-1400, VariableType.Numeric, VariableGroupCategory.Interval, "EncounterRewardPoints", "Encounter Reward Points", false);
		public static readonly SystemVariableEnum CustomEntityCloseDate = new SystemVariableEnum(-1500, VariableType.Date, VariableGroupCategory.Interval, "CustomEntityCloseDate", "Custom Entity Close Date", false);
		public static readonly SystemVariableEnum CustomEntityOpenDate = new SystemVariableEnum(-1600, VariableType.Date, VariableGroupCategory.Interval, "CustomEntityOpenDate", "Custom Entity Open Date", false);
		public static readonly SystemVariableEnum IntersectedEncounterName = new SystemVariableEnum(-1700, VariableType.Text, VariableGroupCategory.Interval, "IntersectedEncounterName", "Intersected Encounter Name", false);
		public static readonly SystemVariableEnum IntersectedEncounterSequence = new SystemVariableEnum(-1800, VariableType.Numeric, VariableGroupCategory.Interval, "IntersectedEncounterSequence", "Intersected Encounter Sequence", false);

		/// <summary>
		/// The export code here is "ScrSt", so GetByCode must be given that code (in any case) and
		/// not the field name. Its Description is "ScreeningStatus".
		/// </summary>
		public static readonly SystemVariableEnum ScreeningStatus = new SystemVariableEnum(-90000, VariableType.Numeric, VariableGroupCategory.Interval, "ScrSt", "ScreeningStatus", false);

		/// <summary>
		/// User-account variables run from -90100 to -90600. All are in the Subject category and
		/// none are allowed in expressions. Several export codes differ from the field names: Email
		/// is looked up by "UserEmail", Password by "UserPassword" and Verified by "EmailVerified".
		/// </summary>
		public static readonly SystemVariableEnum Username = new SystemVariableEnum(-90100, VariableType.Text, VariableGroupCategory.Subject, "Username", "Username", false);
		public static readonly SystemVariableEnum Email = new SystemVariableEnum(-90200, VariableType.Text, VariableGroupCategory.Subject, "UserEmail", "Email", false);
		public static readonly SystemVariableEnum Password = new SystemVariableEnum(-90300, VariableType.Text, VariableGroupCategory.Subject, "UserPassword", "Password", false);
		public static readonly SystemVariableEnum IsUserActive = new SystemVariableEnum(-90400, VariableType.Checkbox, VariableGroupCategory.Subject, "IsUserActive", "IsUserActive", false);
		public static readonly SystemVariableEnum ReceiveEmailNotifications = new SystemVariableEnum(-90500, VariableType.Checkbox, VariableGroupCategory.Subject, "ReceiveEmailNotifications", "Receive Email Notifications", false);
		public static readonly SystemVariableEnum Verified = new SystemVariableEnum(-90600, VariableType.Checkbox, VariableGroupCategory.Subject, "EmailVerified", "Email Verified", false);

		/// <summary>
		/// Medication variables run from -91000 to -91800 in steps of 100, all in the Subject
		/// category and excluded from expressions. The id -91600 belongs to SubjectMedicationNote,
		/// declared below.
		/// </summary>
		public static readonly SystemVariableEnum MedicationTradeName = new SystemVariableEnum(-91000, VariableType.Text, VariableGroupCategory.Subject, "MedTradeName", "Medication Trade Name", false);
		public static readonly SystemVariableEnum MedicationBeginDate = new SystemVariableEnum(-91100, VariableType.Date, VariableGroupCategory.Subject, "MedBeginDate", "Medication Begin Date", false);
		public static readonly SystemVariableEnum MedicationEndDate = new SystemVariableEnum(-91200, VariableType.Date, VariableGroupCategory.Subject, "MedEndDate", "Medication End Date", false);
		public static readonly SystemVariableEnum MedicationDose = new SystemVariableEnum(-91300, VariableType.Numeric, VariableGroupCategory.Subject, "MedDose", "Medication Dose", false);
		public static readonly SystemVariableEnum MedicationTimesPerDay = new SystemVariableEnum(-91400, VariableType.Numeric, VariableGroupCategory.Subject, "MedTimesPerDay", "Medication Times Per Day", false);
		public static readonly SystemVariableEnum MedicationAdministrationRoute = new SystemVariableEnum(-91500, VariableType.Text, VariableGroupCategory.Subject, "MedAdminRoute", "Medication Administration Route", false);
		public static readonly SystemVariableEnum MedicationIndication = new SystemVariableEnum(-91700, VariableType.Text, VariableGroupCategory.Subject, "Indication", "Indication", false);
		public static readonly SystemVariableEnum MedicationClassName = new SystemVariableEnum(-91800, VariableType.Text, VariableGroupCategory.Subject, "MedicationClassName", "Medication Class Name", false);

		/// <summary>
		/// Declared after the medication block although its id -91600 falls inside it. Declaration
		/// order only sets the order of registration in VariablesByCode; it has no effect on lookup
		/// by code or id.
		/// </summary>
		public static readonly SystemVariableEnum SubjectMedicationNote = new SystemVariableEnum(-91600, VariableType.Text, VariableGroupCategory.Subject, "SubjectMedNote", "Subject Medication Note", false);

		public VariableGroupCategory Category { get; }

		/// <summary>
		/// Looks up by export code, ignoring case, so "dde" returns AllowDoubleDataEntry. An
		/// unknown code gives null, while a null code makes Dictionary.TryGetValue throw
		/// ArgumentNullException.
		/// </summary>
		public static SystemVariableEnum GetByCode(string code)
		{
			return VariablesByCode.TryGetValue(code, out var result) ? result : null;
		}

		/// <summary>
		/// The export code, which is also this instance's key in VariablesByCode.
		/// </summary>
		public string DataExportName { get; }

		/// <summary>
		/// This is only a range test: it returns true for any id strictly between -99999 and 0. For
		/// example, -100 and -12345 both pass although only -100 is declared, while 0, -99999 and
		/// -100000 fail. Every declared id lies inside this range.
		/// </summary>
		public static bool IsSystemVariable(int variableId)
		{
			return variableId < 0 && variableId > -99999;
		}

		public string Description { get; }
		/// <summary>
		/// Same value as SystemVariableId.
		/// </summary>
		public int IntValue => SystemVariableId;
		public VariableType VariableType { get; }

		/// <summary>
		/// Maps an id to its instance through an explicit switch, not through a map, so each new
		/// field needs a matching case here or GetByInt throws for it. Unlike GetByCode, an unknown
		/// id raises InvalidVariableTypeException instead of returning null. For example,
		/// GetByInt(-226) returns EnrollmentDate, while GetByInt(-227) throws.
		/// </summary>
		public static SystemVariableEnum GetByInt(int systemVariableId)
		{
			switch (systemVariableId)
			{
				case -100:
					return ReferenceId;

				case -150:
					return ProjectSpecificId;

				case -175:
					return AllowDoubleDataEntry;

				case -200:
					return SiteName;

				case -201:
					return SiteCode;

				case -205:
					return Site;

				case -225:
					return ScreeningDate;

				case -226:
					return EnrollmentDate;

				case -230:
					return EnrollmentStatusId;

				case -250:
					return RandomizationId;

				case -252:
					return TreatmentCode;

				case -254:
					return TreatmentDisplayName;

				case -256:
					return TreatmentName;

				case -260:
					return ProjectVariablesCompletionStatusId;

				case -261:
					return ProjectVariablesCompletionStatusName;

				case -265:
					return RewardPoints;

				case -300:
					return LastName;

				case -350:
					return MiddleInitial;

				case -400:
					return FirstName;

				case -500:
					return EncounterSequence;

				case -600:
					return IntervalName;

				case -625:
					return Interval;

				case -700:
					return EncounterDate;

				case -800:
					return EncounterExpectedDate;

				case -900:
					return Delta;

				case -1000:
					return IntervalStatusId;

				case -1100:
					return IntervalStatusName;

				case -1200:
					return EncounterVariablesCompletionStatusId;

				case -1300:
					return EncounterVariablesCompletionStatusName;

				case -1400:
					return EncounterRewardPoints;

				case -1500:
					return CustomEntityCloseDate;

				case -1600:
					return CustomEntityOpenDate;

				case -1700:
					return IntersectedEncounterName;

				case -1800:
					return IntersectedEncounterSequence;

				case -90000:
					return ScreeningStatus;

				case -90100:
					return Username;

				case -90200:
					return Email;

				case -90300:
					return Password;

				case -90400:
					return IsUserActive;

				case -90500:
					return ReceiveEmailNotifications;

				case -90600:
					return Verified;

				case -91000:
					return MedicationTradeName;

				case -91100:
					return MedicationBeginDate;

				case -91200:
					return MedicationEndDate;

				case -91300:
					return MedicationDose;

				case -91400:
					return MedicationTimesPerDay;

				case -91500:
					return MedicationAdministrationRoute;

				case -91700:
					return MedicationIndication;

				case -91800:
					return MedicationClassName;

				// The cases follow declaration order, not id order, which is why -91600 comes
				// after -91800. Switch matching does not depend on the order of the cases.
				case -91600:
					return SubjectMedicationNote;

				// Reached by any id without a case, including in-range ids for which
				// IsSystemVariable returns true.
				default:
					throw new InvalidVariableTypeException("Unexpected SystemVariableId: " + systemVariableId);
			}
		}

		/// <summary>
		/// The constructor is private, so the static fields above are the only instances. Each call
		/// stores its arguments in get-only properties and then registers the instance under its
		/// export code.
		/// </summary>
		private SystemVariableEnum(int systemVariableId, VariableType variableType, VariableGroupCategory category, string dataExportName, string description, bool allowedInExpression)
		{
			SystemVariableId = systemVariableId;
			DataExportName = dataExportName;
			Description = description;
			AllowedInExpression = allowedInExpression;
			Category = category;
			VariableType = variableType;
			// Dictionary.Add throws on a repeated export code, ignoring case. That would surface
			// as a TypeInitializationException the first time the class is touched, so every
			// DataExportName must be unique.
			VariablesByCode.Add(dataExportName, this);
		}

		public int SystemVariableId { get; }

		/// <summary>
		/// Set from the last constructor argument. For example, ReferenceId, SiteName and
		/// EncounterDate are true, while SiteCode and every user-account and medication variable
		/// are false.
		/// </summary>
		public bool AllowedInExpression { get; }
	}
}
