/*
 * Serves fixed in-memory lookup lists and echoes resource names back as text, with no localization
 * or external resource source. Two static tables are built once, when the type is first used: one
 * holds integer-keyed lists and the other string-keyed lists, each addressed by a list name.
 * GetList chooses a table by the requested key type and can turn integer keys into
 * invariant-culture strings. The text, image, URL and message getters return the resource name
 * unchanged, apart from hard-coded cases for YesNo and two invalid-name keys.
 */
using System.Collections.Generic;
using System.Globalization;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Applications
{
    public class DefaultResourceProvider : IResourceProvider
    {
        /// <summary>
        /// Static initializers fill these tables in declaration order before first use, and all
        /// instances share them. When the key type matches, GetList returns the inner dictionaries
        /// themselves, not copies. List names use the default case-sensitive comparer, so "yesno"
        /// does not find "YesNo".
        /// </summary>
        private static readonly IDictionary<string, IDictionary<int, string>> IntegerKeyDictionaries = CreateIntegerKeyDictionary();
        private static readonly IDictionary<string, IDictionary<string, string>> StringKeyDictionaries = CreateStringKeyDictionary();

        /// <summary>
        /// Resolves a named list in this order: the string-keyed list when TKey is string and the
        /// name exists there, otherwise the integer-keyed list of that name. That list is returned
        /// as is for int keys and rebuilt with text keys for any other TKey. The ResourceType
        /// argument plays no part.
        /// </summary>
        public IDictionary<TKey, string> GetList<TKey>(ResourceType type, string resourceName)
        {
            if (typeof(TKey) == typeof(string))
            {
                // When TKey is string but the name exists only in the integer table, control falls
                // through to the conversion below.
                if (StringKeyDictionaries.ContainsKey(resourceName))
                {
                    return (IDictionary<TKey, string>)StringKeyDictionaries[resourceName];
                }
            }

            // A name found in neither table, or a string-keyed name requested with TKey int, makes
            // this indexer throw KeyNotFoundException.
            var dictionary = IntegerKeyDictionaries[resourceName];
            if (typeof(TKey) == typeof(int))
            {
                return (IDictionary<TKey, string>)dictionary;
            }

            // Rebuilds the list with each integer key as invariant-culture text and the same
            // display text. For example, GetList<string> for "BlindingMethod" gives {"1": "None",
            // "2": "Double", "3": "Double (with treatment code)"}.
            var newDictionary = new Dictionary<TKey, string>(dictionary.Count);
            foreach (var item in dictionary)
            {
                var key = item.Key.ToString(CultureInfo.InvariantCulture);
                // The cast through object compiles for any TKey but succeeds at run time only when
                // TKey is string or object; a key type such as long throws InvalidCastException.
                newDictionary.Add((TKey) (object) key, item.Value);
            }
            return newDictionary;
        }

        /// <summary>
        /// Builds display text from the arguments without consulting the tables, except for the
        /// YesNo entity list.
        /// </summary>
        public string GetListItemText(ResourceType type, string resourceName, string value)
        {
            // Only ResourceType.EntityList with the exact name YesNo takes this path. The
            // comparison is ordinal and case-sensitive, so "True" gives Yes, while "true",
            // "False", empty or null give No.
            if (type == ResourceType.EntityList && resourceName == "YesNo")
            {
                if (value == "True")
                    return "Yes";
                return "No";
            }

            // Joins the name and the value with a dot, e.g. ("BlindingMethod", "2") gives
            // "BlindingMethod.2"; a null value gives "BlindingMethod.".
            return resourceName + "." + value;
        }

        /// <summary>
        /// The same joined form for integer values, e.g. ("AdministrationRoute", 4) gives
        /// "AdministrationRoute.4".
        /// </summary>
        public string GetListItemText(ResourceType type, string resourceName, int value)
        {
            return resourceName + "." + value;
        }

        /// <summary>
        /// This getter and those after it return the resource name unchanged; formatParameters, and
        /// resolution where it is present, are ignored, so no formatting takes place.
        /// </summary>
        public string GetConfirmation(ResourceType type, string resourceName, params object[] formatParameters)
        {
            return resourceName;
        }

        public string GetDescription(ResourceType type, string resourceName, params object[] formatParameters)
        {
            return resourceName;
        }

        public string GetErrorMessage(ResourceType type, string resourceName, params object[] formatParameters)
        {
            return resourceName;
        }

        public string GetImage(ResourceType type, string resourceName, ImageResolution resolution, params object[] formatParameters)
        {
            return resourceName;
        }

        public string GetIcon(ResourceType type, string resourceName, ImageResolution resolution, params object[] formatParameters)
        {
            return resourceName;
        }

        public string GetText(ResourceType type, string resourceName, params object[] formatParameters)
        {
            // Exact, case-sensitive matches only; "invalidname" comes back unchanged.
            if (resourceName == "InvalidName" || resourceName == "Help_Id_InvalidName")
            {
                return "";
            }
            return resourceName;
        }

        public string GetToolTip(ResourceType type, string resourceName, params object[] formatParameters)
        {
            return resourceName;
        }

        public string GetUrl(ResourceType type, string resourceName, params object[] formatParameters)
        {
            return resourceName;
        }

        /// <summary>
        /// Registers twelve integer-keyed lists by name. The collection initializer calls Add, so a
        /// repeated key throws ArgumentException during static initialization, which surfaces as
        /// TypeInitializationException on first use of the class.
        /// </summary>
        private static IDictionary<string, IDictionary<int, string>> CreateIntegerKeyDictionary()
        {
            var dictionary = new Dictionary<string, IDictionary<int, string>>
            {
                { "AdministrationRoute", CreateAdministrationRouteList() },
                { "AdverseEventCausality", CreateAdverseEventCausalityList() },
                { "AdverseEventSeriousness", CreateAdverseEventSeriousnessList() },
                { "BlindingMethod", CreateBlindingMethodList() },
                { "DataCompletionStatus", CreateDataCompletionStatusList() },
                { "EnrollmentStatus", CreateEnrollmentStatusList() },
                { "RandomizationMethod", CreateRandomizationMethodList() },
                { "SubjectIntervalStatus", CreateSubjectIntervalStatuses() },
                { "UserRole", CreateUserRoleList() },
                { "VariableGroupLayoutTemplate", CreateVariableGroupLayoutTemplateList() },
                { "VariableLayoutTemplate", CreateVariableLayoutTemplateList() },
                { "VariableType", CreateVariableTypeList()}
            };
            return dictionary;
        }

        /// <summary>
        /// Registers five string-keyed lists. GetList consults these first when string keys are
        /// requested.
        /// </summary>
        private static IDictionary<string, IDictionary<string, string>> CreateStringKeyDictionary()
        {
            var dictionary = new Dictionary<string, IDictionary<string, string>>
            {
                {"DataViewLayout", CreateDataViewLayout()},
                {"IntervalTimeUnit", CreateIntervalTimeUnitsList()},
                {"Language", CreateLanguageList()},
                {"UnitOfMeasure", CreateUnitOfMeasureList()},
                {"YesNo", CreateYesNoList()}
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateAdministrationRouteList()
        {
            // Code 0 maps to empty text, so it displays as blank; the other codes run from 1 to 9.
            var dictionary = new Dictionary<int, string>
            {
                { 0, "" },
                { 1, "Oral" },
                { 2, "Subcutaneous (s.c.)" },
                { 3, "Intramuscular (i.m.)" },
                { 4, "Intravenous (i.v.)" },
                { 5, "Rectal" },
                { 6, "Topical" },
                { 7, "Nasal" },
                { 8, "Inhaled" },
                { 9, "Transdermal" }
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateAdverseEventCausalityList()
        {
            var dictionary = new Dictionary<int, string>
            {
                { 1, "Definitely Related" },
                { 2, "Probably Related" },
                { 3, "Possibly Related" },
                { 4, "Unrelated" },
                { 5, "Unknown" }
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateAdverseEventSeriousnessList()
        {
            var dictionary = new Dictionary<int, string>
            {
                { 1, "Death" },
                { 2, "Life Threatening" },
                { 3, "Inpatient Hospitalization" },
                { 4, "Persistent Incapacity" },
                { 5, "Moderate Discomfort/Incapacity" },
                { 6, "Other" }
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateBlindingMethodList()
        {
            var dictionary = new Dictionary<int, string>
            {
                { 1, "None" },
                { 2, "Double" },
                { 3, "Double (with treatment code)" }
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateDataCompletionStatusList()
        {
            var dictionary = new Dictionary<int, string>
            {
                { 0, "Incomplete" },
                { 1, "Complete" },
                { 2, "Unknown" },
                { 3, "Not Collected" },
                { 4, "No Data (Incomplete)" },
                { 5, "No Data (Complete)" }
            };
            return dictionary;
        }

        private static IDictionary<string, string> CreateDataViewLayout()
        {
            var dictionary = new Dictionary<string, string>
            {
                { "AMA", "AMA" },
                { "APA", "APA" },
                { "Basic", "Basic" }
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateEnrollmentStatusList()
        {
            // Keys are not contiguous (1–4, then 90, 98, 99). Codes 98 and 99 share the text
            // Unknown, so a lookup from text back to key cannot tell them apart.
            var dictionary = new Dictionary<int, string>
            {
                { 1, "In Screening" },
                { 2, "Failed Screening" },
                { 3, "Passed Screening" },
                { 4, "Enrolled" },
                { 90, "Not In Project" },
                { 98, "Unknown" },
                { 99, "Unknown" }
            };
            return dictionary;
        }

        private static IDictionary<string, string> CreateIntervalTimeUnitsList()
        {
            // Each key and each text is the member's ToString() result, e.g. "Years" for
            // IntervalTimeUnit.Years.
            var dictionary = new Dictionary<string, string>
            {
                { IntervalTimeUnit.Years.ToString(), IntervalTimeUnit.Years.ToString() },
                { IntervalTimeUnit.Months.ToString(), IntervalTimeUnit.Months.ToString() },
                { IntervalTimeUnit.Weeks.ToString(), IntervalTimeUnit.Weeks.ToString() },
                { IntervalTimeUnit.Days.ToString(), IntervalTimeUnit.Days.ToString() },
            };
            return dictionary;
        }

        private static IDictionary<string, string> CreateLanguageList()
        {
            var dictionary = new Dictionary<string, string>
            {
                { "de-DE", "German (DE)" },
                { "Default", "Detect from browser" },
                { "en-US", "English (US)" },
                { "es-ES", "Spanish(ES)" },
                { "fr-FR", "French (FR)" },
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreatePageResolutionList()
        {
            var dictionary = new Dictionary<int, string>
            {
                { 1, "Small" },
                { 2, "Medium" },
                { 3, "Large" }
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateRandomizationMethodList()
        {
            var dictionary = new Dictionary<int, string>
            {
                { 1, "Simple" },
                { 2, "Permuted Block" }
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateSubjectIntervalStatuses()
        {
            // Keys are each status's Number and texts its ToString(); two statuses sharing a
            // Number would make Add throw while the tables are built.
            var dictionary = new Dictionary<int, string>
            {
                { SubjectIntervalStatus.EncounterDue.Number, SubjectIntervalStatus.EncounterDue.ToString() },
                { SubjectIntervalStatus.EncounterOccurred.Number, SubjectIntervalStatus.EncounterOccurred.ToString() },
                { SubjectIntervalStatus.EncounterMissed.Number, SubjectIntervalStatus.EncounterMissed.ToString() },
                { SubjectIntervalStatus.EncounterNotDue.Number, SubjectIntervalStatus.EncounterNotDue.ToString() },
                { SubjectIntervalStatus.Deceased.Number, SubjectIntervalStatus.Deceased.ToString() },
                { SubjectIntervalStatus.Discontinued.Number, SubjectIntervalStatus.Discontinued.ToString() },
                { SubjectIntervalStatus.NonInterval.Number, SubjectIntervalStatus.NonInterval.ToString() },
                { SubjectIntervalStatus.Unknown.Number, SubjectIntervalStatus.Unknown.ToString() }
            };
            return dictionary;
        }

        private static IDictionary<string, string> CreateUnitOfMeasureList()
        {
            var dictionary = new Dictionary<string, string>
            {
                { "g", "g" },
                { "mg", "mg" },
                { "mcg", "mcg" },
                { "mcg/min", "mcg/min" },
                { "mcg/kg/min", "mcg/kg/min" },
                { "ng/kg/min", "ng/kg/min" }
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateUserRoleList()
        {
            // Keys come from RoleId and texts from ToString(); DefaultUrlProvider writes the same
            // RoleId into its roleId query parameter.
            var dictionary = new Dictionary<int, string>
            {
                { UserRole.SystemSetup.RoleId, UserRole.SystemSetup.ToString() },
                { UserRole.SubjectManagement.RoleId, UserRole.SubjectManagement.ToString() },
                { UserRole.DatasetManagement.RoleId, UserRole.DatasetManagement.ToString() },
                { UserRole.Reports.RoleId, UserRole.Reports.ToString() },
                { UserRole.ProjectCreation.RoleId, UserRole.ProjectCreation.ToString() },
                { UserRole.ProjectManagement.RoleId, UserRole.ProjectManagement.ToString() },
                { UserRole.MedicationManagement.RoleId, UserRole.MedicationManagement.ToString() },
                { UserRole.SubjectAdministration.RoleId, UserRole.SubjectAdministration.ToString() },
                { UserRole.Signing.RoleId, UserRole.Signing.ToString() },
                { UserRole.Unsigning.RoleId, UserRole.Unsigning.ToString() },
                { UserRole.PublishReports.RoleId, UserRole.PublishReports.ToString() },
                { UserRole.ViewSubjectsTreatment.RoleId, UserRole.ViewSubjectsTreatment.ToString() },
                { UserRole.SubjectManagementSecondary.RoleId, UserRole.SubjectManagementSecondary.ToString() },
                { UserRole.SubjectManagementReader.RoleId, UserRole.SubjectManagementReader.ToString() }
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateVariableGroupLayoutTemplateList()
        {
            // Codes are sparse: 2 and 5 to 98 have no entry.
            var dictionary = new Dictionary<int, string>
            {
                {0, "None"},
                {1, "Horizontal"},
                {3, "Vertical"},
                {4, "Matrix"},
                { 99, "User Defined" }
            };
            return dictionary;
        }

        private static IDictionary<int, string> CreateVariableLayoutTemplateList()
        {
            // There is no entry for 4 or for 9 to 98; codes 1 and 3 carry the same texts as in the
            // group layout list.
            var dictionary = new Dictionary<int, string>
            {
                {0, "Use Variable Group Layout"},
                {1, "Horizontal"},
                {2, "Reverse Horizontal (Prompt on right)"},
                {3, "Vertical"},
                {5, "Web Survey (Numbered)"},
                {6, "If yes"},
                {7, "If no"},
                {8, "Heading"},
                { 99, "User Defined" }
            };

            return dictionary;
        }

        private static IDictionary<int, string> CreateVariableTypeList()
        {
            // Texts come from Description rather than ToString(), unlike the UserRole and
            // SubjectIntervalStatus lists.
            var dictionary = new Dictionary<int, string>
            {
                { VariableType.RadioButtonHorizontal.Id, VariableType.RadioButtonHorizontal.Description },
                { VariableType.RadioButtonVertical.Id, VariableType.RadioButtonVertical.Description },
                { VariableType.DropDownList.Id, VariableType.DropDownList.Description },
                { VariableType.Checkbox.Id, VariableType.Checkbox.Description },
                { VariableType.Numeric.Id, VariableType.Numeric.Description },
                { VariableType.NumericCalculation.Id, VariableType.NumericCalculation.Description },
                { VariableType.Date.Id, VariableType.Date.Description },
                { VariableType.Text.Id, VariableType.Text.Description },
                { VariableType.Document.Id, VariableType.Document.Description },
                { VariableType.Memo.Id, VariableType.Memo.Description }
            };

            return dictionary;
        }

        private static IDictionary<string, string> CreateYesNoList()
        {
            // Keys are spelled the way Boolean.ToString() produces them, which matches the "True"
            // check in GetListItemText.
            var dictionary = new Dictionary<string, string>
            {
                { "False", "No" },
                { "True", "Yes" }
            };
            return dictionary;
        }
    }
}
