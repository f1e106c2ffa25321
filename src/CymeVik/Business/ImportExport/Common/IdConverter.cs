/*
 * Converts between enum values and the fixed labels used in import and export files, with one pair
 * of methods per enum: a ...Text method writes the label and a ...FromText method reads it back.
 * Reading ignores case, so every label a writer produces parses back to the same value, and a few
 * readers accept extra spellings. Both directions throw a plain System.Exception when a value or
 * text has no mapping, so an enum member with no label here fails as soon as it is written.
 */
using System;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ImportExport.Common
{
    /// <summary>
    /// Stateless, so every method can be called from anywhere without setup; each writer and its
    /// reader must be changed together to keep labels round-tripping.
    /// </summary>
    public static class IdConverter
    {
        #region BlindingMethod

        /// <summary>
        /// Maps each blinding method to its label by equality checks. Any other value, such as a
        /// member without a label here or an integer cast to the enum, falls through to the
        /// exception.
        /// </summary>
        public static string GetBlindingMethodText(BlindingMethod blindingMethod)
        {
            if (blindingMethod == BlindingMethod.None)
            {
                return "None";
            }
            if (blindingMethod == BlindingMethod.DoubleWithoutTreatmentCode)
            {
                return "Double Without TreatmentCode";
            }
            if (blindingMethod == BlindingMethod.DoubleWithTreatmentCode)
            {
                return "Double With TreatmentCode";
            }
            throw new Exception("UnExpected Blinding Method: " + blindingMethod.ToString());
        }

        /// <summary>
        /// Inverse of GetBlindingMethodText, compared ignoring case, so "double with treatmentcode"
        /// also gives DoubleWithTreatmentCode. String.Equals returns false for null, so null or
        /// empty text reaches the exception rather than matching anything.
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

        #endregion BlindingMethod
        #region HistoryTrackingType

        /// <summary>
        /// These labels are the member names themselves, so for these three members the text equals
        /// ToString().
        /// </summary>
        public static string GetHistoryTrackingTypeText(HistoryTrackingType type)
        {
            if (type == HistoryTrackingType.EffectiveDate)
            {
                return "EffectiveDate";
            }
            if (type == HistoryTrackingType.IntersectEncounters)
            {
                return "IntersectEncounters";
            }
            if (type == HistoryTrackingType.None)
            {
                return "None";
            }
            throw new Exception("UnExpected History Tracking Type: " + type.ToString());
        }

        /// <summary>
        /// Case-insensitive inverse of GetHistoryTrackingTypeText. Text with extra spaces, such as
        /// "Effective Date", matches none of the labels and throws.
        /// </summary>
        public static HistoryTrackingType GetHistoryTrackingTypeFromText(string text)
        {
            if (String.Equals(text, "EffectiveDate", StringComparison.OrdinalIgnoreCase))
            {
                return HistoryTrackingType.EffectiveDate;
            }
            if (String.Equals(text, "IntersectEncounters", StringComparison.OrdinalIgnoreCase))
            {
                return HistoryTrackingType.IntersectEncounters;
            }
            if (String.Equals(text, "None", StringComparison.OrdinalIgnoreCase))
            {
                return HistoryTrackingType.None;
            }
            throw new Exception("Unknown value for History Tracking Type: " + text);
        }

        #endregion HistoryTrackingType

        #region IntervalType

        /// <summary>
        /// The labels equal the member names. Only the three members listed have labels; any other
        /// value throws.
        /// </summary>
        public static string GetIntervalTypeText(IntervalType type)
        {
            if (type == IntervalType.Fixed)
            {
                return "Fixed";
            }
            if (type == IntervalType.NonFixed)
            {
                return "NonFixed";
            }
            if (type == IntervalType.CustomEntity)
            {
                return "CustomEntity";
            }
            throw new Exception("UnExpected Interval Type: " + type.ToString());
        }

        /// <summary>
        /// Case-insensitive inverse of GetIntervalTypeText, so "nonfixed" gives NonFixed. Null or
        /// unmatched text throws with the text in the message.
        /// </summary>
        public static IntervalType GetIntervalTypeFromText(string text)
        {
            if (String.Equals(text, "Fixed", StringComparison.OrdinalIgnoreCase))
            {
                return IntervalType.Fixed;
            }
            if (String.Equals(text, "NonFixed", StringComparison.OrdinalIgnoreCase))
            {
                return IntervalType.NonFixed;
            }
            if (String.Equals(text, "CustomEntity", StringComparison.OrdinalIgnoreCase))
            {
                return IntervalType.CustomEntity;
            }
            throw new Exception("Unknown value for Interval Type: " + text);
        }

        #endregion IntervalType

        #region VariableGroupCategory

        /// <summary>
        /// The labels differ from the member names: ProjectSubject is written as "Project" and
        /// Interval as "Encounter". Files therefore carry these strings, not the enum names.
        /// </summary>
        public static string GetCategoryText(VariableGroupCategory category)
        {
            if (category == VariableGroupCategory.Subject)
            {
                return "Subject";
            }
            if (category == VariableGroupCategory.ProjectSubject)
            {
                return "Project";
            }
            if (category == VariableGroupCategory.Interval)
            {
                return "Encounter";
            }
            throw new Exception("UnExpected Variable Group Category: " + category.ToString());
        }

        /// <summary>
        /// Gives the same labels as the enum overload for callers that hold the category as its
        /// stored integer. The int is compared with each member's cast value, so an integer
        /// matching none of the three throws with the number in the message.
        /// </summary>
        public static string GetCategoryText(int categoryId)
        {
            if (categoryId == (int)VariableGroupCategory.Subject)
            {
                return "Subject";
            }
            if (categoryId == (int)VariableGroupCategory.ProjectSubject)
            {
                return "Project";
            }
            if (categoryId == (int)VariableGroupCategory.Interval)
            {
                return "Encounter";
            }
            throw new Exception("UnExpected Variable Group Category: " + categoryId.ToString());
        }

        /// <summary>
        /// Reads "Project" back to ProjectSubject and "Encounter" to Interval. The member names
        /// themselves, such as "Interval" or "ProjectSubject", are not accepted and throw.
        /// </summary>
        public static VariableGroupCategory GetCategoryFromText(string text)
        {
            if (String.Equals(text, "Subject", StringComparison.OrdinalIgnoreCase))
            {
                return VariableGroupCategory.Subject;
            }
            if (String.Equals(text, "Project", StringComparison.OrdinalIgnoreCase))
            {
                return VariableGroupCategory.ProjectSubject;
            }
            if (String.Equals(text, "Encounter", StringComparison.OrdinalIgnoreCase))
            {
                return VariableGroupCategory.Interval;
            }
            throw new Exception("Unknown value for Variable Group Category: " + text);
        }

        #endregion VariableGroupCategory

        #region EmailTemplateType

        /// <summary>
        /// Each label is the member name split into words. GetEmailTemplateTypeFromText depends on
        /// this, because it removes the spaces and compares against the member names.
        /// </summary>
        public static string GetEmailTemplateTypeText(Batch.EmailTemplateType type)
        {
            if (type == Batch.EmailTemplateType.DeviceAuthenticationCode)
            {
                return "Device Authentication Code";
            }
            if (type == Batch.EmailTemplateType.EncounterDue)
            {
                return "Encounter Due";
            }
            if (type == Batch.EmailTemplateType.ForgotPassword)
            {
                return "Forgot Password";
            }
            if (type == Batch.EmailTemplateType.ForgotUsername)
            {
                return "Forgot Username";
            }
            if (type == Batch.EmailTemplateType.NewConversation)
            {
                return "New Conversation";
            }
            if (type == Batch.EmailTemplateType.NewMessage)
            {
                return "New Message";
            }
            if (type == Batch.EmailTemplateType.UnlockAccount)
            {
                return "Unlock Account";
            }
            if (type == Batch.EmailTemplateType.VerifyEmail)
            {
                return "Verify Email";
            }
            if (type == Batch.EmailTemplateType.Welcome)
            {
                return "Welcome";
            }
            throw new Exception("UnExpected Email Template Type: " + type.ToString());
        }

        /// <summary>
        /// Parses by deleting spaces and then comparing, ignoring case, with each member's name
        /// from ToString(). Example: "Forgot Password" becomes "ForgotPassword", which equals
        /// ForgotPassword.ToString(); "forgot password" and "ForgotPassword" match as well.
        /// Renaming an enum member therefore changes which text is accepted.
        /// </summary>
        public static Batch.EmailTemplateType GetEmailTemplateTypeFromText(string text)
        {
            // Only the space character is removed, so text containing tabs or other whitespace
            // still fails to match.
            text = text.Replace(" ", "");

            if (String.Equals(text, Batch.EmailTemplateType.DeviceAuthenticationCode.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return Batch.EmailTemplateType.DeviceAuthenticationCode;
            }
            if (String.Equals(text, Batch.EmailTemplateType.EncounterDue.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return Batch.EmailTemplateType.EncounterDue;
            }
            if (String.Equals(text, Batch.EmailTemplateType.ForgotPassword.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return Batch.EmailTemplateType.ForgotPassword;
            }
            if (String.Equals(text, Batch.EmailTemplateType.ForgotUsername.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return Batch.EmailTemplateType.ForgotUsername;
            }
            if (String.Equals(text, Batch.EmailTemplateType.NewConversation.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return Batch.EmailTemplateType.NewConversation;
            }
            if (String.Equals(text, Batch.EmailTemplateType.NewMessage.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return Batch.EmailTemplateType.NewMessage;
            }
            if (String.Equals(text, Batch.EmailTemplateType.UnlockAccount.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return Batch.EmailTemplateType.UnlockAccount;
            }
            if (String.Equals(text, Batch.EmailTemplateType.VerifyEmail.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return Batch.EmailTemplateType.VerifyEmail;
            }
            if (String.Equals(text, Batch.EmailTemplateType.Welcome.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return Batch.EmailTemplateType.Welcome;
            }
            // The message shows the text after spaces were removed, not the caller's original
            // input.
            throw new Exception("Unknown value for Email Template Type: " + text);
        }

        #endregion EmailTemplateType

        #region IntervalUsageType

        /// <summary>
        /// FollowUpInterval is written as "Follow-up" with a hyphen. Only these two members have
        /// labels; any other value throws.
        /// </summary>
        public static string GetIntervalUsageTypeText(IntervalUsageType type)
        {
            if (type == IntervalUsageType.FollowUpInterval)
            {
                return "Follow-up";
            }
            if (type == IntervalUsageType.Screening)
            {
                return "Screening";
            }
            throw new Exception("UnExpected Interval Usage Type: " + type.ToString());
        }

        /// <summary>
        /// The hyphen is required: "Followup" or "Follow up" match nothing and throw, while
        /// "FOLLOW-UP" is accepted because case is ignored.
        /// </summary>
        public static IntervalUsageType GetIntervalUsageTypeFromText(string text)
        {
            if (String.Equals(text, "Follow-up", StringComparison.OrdinalIgnoreCase))
            {
                return IntervalUsageType.FollowUpInterval;
            }
            if (String.Equals(text, "Screening", StringComparison.OrdinalIgnoreCase))
            {
                return IntervalUsageType.Screening;
            }
            throw new Exception("Unknown value for Interval Usage Type: " + text);
        }

        #endregion IntervalUsageType

        #region LayoutTemplateType

        /// <summary>
        /// Two labels carry wording beyond the member name: UseVariableGroup is written as "Use
        /// Variable Group Layout", and ReverseHorizontal includes "(Prompt on right)". The reader
        /// must match those exact strings, apart from case.
        /// </summary>
        public static string GetLayoutTemplateTypeText(Variables.LayoutTemplateType type)
        {
            if (type == Variables.LayoutTemplateType.Heading)
            {
                return "Heading";
            }
            if (type == Variables.LayoutTemplateType.Horizontal)
            {
                return "Horizontal";
            }
            if (type == Variables.LayoutTemplateType.Matrix)
            {
                return "Matrix";
            }
            if (type == Variables.LayoutTemplateType.UseVariableGroup)
            {
                return "Use Variable Group Layout";
            }
            if (type == Variables.LayoutTemplateType.ReverseHorizontal)
            {
                return "Reverse Horizontal (Prompt on right)";
            }
            if (type == Variables.LayoutTemplateType.UserDefined)
            {
                return "User Defined";
            }
            if (type == Variables.LayoutTemplateType.Vertical)
            {
                return "Vertical";
            }
            throw new Exception("UnExpected Layout Template Type: " + type.ToString());
        }

        /// <summary>
        /// Case-insensitive inverse of GetLayoutTemplateTypeText, with one extra accepted input
        /// ("None"). Every check is a whole-string equality, so "Horizontal" cannot match "Reverse
        /// Horizontal (Prompt on right)", and the order of checks does not affect the result.
        /// </summary>
        public static Variables.LayoutTemplateType GetLayoutTemplateTypeFromText(string text)
        {
            if (String.Equals(text, "Heading", StringComparison.OrdinalIgnoreCase))
            {
                return Variables.LayoutTemplateType.Heading;
            }
            if (String.Equals(text, "Horizontal", StringComparison.OrdinalIgnoreCase))
            {
                return Variables.LayoutTemplateType.Horizontal;
            }
            if (String.Equals(text, "Matrix", StringComparison.OrdinalIgnoreCase))
            {
                return Variables.LayoutTemplateType.Matrix;
            }
            // "None" is accepted here and mapped to Horizontal, although the writer never produces
            // "None". A file containing "None" is therefore written back as "Horizontal" on the
            // next export.
            if (String.Equals(text, "None", StringComparison.OrdinalIgnoreCase))
            {
                return Variables.LayoutTemplateType.Horizontal;
            }
            if (String.Equals(text, "Use Variable Group Layout", StringComparison.OrdinalIgnoreCase))
            {
                return Variables.LayoutTemplateType.UseVariableGroup;
            }
            if (String.Equals(text, "Reverse Horizontal (Prompt on right)", StringComparison.OrdinalIgnoreCase))
            {
                return Variables.LayoutTemplateType.ReverseHorizontal;
            }
            if (String.Equals(text, "User Defined", StringComparison.OrdinalIgnoreCase))
            {
                return Variables.LayoutTemplateType.UserDefined;
            }
            if (String.Equals(text, "Vertical", StringComparison.OrdinalIgnoreCase))
            {
                return Variables.LayoutTemplateType.Vertical;
            }
            throw new Exception("Unknown value for Layout Template Type: " + text);
        }

        #endregion LayoutTemplateType

        #region RandomizationMethod

        /// <summary>
        /// Only PermutedBlock and Simple have labels; PermutedBlock is written with a space, as
        /// "Permuted Block".
        /// </summary>
        public static string GetRandomizationMethodText(RandomizationMethod randomizationMethod)
        {
            if (randomizationMethod == RandomizationMethod.PermutedBlock)
            {
                return "Permuted Block";
            }
            if (randomizationMethod == RandomizationMethod.Simple)
            {
                return "Simple";
            }
            throw new Exception("UnExpected Randomization Method: " + randomizationMethod.ToString());
        }

        /// <summary>
        /// Case-insensitive inverse of GetRandomizationMethodText. "PermutedBlock" without the
        /// space does not match and throws.
        /// </summary>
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

        #endregion RandomizationMethod

        #region RequiredType

        /// <summary>
        /// The labels contain a comma and mixed case ("Can NOT"). The reader ignores case, so "yes,
        /// can not be null" also parses, but spacing and punctuation must match exactly.
        /// </summary>
        public static string GetRequiredTypeText(RequiredType type)
        {
            if (type == RequiredType.No)
            {
                return "No";
            }
            if (type == RequiredType.YesValueCanBeNull)
            {
                return "Yes, Can Be Null";
            }
            if (type == RequiredType.YesValueCanNotBeNull)
            {
                return "Yes, Can NOT Be Null";
            }
            throw new Exception("UnExpected Required Type: " + type.ToString());
        }

        /// <summary>
        /// Case-insensitive inverse of GetRequiredTypeText. For example, "Yes" alone matches none
        /// of the three labels and throws.
        /// </summary>
        public static RequiredType GetRequiredTypeFromText(string text)
        {
            if (String.Equals(text, "No", StringComparison.OrdinalIgnoreCase))
            {
                return RequiredType.No;
            }
            if (String.Equals(text, "Yes, Can Be Null", StringComparison.OrdinalIgnoreCase))
            {
                return RequiredType.YesValueCanBeNull;
            }
            if (String.Equals(text, "Yes, Can NOT Be Null", StringComparison.OrdinalIgnoreCase))
            {
                return RequiredType.YesValueCanNotBeNull;
            }
            throw new Exception("Unknown value for Required Type: " + text);
        }

        #endregion RequiredType

        #region UserRole

        /// <summary>
        /// DatasetManagement is written as "DataSet Management", while the reader looks for
        /// "Dataset Management". The comparison ignores case, so the two still agree. Every other
        /// label is the member name split into words.
        /// </summary>
        public static string GetUserRoleText(UserRole role)
        {
            if (role == UserRole.DatasetManagement)
            {
                return "DataSet Management";
            }
            if (role == UserRole.MedicationManagement)
            {
                return "Medication Management";
            }
            if (role == UserRole.ProjectCreation)
            {
                return "Project Creation";
            }
            if (role == UserRole.ProjectManagement)
            {
                return "Project Management";
            }
            if (role == UserRole.PublishReports)
            {
                return "Publish Reports";
            }
            if (role == UserRole.QueryManagement)
            {
                return "Query Management";
            }
            if (role == UserRole.Randomize)
            {
                return "Randomize";
            }
            if (role == UserRole.Reports)
            {
                return "Reports";
            }
            if (role == UserRole.Signing)
            {
                return "Signing";
            }
            if (role == UserRole.SubjectAdministration)
            {
                return "Subject Administration";
            }
            if (role == UserRole.SubjectManagement)
            {
                return "Subject Management";
            }
            if (role == UserRole.SubjectManagementReader)
            {
                return "Subject Management Reader";
            }
            if (role == UserRole.SubjectManagementSecondary)
            {
                return "Subject Management Secondary";
            }
            if (role == UserRole.SubjectMessaging)
            {
                return "Subject Messaging";
            }
            if (role == UserRole.SystemAdministration)
            {
                return "System Administration";
            }
            if (role == UserRole.SystemSetup)
            {
                return "System Setup";
            }
            if (role == UserRole.Unsigning)
            {
                return "Unsigning";
            }
            if (role == UserRole.ViewSubjectsTreatment)
            {
                return "View Subjects Treatment";
            }
            throw new Exception("UnExpected User Role: " + role);
        }

        /// <summary>
        /// Each check is a whole-string equality ignoring case, so "Subject Management" does not
        /// match "Subject Management Reader", and the order of checks does not change the result.
        /// Null or unmatched text throws.
        /// </summary>
        public static UserRole GetUserRoleFromText(string text)
        {
            if (String.Equals(text, "Dataset Management", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.DatasetManagement;
            }
            if (String.Equals(text, "Medication Management", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.MedicationManagement;
            }
            if (String.Equals(text, "Project Creation", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ProjectCreation;
            }
            if (String.Equals(text, "Project Management", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ProjectManagement;
            }
            if (String.Equals(text, "Publish Reports", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.PublishReports;
            }
            if (String.Equals(text, "Query Management", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.QueryManagement;
            }
            if (String.Equals(text, "Randomize", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.Randomize;
            }
            if (String.Equals(text, "Reports", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.Reports;
            }
            if (String.Equals(text, "Signing", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.Signing;
            }
            if (String.Equals(text, "Subject Administration", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.SubjectAdministration;
            }
            if (String.Equals(text, "Subject Management", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.SubjectManagement;
            }
            if (String.Equals(text, "Subject Management Reader", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.SubjectManagementReader;
            }
            if (String.Equals(text, "Subject Management Secondary", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.SubjectManagementSecondary;
            }
            if (String.Equals(text, "Subject Messaging", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.SubjectMessaging;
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
                return UserRole.Unsigning;
            }
            if (String.Equals(text, "View Subjects Treatment", StringComparison.OrdinalIgnoreCase))
            {
                return UserRole.ViewSubjectsTreatment;
            }
            throw new Exception("Unknown value for User Role: " + text);
        }

        #endregion UserRole
    }
}
