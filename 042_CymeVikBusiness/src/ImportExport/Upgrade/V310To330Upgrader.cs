/*
 * Upgrades an export file from version 3.1 to 3.3 for Project and VariableGroup imports and
 * returns every other import type unchanged. Upgrade first checks that the root element name
 * matches the import type. It then runs two XML transforms in sequence, with the transform files
 * located from ApplicationPath; each transform's output document is the next one's input. For
 * projects, it then adds subject encounter rule attributes to each interval's portalOptions
 * element, worked out from the old portal-wide flags and the interval's own flags. The final
 * document is written back onto the same data source object, which is also the return value.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V310To330Upgrader : IUpgrader
    {
        /// <summary>
        /// Passed to each ImportExportConstants getter to locate the transform files on disk.
        /// </summary>
        private string ApplicationPath { get; set; }

        public V310To330Upgrader(string applicationPath)
        {
            ApplicationPath = applicationPath;
        }

        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            // For any other import type the data source is returned as is, without checks or
            // transforms.
            if (type == ImportType.Project || type == ImportType.VariableGroup)
            {
                XmlDocument document = dataSource.XmlDocument;

                // The check runs before any transform, so a file of the wrong kind throws
                // CymeVikException and is never converted.
                VerifyDocumentMatchesImportType(document, type);

                switch (type)
                {
                    case ImportType.Project:
                        // The Pre33 converter runs first and the ids-to-names transform runs on
                        // its result. Reversing the two would feed the second transform the
                        // untransformed document.
                        document = XmlUtils.TransformXmlToDocument(document, ImportExportConstants.GetPre33ExportFileConverter(ApplicationPath));
                        document = XmlUtils.TransformXmlToDocument(document, ImportExportConstants.GetPre33ExportFileConvertIdsToNames(ApplicationPath));

                        // Runs after both transforms, so it reads the element names of the
                        // converted document: project, subjectPortal, intervals and portalOptions.
                        AddNewIntervalFields(document);

                        break;
                    case ImportType.VariableGroup:
                        // Variable groups use their own 3.10-to-3.30 transform first, then the
                        // same ids-to-names transform that projects use.
                        document = XmlUtils.TransformXmlToDocument(document, ImportExportConstants.GetVariableGroupExportFile3100To330(ApplicationPath));
                        document = XmlUtils.TransformXmlToDocument(document, ImportExportConstants.GetPre33ExportFileConvertIdsToNames(ApplicationPath));
                        break;
                }

                // The transforms return new documents, so the result must be assigned back or the
                // data source would keep the 3.1 content.
                dataSource.XmlDocument = document;
            }

            return dataSource;
        }

        /// <summary>
        /// A Project file must have the root element ODM. A VariableGroup file may have either a
        /// single VariableGroup root or a VariableGroupSet root.
        /// </summary>
        private void VerifyDocumentMatchesImportType(XmlDocument document, ImportType type)
        {
            XmlElement documentElement = document.DocumentElement;

            if (type == ImportType.Project)
            {
                if (documentElement.Name != "ODM")
                {
                    ValidationMessage errorMessage = new ValidationMessage("InvalidXmlImportType", "Project");
                    throw new CymeVikException("File being imported does not appear to be a valid Project XML file", errorMessage);
                }
            }
            else if (type == ImportType.VariableGroup && documentElement.Name != "VariableGroup" && documentElement.Name != "VariableGroupSet")
            {
                ValidationMessage errorMessage = new ValidationMessage("InvalidXmlImportType", "Variable Group");
                throw new CymeVikException("File being imported does not appear to be a valid Project XML file", errorMessage);
            }
        }

        /// <summary>
        /// The project and subjectPortal elements must exist under the root, because they are used
        /// without null checks. With no intervals element, or one with no interval children, the
        /// method returns without changing anything.
        /// </summary>
        private static void AddNewIntervalFields(XmlDocument document)
        {
            XmlElement rootNode = document.DocumentElement;
            XmlElement projectNode = rootNode["project"];

            XmlElement portalNode = projectNode["subjectPortal"];

            // These portal-wide flags are read once and applied to every interval. They are read
            // before the intervals check, so subjectPortal must be present even when there are no
            // intervals.
            bool allowViewHistory = ImportExportUtils.GetBooleanFromText(portalNode.GetAttr("allowViewHistory"), false);
            bool allowEditPastForms = ImportExportUtils.GetBooleanFromText(portalNode.GetAttr("allowEditPastForms"), false);

            XmlElement intervalsNode = projectNode["intervals"];

            if (intervalsNode == null)
                return;

            XmlNodeList intervalNodes = intervalsNode.SelectNodes("interval");

            if (intervalNodes == null || intervalNodes.Count == 0)
                return;

            foreach (XmlElement intervalNode in intervalNodes)
            {
                // True when the interval has at least one variable group marked
                // enteredBySubject='True'. Each rule below becomes Never or OnLoad when this is
                // false.
                bool isSubjectVisitEntered = DoesIntervalHaveSubjectEnteredVariableGroup(intervalNode);

                bool isBaseline = ImportExportUtils.GetBooleanFromText(intervalNode.GetAttr("baseline"), false);
                bool isFixed = ImportExportUtils.GetBooleanFromText(intervalNode.GetAttr("fixed"), false);
                bool allowSubjectsToCreate = ImportExportUtils.GetBooleanFromText(intervalNode.GetAttr("allowSubjectsToCreate"), false);
                
                int rangeAfter = intervalNode.GetAttr<int>("rangeAfter");
                string rangeUnitString = intervalNode.GetAttribute("rangeTimeUnit");

                // Every interval must have a portalOptions child, since the setters below write
                // their attributes onto it without a null check.
                XmlElement portalOptionsNode = intervalNode["portalOptions"];

                SetEncounterSubjectViewFields(portalOptionsNode, allowViewHistory, isSubjectVisitEntered);
                SetEncounterSubjectCreateFields(portalOptionsNode, allowSubjectsToCreate, isBaseline, isFixed, isSubjectVisitEntered,
                    rangeUnitString, rangeAfter);
                SetEncounterSubjectEditFields(portalOptionsNode, allowEditPastForms, isSubjectVisitEntered,
                    rangeUnitString, rangeAfter);

                // Every interval that is processed gets sendEncounterDueNotifications set to true,
                // whatever its other flags are.
                portalOptionsNode.SetAttribute("sendEncounterDueNotifications", ImportExportUtils.GetTextForBoolean(true));
            }
        }

        /// <summary>
        /// Chooses the create rule. Not subject-entered gives Never. Fixed and baseline gives
        /// OnLoad. Fixed but not baseline gives LastEncounterPlusCreateDays. Not fixed gives OnLoad
        /// if allowSubjectsToCreate is set, otherwise Never. Example: a subject-entered, fixed,
        /// non-baseline interval gets LastEncounterPlusCreateDays, with a day count taken from its
        /// rangeAfter and rangeTimeUnit.
        /// </summary>
        private static void SetEncounterSubjectCreateFields(XmlElement optionsNode, bool allowSubjectsToCreate, bool isBaseline, bool isFixed,
            bool isSubjectDataEntered, string timeUnitString, int rangeAfter)
        {
            SubjectEncounterRule createRule;
            if (!isSubjectDataEntered)
                createRule = SubjectEncounterRule.Never;            // Simple portal doesn't have this state, so just use Never as if can't create
            else if (isFixed)
                createRule = isBaseline ? SubjectEncounterRule.OnLoad : SubjectEncounterRule.LastEncounterPlusCreateDays;
            else
                createRule = allowSubjectsToCreate ? SubjectEncounterRule.OnLoad : SubjectEncounterRule.Never;

            int? createDays = null;

            // The time unit is parsed only when a day count is needed, so intervals given any
            // other rule do not depend on rangeTimeUnit.
            if (createRule == SubjectEncounterRule.LastEncounterPlusCreateDays)
            {
                IntervalTimeUnit rangeUnit = EnumUtils.Parse<IntervalTimeUnit>(timeUnitString, true);
                createDays = TimeUnitUtils.ConvertToDays(rangeAfter, rangeUnit);
            }

            optionsNode.SetAttribute("subjectCreateRule", createRule.ToString());

            // subjectCreateDays is written only for LastEncounterPlusCreateDays. Invariant culture
            // keeps the number in a culture-independent format.
            if (createDays.HasValue)
                optionsNode.SetAttribute("subjectCreateDays", createDays.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private static void SetEncounterSubjectEditFields(XmlElement optionsNode, bool allowSubjectsToEditPastForms, bool isSubjectDataEntered,
            string timeUnitString, int rangeAfter)
        {
            // Not subject-entered gives Never. Otherwise, a portal with allowEditPastForms gives
            // OnLoad; without it, the rule is LastEncounterPlusCreateDays and its days come from
            // the interval's range.
            SubjectEncounterRule editRule = !isSubjectDataEntered ? SubjectEncounterRule.Never : (allowSubjectsToEditPastForms ?
                SubjectEncounterRule.OnLoad : SubjectEncounterRule.LastEncounterPlusCreateDays);

            int? editDays = null;
            IntervalTimeUnit rangeUnit;

            if (editRule == SubjectEncounterRule.LastEncounterPlusCreateDays)
            {
                rangeUnit = EnumUtils.Parse<IntervalTimeUnit>(timeUnitString, true);
                editDays = TimeUnitUtils.ConvertToDays(rangeAfter, rangeUnit);
            }

            optionsNode.SetAttribute("subjectEditRule", editRule.ToString());

            // subjectEditHours is always written. It is days × 24 when there is a non-zero day
            // count and 24 otherwise. Example: 3 days gives 72, while a null or zero day count
            // gives 24.
            optionsNode.SetAttribute("subjectEditHours", (((editDays.HasValue && editDays != 0) ? (editDays.Value * 24) : 24)).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes subjectViewRule onto the element it is given, which is the interval's
        /// portalOptions element.
        /// </summary>
        private static void SetEncounterSubjectViewFields(XmlElement intervalNode, bool allowSubjectsAccessToFormHistory, bool isSubjectDataEntered)
        {
            SubjectEncounterRule viewRule;
            // Not subject-entered gives OnLoad. Otherwise the rule is OnLoad when the portal
            // allowed viewing history and Never when it did not.
            if (!isSubjectDataEntered)
                viewRule = SubjectEncounterRule.OnLoad; // These only matter if they can't enter this form which wasn't possible in Simple portal
            else
                viewRule = (allowSubjectsAccessToFormHistory) ? SubjectEncounterRule.OnLoad : SubjectEncounterRule.Never;

            intervalNode.SetAttribute("subjectViewRule", viewRule.ToString());
        }

        private static bool DoesIntervalHaveSubjectEnteredVariableGroup(XmlElement intervalNode)
        {
            // Builds "variableGroups/variableGroup[@enteredBySubject='True']", which is evaluated
            // relative to the interval. XPath string equality is case-sensitive, so a value of
            // "true" does not match.
            string xpath = string.Format("{0}/{1}[@{2}='True']", "variableGroups", "variableGroup", "enteredBySubject");

            XmlNodeList subjectVariableGroups = intervalNode.SelectNodes(xpath);

                return subjectVariableGroups != null && subjectVariableGroups.Count > 0;
        }
    }
}
