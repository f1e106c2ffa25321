/*
 * Holds shared settings and helpers for a raw import/export format: the suffixes that mark such
 * files, the zip password accessor, a fixed list of table names, the tables whose codes are made
 * unique or whose rows may be skipped, and a converter from text cell values to .NET values chosen
 * by SqlDbType. The static constructor fills all three table collections once, before any member
 * of RawImportExportUtils is first used. RawImportOptions carries the caller's choices for one
 * import. RawManifest reads and writes a small XML document that holds only a version string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Common.Core;

namespace CymeVik.Business.ImportExport.Raw
{
    public static class RawImportExportUtils
    {
        /// <summary>
        /// Names the column or columns used to decide whether a row of a table in
        /// TablesWithSkippableData may be skipped, plus flags that mark special handling for some
        /// subject tables.
        /// </summary>
        public class FieldInfo
        {
            public string FieldName { get; set; }
            /// <summary>
            /// Optional second column name. Among the entries added below, only
            /// MedicationClassMedication sets it, pairing MedicationGlobalId with
            /// MedicationClassGlobalId.
            /// </summary>
            public string FieldName2 { get; set; }
            /// <summary>
            /// Among the entries added below, only SubjectVariableValue sets this flag, and only
            /// SubjectVariableAuditLog sets IsChildOfSubjectVariableValue.
            /// </summary>
            public bool IsSubjectVariableValue { get; set; }
            public bool IsChildOfSubjectVariableValue { get; set; }
            /// <summary>
            /// Set for SubjectMedication and SubjectMedicationAuditLog in the entries below; both
            /// key on SubjectGlobalId.
            /// </summary>
            public bool SkipIfSubjectHasMedicationsOnTarget { get; set; }
            public FieldInfo(string fieldName)
            {
                FieldName = fieldName;
            }
        }

        /// <summary>
        /// Exposed to other code through GetProductionZipFilePassword rather than read directly.
        /// </summary>
        internal const string ZipFilePassword = "ZIP_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// A name ending in ".stx.zip" does not end in ".stx", so the two suffixes never match the
        /// same name.
        /// </summary>
        internal const string ProductionSuffix = ".stx";
        internal const string DevelopmentSuffix = ".stx.zip";

        /// <summary>
        /// A List keeps the order of the Add calls in the static constructor, so any caller that
        /// walks it sees exactly that sequence. Duplicates would not be rejected.
        /// </summary>
        public static IList<string> TableList = new List<string>();

        /// <summary>
        /// Static field initializers run before this body whatever their textual position. That is
        /// why the two collections declared further down already exist when this constructor adds
        /// to them.
        /// </summary>
        static RawImportExportUtils()
        {
            TableList.Add("Project");
            TableList.Add("Site");
            TableList.Add("ProjectSite");
            TableList.Add("Medication");
            TableList.Add("MedicationClass");
            TableList.Add("MedicationClassMedication");
            TableList.Add("ProjectMedication");
            TableList.Add("Portal");
            TableList.Add("DefaultPortal");
            TableList.Add("PortalPage");
            TableList.Add("PortalPageReference");
            TableList.Add("PortalPageBrokenReference");
            TableList.Add("VariableGroup");
            TableList.Add("VariableGroupLayoutTemplate");
            TableList.Add("Variable");
            TableList.Add("VariableMissingValue");
            TableList.Add("VariablePickListElement");
            TableList.Add("SubjectVariableInProject");
            TableList.Add("Interval");
            TableList.Add("IntervalExpressionAlias");
            TableList.Add("ScreeningExpressionAlias");
            TableList.Add("IntervalVariableGroup");
            TableList.Add("IntervalCustomEntityDefinition");
            TableList.Add("IntervalVariableSetting");
            TableList.Add("ProjectSubjectExpression");
            TableList.Add("ProjectSubjectExpressionAlias");
            TableList.Add("VariableGroupExpression");
            TableList.Add("VariableGroupExpressionAlias");
            TableList.Add("VariableExpression");
            TableList.Add("VariableExpressionAlias");
            TableList.Add("EmailTemplate");
            TableList.Add("SubjectReportTemplate");
            TableList.Add("SubjectReportTemplateAlias");
            TableList.Add("SubjectReportTemplateIntervalVariableGroup");
            TableList.Add("Randomization");
            TableList.Add("TreatmentGroup");
            TableList.Add("StratificationFactor");
            TableList.Add("SubGroup");
            TableList.Add("SubGroupVariable");
            TableList.Add("SubGroupBlockSizeHistory");
            TableList.Add("Users");
            TableList.Add("UserProject");
            TableList.Add("UserProjectRole");
            TableList.Add("UserProjectSiteRole");
            TableList.Add("UserRoleAuditLog");
            TableList.Add("ProjectAuditLog");
            TableList.Add("VariableGroupAuditLog");
            TableList.Add("Workspace");
            TableList.Add("WorkspaceProject");
            TableList.Add("WorkspaceUser");
            TableList.Add("FileDefinition");
            TableList.Add("MedicationGroup");
            TableList.Add("MedicationGroupMedication");
            TableList.Add("OutputIntervalGroup");
            TableList.Add("OutputInterval");
            TableList.Add("OutputIntervalGroupInterval");
            TableList.Add("Filter");
            TableList.Add("FilterVariable");
            TableList.Add("DataSet");
            TableList.Add("DataSetInterval");
            TableList.Add("DataSetOutputVariable");
            TableList.Add("DataSetInputVariable");
            TableList.Add("RecodedVariableValue");
            TableList.Add("RecodedVariableValueElement");
            TableList.Add("DataViewDefinition");
            TableList.Add("DataViewItemDefinition");
            TableList.Add("DataViewItemDefinitionFilterOutputVariable");
            TableList.Add("GroupByOutputVariable");
            TableList.Add("TableDefinition");
            TableList.Add("ChartDefinition");
            TableList.Add("ChartItemDefinition");
            TableList.Add("ChartItemGroupDefinition");
            TableList.Add("ChartItemGroupValue");
            TableList.Add("ChartValueLabelsDefinition");
            TableList.Add("AxisDefinition");
            TableList.Add("ChartDisplayProperties");
            TableList.Add("ChartFrame");
            TableList.Add("LegendDefinition");
            TableList.Add("FontInfo");
            TableList.Add("ReportDefinition");
            TableList.Add("ReportDefinitionCode");
            TableList.Add("ReportDefinitionUser");
            TableList.Add("Subject");
            TableList.Add("SubjectVariableValue");
            TableList.Add("SubjectVariableAuditLog");
            TableList.Add("SubjectMedication");
            TableList.Add("SubjectMedicationAuditLog");
            TableList.Add("SubjectView");
            TableList.Add("ProjectSubject");
            TableList.Add("ProjectSubjectAuditLog");
            TableList.Add("ProjectSubjectDeleted");
            TableList.Add("ProjectSubjectVariableValue");
            TableList.Add("ProjectSubjectVariableAuditLog");
            TableList.Add("ProjectSubjectVariableGroup");
            TableList.Add("ProjectSubjectVariableGroupAuditLog");
            TableList.Add("ProjectSubjectVariableGroupHiddenVariable");
            TableList.Add("Email");
            TableList.Add("UserEmail");
            TableList.Add("EmailProcessingError");
            TableList.Add("Encounter");
            TableList.Add("EncounterDeleteAuditLog");
            TableList.Add("EncounterVariableValue");
            TableList.Add("EncounterVariableAuditLog");
            TableList.Add("EncounterVariableValueDouble");
            TableList.Add("EncounterVariableDoubleAuditLog");
            TableList.Add("EncounterVariableGroup");
            TableList.Add("EncounterVariableGroupAuditLog");
            TableList.Add("EncounterVariableGroupHiddenVariable");
            TableList.Add("CustomEntityRevision");
            TableList.Add("CustomEntityRevisionVariableGroup");
            TableList.Add("CustomEntityRevisionVariableGroupHiddenVariable");
            TableList.Add("CustomEntityRevisionVariableValue");
            TableList.Add("CustomEntityReconciliation");
            TableList.Add("CustomEntityReconciliationAuditLog");
            TableList.Add("CustomEntityRevisionDeleted");
            TableList.Add("RewardTransaction");
            TableList.Add("AdverseEvent");
            TableList.Add("Query");
            TableList.Add("QueryStatus");
            TableList.Add("QueryRevision");
            TableList.Add("Document");
            TableList.Add("QueryDocument");
            TableList.Add("UserDocumentAuditLog");
            TableList.Add("Conversation");
            TableList.Add("ConversationUser");
            TableList.Add("ConversationMessage");
            TableList.Add("ConversationMessageUser");

            // HashSet.Add ignores a repeated name, so adding the same table twice here has no
            // effect.
            TablesToMakeCodesUnique.Add("Portal");
            TablesToMakeCodesUnique.Add("Subject");
            TablesToMakeCodesUnique.Add("Users");

            // Dictionary.Add throws on a repeated key. Because this runs inside the static
            // constructor, a duplicate table name here would surface as a
            // TypeInitializationException on first use of the class.
            TablesWithSkippableData.Add("Document", new FieldInfo("UserGlobalId"));
            TablesWithSkippableData.Add("Medication", new FieldInfo("GlobalId"));
            TablesWithSkippableData.Add("MedicationClass", new FieldInfo("GlobalId"));
            // This is the one entry with two key columns, so the skip check for it can look at
            // both the medication and the medication class identifiers.
            TablesWithSkippableData.Add("MedicationClassMedication", new FieldInfo("MedicationGlobalId") { FieldName2 = "MedicationClassGlobalId" });
            TablesWithSkippableData.Add("Site", new FieldInfo("GlobalId"));
            TablesWithSkippableData.Add("Subject", new FieldInfo("GlobalId"));
            // These two entries key on the subject rather than on the row itself, so their rows
            // are grouped by SubjectGlobalId.
            TablesWithSkippableData.Add("SubjectMedication", new FieldInfo("SubjectGlobalId") { SkipIfSubjectHasMedicationsOnTarget = true });
            TablesWithSkippableData.Add("SubjectMedicationAuditLog", new FieldInfo("SubjectGlobalId") { SkipIfSubjectHasMedicationsOnTarget = true });
            TablesWithSkippableData.Add("SubjectVariableAuditLog", new FieldInfo("SubjectGlobalId") { IsChildOfSubjectVariableValue = true });
            TablesWithSkippableData.Add("SubjectVariableValue", new FieldInfo("SubjectGlobalId") { IsSubjectVariableValue = true });
            TablesWithSkippableData.Add("Users", new FieldInfo("GlobalId"));
            TablesWithSkippableData.Add("UserDocumentAuditLog", new FieldInfo("UserGlobalId"));
            TablesWithSkippableData.Add("Variable", new FieldInfo("GlobalId"));
            TablesWithSkippableData.Add("VariableExpression", new FieldInfo("VariableGlobalId"));
            TablesWithSkippableData.Add("VariableExpressionAlias", new FieldInfo("VariableGlobalId"));
            TablesWithSkippableData.Add("VariableGroup", new FieldInfo("GlobalId"));
            TablesWithSkippableData.Add("VariableGroupExpression", new FieldInfo("VariableGroupGlobalId"));
            TablesWithSkippableData.Add("VariableGroupExpressionAlias", new FieldInfo("VariableGroupGlobalId"));
            TablesWithSkippableData.Add("VariableGroupLayoutTemplate", new FieldInfo("VariableGroupGlobalId"));
            TablesWithSkippableData.Add("VariableMissingValue", new FieldInfo("VariableGlobalId"));
            TablesWithSkippableData.Add("VariablePickListElement", new FieldInfo("VariableGlobalId"));
        }

        /// <summary>
        /// Public mutable fields: code outside this class can add to or remove from these
        /// collections after the static constructor has run.
        /// </summary>
        public static HashSet<string> TablesToMakeCodesUnique = new HashSet<string>();
        public static IDictionary<string, FieldInfo> TablesWithSkippableData = new Dictionary<string, FieldInfo>();

        /// <summary>
        /// Turns one text cell into a boxed value of the CLR type that matches the SQL type, or
        /// DBNull for null or empty text. Any failure, including an unsupported type, is rethrown
        /// as a single Exception that names the value, the column and the type, with the original
        /// as InnerException. For example, Int with "abc" in column Age yields "Could not convert
        /// value (abc) in column (Age) to data type (Int)".
        /// </summary>
        public static object ConvertToDotNetDataType(System.Data.SqlDbType type, string value, string columnName)
        {
            // Empty text also becomes DBNull for Char and the VarChar types, so an empty string
            // and a null cell come out the same. Whitespace such as " " is not empty and goes on
            // to conversion.
            if (string.IsNullOrEmpty(value))
            {
                return DBNull.Value;
            }
            try
            {
                switch (type)
                {
                    case System.Data.SqlDbType.Bit:
                        // "0" and "1" are matched directly. Any other text, such as "True", is
                        // left to TypeConvert.
                        if (value == "0")
                        {
                            return false;
                        }
                        else if (value == "1")
                        {
                            return true;
                        }
                        else
                        {
                            return TypeConvert.ChangeType<bool>(value);
                        }
                    case System.Data.SqlDbType.BigInt:
                        return TypeConvert.ChangeType<long>(value);
                    case System.Data.SqlDbType.Int:
                        return TypeConvert.ChangeType<int>(value);
                    case System.Data.SqlDbType.Decimal:
                        return TypeConvert.ChangeType<decimal>(value);
                    case System.Data.SqlDbType.DateTime:
                        return TypeConvert.ChangeType<DateTime>(value);
                    case System.Data.SqlDbType.SmallInt:
                        return TypeConvert.ChangeType<short>(value);
                    case System.Data.SqlDbType.TinyInt:
                        return TypeConvert.ChangeType<byte>(value);
                    case System.Data.SqlDbType.UniqueIdentifier:
                        // The Guid constructor throws FormatException on text it cannot parse; the
                        // catch below wraps it.
                        return new Guid(value);
                    case System.Data.SqlDbType.VarBinary:
                        // Binary columns arrive as Base64 text. For example, "AQI=" becomes the
                        // two bytes 1 and 2.
                        return Convert.FromBase64String(value);
                    case System.Data.SqlDbType.Char:
                    case System.Data.SqlDbType.NVarChar:
                    case System.Data.SqlDbType.VarChar:
                        // Text types are returned unchanged, with no trimming or length check.
                        return value;
                    default:
                        // Types not listed here, such as Float or NChar, land here. The throw is
                        // caught by the handler below, so callers see the wrapped message rather
                        // than this one.
                        throw new Exception("Unsupported data type: " + type.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Could not convert value (" + value + ") in column (" + columnName + ") to data type (" + type.ToString() + ")", ex);
            }
        }

        /// <summary>
        /// A null name gives false instead of throwing. Only ".stx" counts, so "a.stx.zip" returns
        /// false here while IsRawImport accepts it.
        /// </summary>
        public static bool HasProductionSuffix(string fileName)
        {
            return fileName?.EndsWith(ProductionSuffix) ?? false;
        }

        public static string GetProductionZipFilePassword()
        {
            return ZipFilePassword;
        }

        /// <summary>
        /// Accepts either suffix: "data.stx" and "data.stx.zip" both return true. Unlike
        /// HasProductionSuffix, a null path throws NullReferenceException.
        /// </summary>
        public static bool IsRawImport(string filePath)
        {
            return filePath.EndsWith(ProductionSuffix) || filePath.EndsWith(DevelopmentSuffix);
        }
    }

    /// <summary>
    /// The caller's settings for one import. Every property except SkipUsersThatExist is fixed once
    /// constructed.
    /// </summary>
    public class RawImportOptions
    {
        public string LicenseKey { get; }
        public bool RenameConflictingInstallationLevelCodes { get; }
        public bool MatchUsernameAcrossCustomers { get; }
        public string ProjectName { get; }
        public bool SkipUsersThatExist { get; set; }
        /// <summary>
        /// The constructor stores the dictionary and sequence references as given, so later changes
        /// made through those references by the caller are visible here. Null is accepted without a
        /// check.
        /// </summary>
        public IDictionary<string, string> UsernameMapping { get; }
        public IEnumerable<string> UsersToSkipOnImport { get; }

        /// <summary>
        /// Stores each argument without validation, so a null project name, license key, mapping or
        /// skip list stays null.
        /// </summary>
        public RawImportOptions(string projectName, string licenseKey, IDictionary<string, string> usernameMapping, IEnumerable<string> usersToSkipOnImport, bool skipUsersThatExist, bool renameConflictingInstallationLevelCodes, bool matchUsernameAcrossCustomers)
        {
            ProjectName = projectName;
            LicenseKey = licenseKey;
            UsernameMapping = usernameMapping;
            UsersToSkipOnImport = usersToSkipOnImport;
            SkipUsersThatExist = skipUsersThatExist;
            RenameConflictingInstallationLevelCodes = renameConflictingInstallationLevelCodes;
            MatchUsernameAcrossCustomers = matchUsernameAcrossCustomers;
        }
    }

    /// <summary>
    /// Holds only the version string that ToXml writes and FromXml reads back.
    /// </summary>
    public sealed class RawManifest
    {
        public string Version { get; set; }

        public RawManifest(string version)
        {
            Version = version;
        }

        /// <summary>
        /// Expects a root element named doc with a version attribute. A missing root or attribute
        /// throws NullReferenceException, and malformed XML throws XmlException from LoadXml.
        /// </summary>
        public static RawManifest FromXml(string xml)
        {
            var doc = new System.Xml.XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities while parsing.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            // Only the version attribute is read. The options element that ToXml writes is
            // ignored.
            return new RawManifest(doc.SelectSingleNode("/doc").Attributes["version"].Value);
        }

        public string ToXml()
        {
            // Inserts Version as-is into the attribute, so a value written here and passed back
            // through FromXml returns the same string when it contains no XML-special characters.
            return string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<doc version=\"{0}\">\r\n\t<options  />\r\n</doc>\r\n", Version);
        }
    }
}
