/*
 * Builds the intervals part of a project export XML from either the project's stored intervals or
 * a given list of Interval objects. Each interval becomes one interval element with scalar
 * attributes, a portalOptions child, two expression children and a variableGroups child.
 * ExportData reads interval rows for _projectId and reloads each one with _userId and _customerId
 * before writing it, while ExportIntervals writes objects it is handed. Variable group ids are not
 * written directly; each one passes through the delegate given at construction, which chooses the
 * id string that appears in the export.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.Projects
{
    public class IntervalDataExport
    {
        /// <summary>
        /// These three ids stay zero when the single-argument constructor is used; only the
        /// ExportData path reads them.
        /// </summary>
        private readonly int _customerId;
        private readonly int _projectId;
        private readonly int _userId;

        /// <summary>
        /// Maps a variable group's database id to the id string written into each variableGroup
        /// element.
        /// </summary>
        private readonly Func<int, string> _getExportIdForVariableGroup;

        /// <summary>
        /// Suits callers that only use ExportIntervals, which never reads the customer, project or
        /// user ids.
        /// </summary>
        public IntervalDataExport(Func<int, string> getExportIdForVariableGroup)
        {
            _getExportIdForVariableGroup = getExportIdForVariableGroup;
        }

        public IntervalDataExport(int userId,
            int customerId, int projectId, Func<int, string> getExportIdForVariableGroup)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;

            _getExportIdForVariableGroup = getExportIdForVariableGroup;
        }

        /// <summary>
        /// Returns without adding any element when the project has no intervals, so an empty
        /// project gets no intervals element at all.
        /// </summary>
        public void ExportData(XmlDocument document, XmlElement projectNode)
        {
            IntervalDataSet.IntervalDataTable intervalTable = IntervalManager.SelectProjectData(_projectId);
            if (intervalTable.Count == 0)
            {
                return;
            }

            XmlElement intervalsElement = XmlUtils.CreateNewElement(document, projectNode,
                ProjectXmlImportConstants.element_intervals);

            foreach (IntervalDataSet.IntervalRow intervalRow in intervalTable)
            {
                ExportInterval(intervalRow.IntervalId, document, intervalsElement);
            }
        }

        /// <summary>
        /// Unlike ExportData, this always adds an intervals element, even for an empty list, and
        /// reads nothing from the database.
        /// </summary>
        public void ExportIntervals(XmlDocument document, XmlElement projectNode, IList<Interval> intervals)
        {
            XmlElement intervalsElement = XmlUtils.CreateNewElement(document, projectNode,
                ProjectXmlImportConstants.element_intervals);
            foreach (var interval in intervals)
            {
                ExportInterval(document, intervalsElement, interval);
            }
        }

        /// <summary>
        /// Reloads the full interval setup by id, scoped by the user and customer ids given to the
        /// constructor.
        /// </summary>
        private void ExportInterval(int intervalId, XmlDocument document, XmlElement parentNode)
        {
            var interval = IntervalManager.SelectSetupDataForUpdate(_userId, _customerId, intervalId);

            ExportInterval(document, parentNode, interval);
        }

        /// <summary>
        /// Child order is fixed: attributes, then portalOptions, then intervalExpression, then
        /// screeningExpression, then variableGroups.
        /// </summary>
        private void ExportInterval(XmlDocument document, XmlElement parentNode, Interval interval)
        {
            XmlElement intervalNode = XmlUtils.CreateNewElement(document, parentNode,
                ProjectXmlImportConstants.element_interval);

            SetAttributes(interval, intervalNode);

            AddPortalOptionsNode(document, intervalNode, interval);

            ImportExportUtils.AddExpressionNode(interval.IntervalExpression, document, intervalNode,
                ProjectXmlImportConstants.element_intervalExpression);

            ImportExportUtils.AddExpressionNode(interval.ScreeningExpression, document, intervalNode,
                ProjectXmlImportConstants.element_screeningExpression);

            AddVariableGroups(interval.IntervalVariableGroupSet.DataTable, document, intervalNode);
        }

        /// <summary>
        /// The element is left out entirely when there is no template; when present, the text is
        /// stored as CDATA so markup in it survives unescaped.
        /// </summary>
        private static void AddInstructionTemplateNode(XmlDocument document, XmlElement itemNode, Interval interval)
        {
            if (interval.SubjectDataEntryInstructionTemplate != null)
            {
                XmlUtils.CreateElementAndAddCData(document, itemNode, 
                    ProjectXmlImportConstants.element_subjectDataEntryInstructionTemplate, 
                    interval.SubjectDataEntryInstructionTemplate);
            }
        }

        /// <summary>
        /// Numeric values use the invariant culture so the output does not change with the server's
        /// locale settings.
        /// </summary>
        private static void AddPortalOptionsNode(XmlDocument document, XmlElement intervalNode, Interval interval)
        {
            XmlElement node = XmlUtils.CreateNewElement(document, intervalNode, ProjectXmlImportConstants.element_portalOptions);
            node.SetAttribute(ProjectXmlImportConstants.attribute_includeInFollowupSchedule,
                ImportExportUtils.GetTextForBoolean(interval.IncludeInFollowupSchedule));

            node.SetAttribute(ProjectXmlImportConstants.attribute_forAnonymousDataEntry,
                ImportExportUtils.GetTextForBoolean(interval.ForAnonymousDataEntry));
            
            node.SetAttribute(ProjectXmlImportConstants.attribute_sendEncounterDueNotifications,
                ImportExportUtils.GetTextForBoolean(interval.SendEncounterDueNotifications));
            
            node.SetAttribute(ProjectXmlImportConstants.attribute_subjectCreateDays,
                interval.EncounterSubjectCreateDays.ToString(CultureInfo.InvariantCulture));
            // A rule with no value is written as an empty attribute rather than being left out, so
            // the attribute is always present.
            node.SetAttribute(ProjectXmlImportConstants.attribute_subjectCreateRule,
                !interval.EncounterSubjectCreateRule.HasValue ? "" : interval.EncounterSubjectCreateRule.Value.ToString());
            
            node.SetAttribute(ProjectXmlImportConstants.attribute_subjectEditHours,
                interval.EncounterSubjectEditHours.ToString(CultureInfo.InvariantCulture));
            node.SetAttribute(ProjectXmlImportConstants.attribute_subjectEditRule,
                !interval.EncounterSubjectEditRule.HasValue ? "" : interval.EncounterSubjectEditRule.Value.ToString());

            node.SetAttribute(ProjectXmlImportConstants.attribute_subjectViewHours,
                interval.EncounterSubjectViewHours.ToString(CultureInfo.InvariantCulture));
            // Unlike the create and edit rules, the view rule is not nullable here and is always
            // written from its value.
            node.SetAttribute(ProjectXmlImportConstants.attribute_subjectViewRule,
                interval.EncounterSubjectViewRule.ToString());

            // The instruction template goes inside portalOptions, not directly under the interval
            // element.
            AddInstructionTemplateNode(document, node, interval);
        }

        /// <summary>
        /// A variableGroups element is written even when the table has no rows.
        /// </summary>
        private void AddVariableGroups(VariableGroupLinkDataSet.VariableGroupDataTable dataTable,
            XmlDocument document, XmlElement intervalNode)
        {
            XmlElement variableGroupsElement = XmlUtils.CreateNewElement(document, intervalNode,
                ProjectXmlImportConstants.element_variableGroups);
            foreach (VariableGroupLinkDataSet.VariableGroupRow row in dataTable)
            {
                XmlElement vgNode = XmlUtils.CreateNewElement(document, variableGroupsElement, ProjectXmlImportConstants.element_variableGroup);

                int universalVariableGroupId = row.VariableGroupId;
                // For example, a row with VariableGroupId 42 is written with whatever string the
                // delegate returns for 42, not with 42 itself.
                string updatedUniversalVariableGroupId = _getExportIdForVariableGroup.Invoke(universalVariableGroupId);

                vgNode.SetAttribute(ProjectXmlImportConstants.attribute_id, updatedUniversalVariableGroupId);
                vgNode.SetAttribute(ProjectXmlImportConstants.attribute_enteredBySubject,
                    ImportExportUtils.GetTextForBoolean(row.AllowSubjectsToEnterData));
            }
        }

        /// <summary>
        /// Time unit attributes are copied as the stored strings; counts use the invariant culture,
        /// and the usage type is turned into text through IdConverter.
        /// </summary>
        private static void SetAttributes(Interval interval, XmlElement intervalNode)
        {
            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_name, interval.IntervalName);
            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_active,
                ImportExportUtils.GetTextForBoolean(interval.IsActive));

            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_baseline,
                ImportExportUtils.GetTextForBoolean(interval.IsBaseline));
            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_determinesScreeningStatus,
                ImportExportUtils.GetTextForBoolean(interval.DeterminesScreeningStatus));

            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_fixed,
                ImportExportUtils.GetTextForBoolean(interval.IsIntervalFixed));
            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_intervalType,
                IdConverter.GetIntervalUsageTypeText(interval.IntervalUsageType));

            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_targetTimeUnit, interval.FromBaselineTimeUnit);
            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_target,
                interval.TimeUnitsFromBaseline.ToString(CultureInfo.InvariantCulture));

            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_rangeTimeUnit, interval.MaxBeforeAfterTimeUnit);
            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_rangeAfter,
                interval.MaxTimeUnitsAfterInterval.ToString(CultureInfo.InvariantCulture));
            intervalNode.SetAttribute(ProjectXmlImportConstants.attribute_rangeBefore,
                interval.MaxTimeUnitsBeforeInterval.ToString(CultureInfo.InvariantCulture));
        }
    }
}
