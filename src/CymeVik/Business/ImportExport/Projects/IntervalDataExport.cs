/*
 * Serializes a project's intervals into an "intervals" XML element, one "interval" child per
 * interval, with portal options, reconciliations, variable settings, expressions and variable
 * groups beneath it. ExportData loads the project's intervals from storage, while ExportIntervals
 * takes intervals the caller already holds. Both sort by IntervalTypeId and then pass each
 * interval to the same per-interval writer. Each exported interval gets a sequential "IID-n" id.
 * That id is recorded in a map so that later reconciliation entries can refer to earlier intervals
 * by export id rather than database id. Variable and variable group ids are turned into export ids
 * by delegates supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;
using CymeVik.Business.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using Interval = CymeVik.Business.IntervalsNS.Interval;
using IntervalManager = CymeVik.Business.IntervalsNS.IntervalManager;

namespace CymeVik.Business.ImportExport.Projects
{
    public class IntervalDataExport
    {
        /// <summary>
        /// The user, customer and project ids are set only by the five-argument constructor;
        /// ExportData and the interval reload depend on them.
        /// </summary>
        private readonly int _customerId;
        /// <summary>
        /// Maps a database variable group id to the id written in "variableGroup" elements, so
        /// group ids match those written elsewhere in the same export.
        /// </summary>
        private readonly Func<int, string> _getExportIdForVariableGroup;
        /// <summary>
        /// Maps a merged variable id to the id written in "variableSetting" elements; it is called
        /// once for each variable setting.
        /// </summary>
        private readonly Func<int, string> _getExportIdForVariable;
        /// <summary>
        /// Database interval id to "IID-n" export id, filled in export order; it is shared by every
        /// interval exported through this instance.
        /// </summary>
        private readonly IDictionary<int, string> _intervalIdToExportIdMapping = new Dictionary<int, string>();
        private readonly int _projectId;
        private readonly int _userId;

        /// <summary>
        /// Counter behind the "IID-n" ids. It is never reset, so a second export call on the same
        /// instance continues the numbering.
        /// </summary>
        private int _nextExportId = 1;


        /// <summary>
        /// Only the variable group lookup is set here: the user, customer and project ids stay 0
        /// and the variable lookup stays null. Any path that calls _getExportIdForVariable or
        /// ExportData therefore needs the other constructor.
        /// </summary>
        public IntervalDataExport(Func<int, string> getExportIdForVariableGroup)
        {
            _getExportIdForVariableGroup = getExportIdForVariableGroup;
        }


        public IntervalDataExport(int userId, int customerId, int projectId, Func<int, string> getExportIdForVariableGroup, Func<int, string> getExportIdForVariable)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
            _getExportIdForVariableGroup = getExportIdForVariableGroup;
            _getExportIdForVariable = getExportIdForVariable;
        }

        /// <summary>
        /// Writes nothing at all, not even an empty "intervals" element, when the project has no
        /// intervals.
        /// </summary>
        public void ExportData(XmlDocument document, XmlElement projectNode)
        {
            IntervalDataSet.IntervalDataTable table = IntervalManager.SelectProjectData(_projectId);
            if (table.Count == 0) return;
            
            XmlElement intervalsNode = XmlUtils.CreateElement(document, projectNode, "intervals");
            var dataView = table.AsDataView();
            // Sorting the view rather than the table orders intervals by type without changing the
            // loaded rows; this order decides which "IID-n" each interval receives.
            dataView.Sort = "IntervalTypeId";
            foreach (DataRowView rowView in dataView)
            {
                // Only the id is taken from the row; the full interval is reloaded per row through
                // the overload below.
                IntervalDataSet.IntervalRow intervalRow = (IntervalDataSet.IntervalRow) rowView.Row;
                ExportInterval(intervalRow.IntervalId, document, intervalsNode);
            }
        }


        /// <summary>
        /// Unlike ExportData, this always creates the "intervals" element, even for an empty list.
        /// OrderBy is stable, so intervals of equal type keep the caller's order.
        /// </summary>
        public void ExportIntervals(XmlDocument document, XmlElement projectNode, IList<Interval> intervals)
        {
            intervals = intervals.OrderBy(i => i.IntervalTypeId).ToList();
            var intervalsNode = XmlUtils.CreateElement(document, projectNode, "intervals");
            foreach (Interval interval in intervals)
            {
                ExportInterval(document, intervalsNode, interval);
            }
        }


        /// <summary>
        /// Reloads the interval's full setup using the stored user and customer ids, because the
        /// project table row alone does not carry the nested data written below.
        /// </summary>
        private void ExportInterval(int intervalId, XmlDocument document, XmlElement parentNode)
        {
            Interval interval = IntervalManager.SelectSetupDataForUpdate(_userId, _customerId, intervalId);

            ExportInterval(document, parentNode, interval);
        }


        /// <summary>
        /// The export id is assigned and mapped before reconciliations are written, so an interval
        /// that lists itself resolves to its own id. The child elements appear in the order of the
        /// calls below.
        /// </summary>
        private void ExportInterval(XmlDocument document, XmlElement parentNode, Interval interval)
        {
            var nextExportId = GetNextExportId(interval.IntervalId);
            var intervalNode = XmlUtils.CreateElement(document, parentNode, "interval");
            intervalNode.SetAttribute("id", nextExportId);

            SetAttributes(interval, intervalNode);
            AddPortalOptionsNode(document, intervalNode, interval);
            AddReconciliationNode(document, intervalNode, interval);
            AddVariableSettingsNode(document, intervalNode, interval);
            ImportExportUtils.AddExpressionNode(interval.IntervalExpression, document, intervalNode, "intervalExpression");
            ImportExportUtils.AddExpressionNode(interval.ScreeningExpression, document, intervalNode, "screeningExpression");
            AddVariableGroups(interval.IntervalVariableGroupSet.DataTable, document, intervalNode);
        }


        /// <summary>
        /// Writes the template as CDATA so markup in it survives unescaped; the element is left out
        /// entirely when the template is null.
        /// </summary>
        private static void AddInstructionTemplateNode(XmlDocument document, XmlElement itemNode, Interval interval)
        {
            if (interval.SubjectDataEntryInstructionTemplate != null)
            {
                XmlUtils.CreateElementAndAddCData(document, itemNode, "subjectDataEntryInstructionTemplate",
                    interval.SubjectDataEntryInstructionTemplate);
            }
        }


        /// <summary>
        /// Always written, even when every option is at its default. The nullable create and edit
        /// rules become "" when null, and the hour and day counts use invariant culture so the text
        /// does not depend on the machine's locale.
        /// </summary>
        private static void AddPortalOptionsNode(XmlDocument document, XmlElement intervalNode, Interval interval)
        {
            XmlElement portalOptionsNode = XmlUtils.CreateElement(document, intervalNode, "portalOptions");
            portalOptionsNode.SetAttribute("includeInFollowupSchedule", ImportExportUtils.GetTextForBoolean(interval.IncludeInFollowupSchedule));
            portalOptionsNode.SetAttribute("forAnonymousDataEntry", ImportExportUtils.GetTextForBoolean(interval.ForAnonymousDataEntry));
            portalOptionsNode.SetAttribute("sendEncounterDueNotifications", ImportExportUtils.GetTextForBoolean(interval.SendEncounterDueNotifications));
            portalOptionsNode.SetAttribute("subjectCreateDays", interval.EncounterSubjectCreateDays.ToString(CultureInfo.InvariantCulture));
            portalOptionsNode.SetAttribute("subjectCreateRule", interval.EncounterSubjectCreateRule?.ToString() ?? "");
            portalOptionsNode.SetAttribute("subjectEditHours", interval.EncounterSubjectEditHours.ToString(CultureInfo.InvariantCulture));
            portalOptionsNode.SetAttribute("subjectEditRule", interval.EncounterSubjectEditRule?.ToString() ?? "");
            portalOptionsNode.SetAttribute("subjectViewHours", interval.EncounterSubjectViewHours.ToString(CultureInfo.InvariantCulture));
            portalOptionsNode.SetAttribute("subjectViewRule", interval.EncounterSubjectViewRule.ToString());
            AddInstructionTemplateNode(document, portalOptionsNode, interval);
        }


        /// <summary>
        /// Skipped when there are no settings. Each setting is keyed by the exported variable id
        /// rather than the database id, so it links to a variable defined elsewhere in the same
        /// export.
        /// </summary>
        private void AddVariableSettingsNode(XmlDocument document, XmlElement intervalNode, Interval interval)
        {
            if (interval.IntervalVariableSettings.Count == 0) return;

            XmlElement variableSettingsNode = XmlUtils.CreateElement(document, intervalNode, "variableSettings");
            foreach (IntervalVariableSetting variableSetting in interval.IntervalVariableSettings)
            {
                XmlElement variableSettingNode = XmlUtils.CreateElement(document, variableSettingsNode, "variableSetting");
                string variableExportId = _getExportIdForVariable(variableSetting.VariableIdMerged);
                variableSettingNode.SetAttribute("id", variableExportId); 
                variableSettingNode.SetAttribute("displayInList", ImportExportUtils.GetTextForBoolean(variableSetting.DisplayInList));
                variableSettingNode.SetAttribute("displayOnTimeline", ImportExportUtils.GetTextForBoolean(variableSetting.DisplayOnTimeline));
                variableSettingNode.SetAttribute("primaryKey", ImportExportUtils.GetTextForBoolean(variableSetting.PrimaryKey));
                variableSettingNode.SetAttribute("openDate", ImportExportUtils.GetTextForBoolean(variableSetting.CustomEntityOpenDate));
                variableSettingNode.SetAttribute("closeDate", ImportExportUtils.GetTextForBoolean(variableSetting.CustomEntityCloseDate));
                variableSettingNode.SetAttribute("displayOrder", variableSetting.DisplayOrder.ToString());
                variableSettingNode.SetAttribute("heading", variableSetting.Heading);
            }
        }


        /// <summary>
        /// Each entry resolves through the shared map, so only intervals already exported by this
        /// instance, earlier in the sort order or the current one, get an "IID-n". For any other
        /// interval, TryGetValue leaves exportId null.
        /// </summary>
        private void AddReconciliationNode(XmlDocument document, XmlElement intervalNode, Interval interval)
        {
            if (interval.ReconciliationList.Count == 0) return;

            var reconciliationNode = XmlUtils.CreateElement(document, intervalNode, "reconciliations");
            foreach (var intervalCustomEntityDefinition in interval.ReconciliationList)
            {
                string exportId;
                _intervalIdToExportIdMapping.TryGetValue(intervalCustomEntityDefinition.IntervalId, out exportId);

                var node = XmlUtils.CreateElement(document, reconciliationNode, "interval");
                node.SetAttribute("id", exportId);
            }
        }


        /// <summary>
        /// The "variableGroups" element is created even when the table is empty.
        /// </summary>
        private void AddVariableGroups(VariableGroupLinkDataSet.VariableGroupDataTable dataTable, XmlDocument document, XmlElement intervalNode)
        {
            XmlElement variableGroupsNode = XmlUtils.CreateElement(document, intervalNode, "variableGroups");
            foreach (VariableGroupLinkDataSet.VariableGroupRow variableGroupRow in dataTable)
            {
                var variableGroupNode = XmlUtils.CreateElement(document, variableGroupsNode, "variableGroup");
                int variableGroupId = variableGroupRow.VariableGroupId;

                string exportId = _getExportIdForVariableGroup(variableGroupId);
                variableGroupNode.SetAttribute("id", exportId);

                variableGroupNode.SetAttribute("enteredBySubject", ImportExportUtils.GetTextForBoolean(variableGroupRow.AllowSubjectsToEnterData));
                
                // The IsXNull checks come first because reading a DBNull column through a typed
                // row property throws. A missing category or reward point value is written as "".
                string categoryText = variableGroupRow.IsCategoryIdNull()
                    ? ""
                    : IdConverter.GetCategoryText(variableGroupRow.CategoryId);

                variableGroupNode.SetAttribute("category", categoryText);
                string rewardPoints = variableGroupRow.IsRewardPointsNull()
                    ? ""
                    : variableGroupRow.RewardPoints.ToString(CultureInfo.InvariantCulture);
                variableGroupNode.SetAttribute("rewardPoints", rewardPoints);
            }
        }


        /// <summary>
        /// With the counter at 3, interval 42 gets "IID-3" and the counter moves to 4.
        /// Dictionary.Add throws if the same interval id is exported twice by one instance.
        /// </summary>
        private string GetNextExportId(int intervalId)
        {
            string nextExportId = "IID-" + _nextExportId++;
            _intervalIdToExportIdMapping.Add(intervalId, nextExportId);
            return nextExportId;
        }


        /// <summary>
        /// Enum-valued fields are written as text through IdConverter, numbers use invariant
        /// culture, and the time unit and colour strings are written as stored.
        /// </summary>
        private static void SetAttributes(Interval interval, XmlElement intervalNode)
        {
            intervalNode.SetAttribute("name", interval.IntervalName);
            intervalNode.SetAttribute("active", ImportExportUtils.GetTextForBoolean(interval.IsActive));
            intervalNode.SetAttribute("type", IdConverter.GetIntervalTypeText(interval.IntervalType));
            intervalNode.SetAttribute("baseline", ImportExportUtils.GetTextForBoolean(interval.IsBaseline));
            intervalNode.SetAttribute("closable", ImportExportUtils.GetTextForBoolean(interval.Closable));
            intervalNode.SetAttribute("determinesScreeningStatus", ImportExportUtils.GetTextForBoolean(interval.DeterminesScreeningStatus));
            intervalNode.SetAttribute("displayOrder", interval.DisplayOrder.ToString(CultureInfo.InvariantCulture));
            intervalNode.SetAttribute("historyTrackingType", IdConverter.GetHistoryTrackingTypeText(interval.HistoryTrackingType));
            intervalNode.SetAttribute("intervalUsageType", IdConverter.GetIntervalUsageTypeText(interval.IntervalUsageType));
            intervalNode.SetAttribute("targetTimeUnit", interval.FromBaselineTimeUnit);
            intervalNode.SetAttribute("target", interval.TimeUnitsFromBaseline.ToString(CultureInfo.InvariantCulture));
            intervalNode.SetAttribute("rangeTimeUnit", interval.MaxBeforeAfterTimeUnit);
            intervalNode.SetAttribute("rangeAfter", interval.MaxTimeUnitsAfterInterval.ToString(CultureInfo.InvariantCulture));
            intervalNode.SetAttribute("rangeBefore", interval.MaxTimeUnitsBeforeInterval.ToString(CultureInfo.InvariantCulture));
            intervalNode.SetAttribute("background", interval.Background);
            intervalNode.SetAttribute("foreground", interval.Foreground);
        }
    }
}
