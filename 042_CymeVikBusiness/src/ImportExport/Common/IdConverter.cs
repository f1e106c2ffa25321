/*
 * Translates between enum values and the display strings used in import and export files, with one
 * pair of methods per enum. The Get...Text method switches on the value, and the Get...FromText
 * method tests the text against the same strings. The readers compare with OrdinalIgnoreCase and
 * do not trim, so "screening" matches but " Screening" does not. Both directions throw a plain
 * Exception for anything they do not list, so each reader has to accept every string its writer
 * produces. ImportExportType, declared alongside, is a small fixed set of named import/export
 * kinds.
 */
using System;
using CymeVik.Business.Batch;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ImportExport.Common
{
    /// <summary>
    /// All members are static and hold no state. Adding an enum member means adding a case to its
    /// Text method and a matching test to its FromText method, or writing or reading that member
    /// throws.
    /// </summary>
    public static class IdConverter
    {
        /// <summary>
        /// Any value outside the three cases, such as an integer cast to the enum, leaves the
        /// switch and reaches the throw. The message then shows the value's ToString, which is a
        /// bare number when the value is undefined.
        /// </summary>
        public static string GetBlindingMethodText(BlindingMethod blindingMethod)
        {
            switch (blindingMethod)
            {
                case BlindingMethod.None: return "None";
                case BlindingMethod.DoubleWithoutTreatmentCode: return "Double Without TreatmentCode";
                case BlindingMethod.DoubleWithTreatmentCode: return "Double With TreatmentCode";
            }

            throw new Exception("UnExpected Blinding Method: " + blindingMethod);
        }

        /// <summary>
        /// The tests run in order and the first case-insensitive exact match wins, e.g. "double
        /// with treatmentcode" gives DoubleWithTreatmentCode. A null text makes every String.Equals
        /// false, so it ends at the throw rather than with a null reference error.
        /// </summary>
        public static BlindingMethod GetBlindingMethodFromText(string text)
        {
            if (String.Equals(text, "None", StringComparison.OrdinalIgnoreCase))
            {
                return BlindingMethod.None;
            }

            if (String.Equals(text, "Double Without TreatmentCode", StringComparison.OrdinalIgnoreCase))
            {
                return BlindingMethod.DoubleWithoutTreatmentCode;
            }

            if (String.Equals(text, "Double With TreatmentCode", StringComparison.OrdinalIgnoreCase))
            {
                return BlindingMethod.DoubleWithTreatmentCode;
            }

            throw new Exception("Unknown value for Blinding Method: " + text);
        }

        /// <summary>
        /// The text for UniversalProject has a space that the member name lacks, so Enum.Parse on
        /// the written text would not find it; GetCategoryFromText handles that mapping.
        /// </summary>
        public static string GetCategoryText(VariableGroupCategory category)
        {
            switch (category)
            {
                case VariableGroupCategory.Subject: return "Subject";
                case VariableGroupCategory.Project: return "Project";
                case VariableGroupCategory.Encounter: return "Encounter";
                case VariableGroupCategory.UniversalProject: return "Universal Project";
            }

            throw new Exception("UnExpected Variable Group Category: " + category);
        }

        /// <summary>
        /// Accepts exactly the four strings GetCategoryText writes, in any letter case; anything
        /// else, including null or padded text, throws.
        /// </summary>
        public static VariableGroupCategory GetCategoryFromText(string text)
        {
            if (String.Equals(text, "Subject", StringComparison.OrdinalIgnoreCase))
            {
                return VariableGroupCategory.Subject;
            }

            if (String.Equals(text, "Project", StringComparison.OrdinalIgnoreCase))
            {
                return VariableGroupCategory.Project;
            }

            if (String.Equals(text, "Encounter", StringComparison.OrdinalIgnoreCase))
            {
                return VariableGroupCategory.Encounter;
            }

            if (String.Equals(text, "Universal Project", StringComparison.OrdinalIgnoreCase))
            {
                return VariableGroupCategory.UniversalProject;
            }

            throw new Exception("Unknown value for Variable Group Category: " + text);
        }

        /// <summary>
        /// The written text is the member name with a space between words, e.g. ForgotPassword
        /// becomes "Forgot Password". That is what lets GetEmailTemplateTypeFromText read it back
        /// by stripping spaces.
        /// </summary>
        public static string GetEmailTemplateTypeText(EmailTemplateType type)
        {
            switch (type)
            {
                case EmailTemplateType.EncounterDue: return "Encounter Due";
                case EmailTemplateType.ForgotPassword: return "Forgot Password";
                case EmailTemplateType.ForgotUsername: return "Forgot Username";
                case EmailTemplateType.UnlockAccount: return "Unlock Account";
                case EmailTemplateType.VerifyEmail: return "Verify Email";
                case EmailTemplateType.Welcome: return "Welcome";
            }

            throw new Exception("UnExpected Email Template Type: " + type);
        }

        public static EmailTemplateType GetEmailTemplateTypeFromText(string text)
        {
            // Removing every space before comparing with the enum member names lets "Encounter
            // Due", "EncounterDue" and "encounter  due" all resolve to EncounterDue. A null text
            // throws NullReferenceException here. The exception message below shows the text after
            // its spaces were removed, not the original.
            text = text.Replace(" ", "");

            if (String.Equals(text, EmailTemplateType.VerifyEmail.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return EmailTemplateType.VerifyEmail;
            }

            if (String.Equals(text, EmailTemplateType.EncounterDue.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return EmailTemplateType.EncounterDue;
            }

            if (String.Equals(text, EmailTemplateType.ForgotPassword.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return EmailTemplateType.ForgotPassword;
            }

            if (String.Equals(text, EmailTemplateType.ForgotUsername.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return EmailTemplateType.ForgotUsername;
            }

            if (String.Equals(text, EmailTemplateType.UnlockAccount.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return EmailTemplateType.UnlockAccount;
            }

            if (String.Equals(text, EmailTemplateType.Welcome.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return EmailTemplateType.Welcome;
            }

            throw new Exception("Unknown value for Email Template Type: " + text);
        }

        /// <summary>
        /// "Follow-up" keeps its hyphen and lowercase u.
        /// </summary>
        public static string GetIntervalUsageTypeText(IntervalUsageType type)
        {
            switch (type)
            {
                case IntervalUsageType.FollowUp: return "Follow-up";
                case IntervalUsageType.Screening: return "Screening";
            }

            throw new Exception("UnExpected Interval Usage Type: " + type);
        }
        
        /// <summary>
        /// Only the hyphenated form matches; "Follow up" or "FollowUp" falls through to the throw.
        /// </summary>
        public static IntervalUsageType GetIntervalUsageTypeFromText(string text)
        {
            if (String.Equals(text, "Follow-up", StringComparison.OrdinalIgnoreCase))
            {
                return IntervalUsageType.FollowUp;
            }

            if (String.Equals(text, "Screening", StringComparison.OrdinalIgnoreCase))
            {
                return IntervalUsageType.Screening;
            }

            throw new Exception("Unknown value for Interval Usage Type: " + text);
        }

        /// <summary>
        /// isVariableGroup only affects None: a variable group writes "None", and anything else
        /// writes "Use Variable Group Layout". For example, (None, false) yields "Use Variable
        /// Group Layout", while every other member writes the same text whatever the flag.
        /// </summary>
        public static string GetLayoutTemplateTypeText(LayoutTemplateType type, bool isVariableGroup)
        {
            switch (type)
            {
                case LayoutTemplateType.Heading: return "Heading";
                case LayoutTemplateType.Horizontal: return "Horizontal";
                case LayoutTemplateType.IfNo: return "If No";
                case LayoutTemplateType.IfYes: return "If Yes";
                case LayoutTemplateType.Matrix: return "Matrix";
                case LayoutTemplateType.None: return (isVariableGroup == true) ? "None" : "Use Variable Group Layout";
                case LayoutTemplateType.ReverseHorizontal: return "Reverse Horizontal (Prompt on right)";
                case LayoutTemplateType.UserDefined: return "User Defined";
                case LayoutTemplateType.Vertical: return "Vertical";
            }

            throw new Exception("UnExpected Layout Template Type: " + type);
        }

        public static LayoutTemplateType GetLayoutTemplateTypeFromText(string text)
        {
            if (String.Equals(text, "Heading", StringComparison.OrdinalIgnoreCase))
            {
                return LayoutTemplateType.Heading;
            }

            if (String.Equals(text, "Horizontal", StringComparison.OrdinalIgnoreCase))
            {
                return LayoutTemplateType.Horizontal;
            }

            if (String.Equals(text, "If No", StringComparison.OrdinalIgnoreCase))
            {
                return LayoutTemplateType.IfNo;
            }

            if (String.Equals(text, "If Yes", StringComparison.OrdinalIgnoreCase))
            {
                return LayoutTemplateType.IfYes;
            }

            if (String.Equals(text, "Matrix", StringComparison.OrdinalIgnoreCase))
            {
                return LayoutTemplateType.Matrix;
            }

            // Both texts that GetLayoutTemplateTypeText can produce for None map back to None, so
            // the reader needs no isVariableGroup flag. The round trip does not keep which of the
            // two texts was used.
            if ((String.Equals(text, "None", StringComparison.OrdinalIgnoreCase)) ||
                (String.Equals(text, "Use Variable Group Layout", StringComparison.OrdinalIgnoreCase)))
            {
                return LayoutTemplateType.None;
            }

            // The parenthesised suffix is part of the required text; "Reverse Horizontal" alone
            // does not match and falls through to the throw.
            if (String.Equals(text, "Reverse Horizontal (Prompt on right)", StringComparison.OrdinalIgnoreCase))
            {
                return LayoutTemplateType.ReverseHorizontal;
            }

            if (String.Equals(text, "User Defined", StringComparison.OrdinalIgnoreCase))
            {
                return LayoutTemplateType.UserDefined;
            }

            if (String.Equals(text, "Vertical", StringComparison.OrdinalIgnoreCase))
            {
                return LayoutTemplateType.Vertical;
            }

            throw new Exception("Unknown value for Layout Template Type: " + text);
        }

        public static string GetRandomizationMethodText(RandomizationMethod randomizationMethod)
        {
             switch (randomizationMethod)
             {
                case RandomizationMethod.PermutedBlock: return "Permuted Block";
                case RandomizationMethod.Simple: return "Simple";
             }

            throw new Exception("UnExpected Randomization Method: " + randomizationMethod);
        }

        public static RandomizationMethod GetRandomizationMethodFromText(string text)
        {
            if (String.Equals(text, "Permuted Block", StringComparison.OrdinalIgnoreCase))
            {
                return RandomizationMethod.PermutedBlock;
            }

            if (String.Equals(text, "Simple", StringComparison.OrdinalIgnoreCase))
            {
                return RandomizationMethod.Simple;
            }

            throw new Exception("Unknown value for Randomization Method: " + text);
        }

        /// <summary>
        /// YesNil writes "Yes, Can Be Null" and Yes writes "Yes, Can NOT Be Null", so member names
        /// and texts do not line up word for word.
        /// </summary>
        public static string GetRequiredTypeText(RequiredType type)
        {
            switch (type)
            {
                case RequiredType.No: return "No";
                case RequiredType.YesNil: return "Yes, Can Be Null";
                case RequiredType.Yes: return "Yes, Can NOT Be Null";
            }
            throw new Exception("UnExpected Required Type: " + type);
        }

        /// <summary>
        /// Each test compares the whole string, so "Yes" on its own matches neither Yes nor YesNil
        /// and throws, while "yes, can not be null" matches Yes because case is ignored.
        /// </summary>
        public static RequiredType GetRequiredTypeFromText(string text)
        {
            if (String.Equals(text, "No", StringComparison.OrdinalIgnoreCase))
            {
                return RequiredType.No;
            }

            if (String.Equals(text, "Yes, Can Be Null", StringComparison.OrdinalIgnoreCase))
            {
                return RequiredType.YesNil;
            }

            if (String.Equals(text, "Yes, Can NOT Be Null", StringComparison.OrdinalIgnoreCase))
            {
                return RequiredType.Yes;
            }

            throw new Exception("Unknown value for Required Type: " + text);
        }

        /// <summary>
        /// Several texts differ from the member names. For example, DrugAccountability writes
        /// "Medication Management", PerformReconciliation writes "Query Management" and ScSub
        /// writes "Subject Management"; the reader below holds the same mapping in reverse.
        /// </summary>
        public static string GetUserRoleText(UserRole role)
        {
            switch (role)
            {
                case UserRole.DatasetManagement: return "DataSet Management";
                case UserRole.DrugAccountability: return "Medication Management";
                case UserRole.ProtocolCreation: return "Project Creation";
                case UserRole.ProtocolManagement: return "Project Management";
                case UserRole.PublishReports: return "Publish Reports";
                case UserRole.PerformReconciliation: return "Query Management";
                case UserRole.Randomize: return "Randomize";
                case UserRole.RunReports: return "Reports";
                case UserRole.ApplyElectronicSignature: return "Signing";
                case UserRole.ScheduleSubjectActivities: return "Subject Administration";
                case UserRole.ScSub: return "Subject Management";
                case UserRole.ScSubRead: return "Subject Management Reader";
                case UserRole.ScSubSec: return "Subject Management Secondary";
                case UserRole.SystemAdministration: return "System Administration";
                case UserRole.SystemSetup: return "System Setup";
                case UserRole.RemoveElectronicSignature: return "Unsigning";
                case UserRole.ViewSubjectMedicationTreatmentCodes: return "View Subjects Treatment";
            }

            throw new Exception("UnExpected User Role: " + role);
        }

        public static UserRole GetUserRoleFromText(string text)
        {
            // This test uses "Dataset Management" while GetUserRoleText writes "DataSet
            // Management". Because case is ignored, the two still match and that role reads back
            // to DatasetManagement.
            if (String.Equals(text, "Dataset Management", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.DatasetManagement;
            }

            if (String.Equals(text, "Medication Management", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.DrugAccountability;
            }

            if (String.Equals(text, "Project Creation", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ProtocolCreation;
            }

            if (String.Equals(text, "Project Management", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ProtocolManagement;
            }

            if (String.Equals(text, "Publish Reports", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.PublishReports;
            }

            if (String.Equals(text, "Query Management", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.PerformReconciliation;
            }

            if (String.Equals(text, "Randomize", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.Randomize;
            }

            if (String.Equals(text, "Reports", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.RunReports;
            }

            if (String.Equals(text, "Signing", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ApplyElectronicSignature;
            }

            if (String.Equals(text, "Subject Administration", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ScheduleSubjectActivities;
            }

            // Whole-string comparison means "Subject Management" does not also match "Subject
            // Management Reader" or "Subject Management Secondary", so the order of these three
            // tests does not matter.
            if (String.Equals(text, "Subject Management", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ScSub;
            }

            if (String.Equals(text, "Subject Management Reader", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ScSubRead;
            }

            if (String.Equals(text, "Subject Management Secondary", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ScSubSec;
            }

            if (String.Equals(text, "System Administration", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.SystemAdministration;
            }

            if (String.Equals(text, "System Setup", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.SystemSetup;
            }

            if (String.Equals(text, "Unsigning", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.RemoveElectronicSignature;
            }

            if (String.Equals(text, "View Subjects Treatment", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ViewSubjectMedicationTreatmentCodes;
            }

            throw new Exception("Unknown value for User Role: " + text);
        }
    }

	/// <summary>
	/// Describes an import/export kind by a name and an XML flag. The private constructor means the
	/// four static instances below are the only ones, and each is created with isXml true.
	/// </summary>
	public class ImportExportType
	{
		private readonly string _typeName;
		private readonly bool _isXml;

		public string TypeName
		{
			get { return _typeName; }
		}

		public bool IsXml
		{
			get { return _isXml; }
		}

		private ImportExportType(string typeName, bool isXml)
		{
			_typeName = typeName;
			_isXml = isXml;
		}

		/// <summary>
		/// Each instance is created once, when the class is first used, and every reference to
		/// Portal (and likewise the others) is the same object.
		/// </summary>
		public static ImportExportType Portal = new ImportExportType("Portal", true);
		public static ImportExportType Project = new ImportExportType("Project", true);
		public static ImportExportType VariableGroup = new ImportExportType("VariableGroup", true);
		public static ImportExportType VariableGroupSet = new ImportExportType("VariableGroupSet", true);
	}
}
