/*
 * Reads the "intervals" element of a project XML node and, for each child "interval" element in
 * ascending displayOrder, builds an Interval from its attributes, portal options, variable
 * settings, variable groups and expressions, then saves it through IntervalManager.UpdateData.
 * Export ids in the XML become database ids in three ways: two delegates passed in by the caller
 * resolve variables and variable groups, and a map filled as each interval is saved resolves
 * intervals. Reconciliations are resolved in a second pass, after every interval has been saved
 * and mapped, so a reconciliation can point to an interval that appears later in the file. Missing
 * portal options are collected in Errors and the import carries on, while a missing or unmatched
 * interval export id throws.
 */
using System;
using CymeVik.Business.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Business.Variables;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using Interval = CymeVik.Business.IntervalsNS.Interval;
using IntervalManager = CymeVik.Business.IntervalsNS.IntervalManager;

namespace CymeVik.Business.ImportExport.Projects
{
    /// <summary>
    /// Imports the intervals, and calls methods to import variable settings, variable group links, and
    /// interval expression/screening expression.
    /// </summary>
    public class IntervalDataImport
    {

        #region Instance Variables

        private readonly int _customerId;
        private readonly int _projectId;
        private readonly int _userId;
        /// <summary>
        /// Both delegates turn an export id string read from the XML into a database id; they are
        /// called once per variableGroup and variableSetting element.
        /// </summary>
        private readonly Func<string, int> _getVariableGroupId;
        private readonly Func<string, int> _getVariableId;
        /// <summary>
        /// Filled by CaptureIntervalIdToExportId right after each interval is saved, and read by
        /// GetIntervalId during the reconciliation pass; Dictionary.Add throws if two intervals
        /// share an export id.
        /// </summary>
        private readonly IDictionary<string, int> _exportIdToIntervalIdMapping = new Dictionary<string, int>();

        /// <summary>
        /// Any validation errors that occur while importing
        /// </summary>
        public List<ValidationMessage> Errors { get; } = new List<ValidationMessage>();

        #endregion

        #region Constructors

        public IntervalDataImport(int userId, int customerId, int projectId,
            Func<string, int> getVariableGroupId, Func<string, int> getVariableId)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
            _getVariableGroupId = getVariableGroupId;
            _getVariableId = getVariableId;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when the project node has no "intervals" element or that element has no
        /// "interval" children. Otherwise each interval is built, saved and mapped in the first
        /// loop, and reconciliations are attached in the second.
        /// </summary>
        public void Import(XmlElement projectNode)
        {
            var intervalNodes = projectNode["intervals"];
            if (intervalNodes == null) return;
            var nodeList = intervalNodes.SelectNodes("interval");

            if (nodeList == null || nodeList.Count == 0) return;
            var nodes = new List<XmlElement>(nodeList.Cast<XmlElement>());
            // Sorting makes intervals save in display order. A node with a missing or non-numeric
            // displayOrder sorts as 0.
            nodes.Sort(CompareIntervalXmlNodes);

            var intervalXmlNodePairs = new List<(Interval interval, XmlElement intervalNode)>();

            foreach (var intervalNode in nodes)
            {
                var interval = new Interval(_userId, _customerId, _projectId);
                SetAttributes(interval, intervalNode);
                SetPortalOptionProperties(interval, intervalNode);
                SetVariableSettings(interval, intervalNode);
                SetVariableGroups(interval, intervalNode);
                SetIntervalExpression(interval, intervalNode);
                SetScreeningExpression(interval, intervalNode);

                // The flag is read before the save. The report template reset it drives runs only
                // after UpdateData and the export id mapping.
                bool shouldUpdateReportTemplates = interval.ShouldUpdateReportTemplates();

                IntervalManager.UpdateData(_userId, _customerId, interval, false);
                // IntervalId is read after UpdateData, so the map holds the id the save produced
                // and not the unsaved value.
                CaptureIntervalIdToExportId(interval.IntervalId, intervalNode);
                intervalXmlNodePairs.Add((interval, intervalNode));
                if (shouldUpdateReportTemplates == true)
                {
                    // Resets every subject report template of the project. It runs once for each
                    // interval whose flag is set, so two such intervals cause two resets.
                    ServiceLocator<IReportTemplateServices>.Instance.ResetAllSubjectReportTemplates(_userId, _projectId);
                }
            }

            // Every interval's export id is in the map by now, so a reconciliation may name an
            // interval that comes earlier or later in the file. Only intervals that gained at
            // least one reconciliation are saved a second time.
            foreach (var (interval, intervalNode) in intervalXmlNodePairs)
            {
                if (SetReconciliations(interval, intervalNode))
                    IntervalManager.UpdateData(_userId, _customerId, interval, false);
            }
        }
        /// <summary>
        /// Comparison for List.Sort. A node without attributes sorts before one with attributes.
        /// Otherwise displayOrder is compared as a number: "3" against "10" gives 3.CompareTo(10),
        /// which is negative, so "3" comes first, whereas string order would put "10" first. An
        /// unparsable value such as "x" counts as 0.
        /// </summary>
        private static int CompareIntervalXmlNodes(XmlNode first, XmlNode second)
        {
            //If first and second are the same, return 0
            if (first?.Attributes == null && second?.Attributes == null)
            {
                return 0;
            }

            //If first is null, second wins
            if (first?.Attributes == null)
            {
                return -1;
            }

            //if second is null, first wins
            if (second?.Attributes == null)
            {
                return 1;
            }

            //If intervals have different display order, the one with the lower number wins
            int.TryParse(first.Attributes["displayOrder"]?.Value, out int firstValue);
            int.TryParse(second.Attributes["displayOrder"]?.Value, out int secondValue);
            return firstValue.CompareTo(secondValue);
        }
        /// <summary>
        /// Returns true only if the "reconciliations" element contains at least one "interval"
        /// child. Each child is resolved by its "id" through GetIntervalId, which throws on a blank
        /// or unknown id, so a single bad reference aborts the whole import.
        /// </summary>
        private bool SetReconciliations(Interval interval, XmlElement intervalNode)
        {
            var reconciliations = intervalNode["reconciliations"];
            var reconciliationNodes = reconciliations?.SelectNodes("interval");
            if (reconciliationNodes == null || reconciliationNodes.Count == 0) return false;
            foreach (XmlElement reconciledIntervalNode in reconciliationNodes)
            {
                var intervalId = GetIntervalId(reconciledIntervalNode);
                interval.AddReconciliation(intervalId);
            }
            return true;
        }

        /// <summary>
        /// Adds one IntervalVariableSetting per "variableSetting" element. The five boolean flags
        /// default to false when their attribute is absent. A missing "heading" becomes an empty
        /// string, because XmlElement.GetAttribute returns empty for a missing attribute.
        /// </summary>
        private void SetVariableSettings(Interval interval, XmlElement intervalNode)
        {
            var variableSettings = intervalNode["variableSettings"];
            var nodeList = variableSettings?.SelectNodes("variableSetting");
            if (nodeList == null || nodeList.Count == 0) return;

            foreach (XmlElement variableNode in nodeList)
            {
                var variableSetting = new IntervalVariableSetting();
                variableSetting.VariableIdMerged = GetVariableId(variableNode);
                variableSetting.DisplayInList = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(variableNode, "displayInList"), false);
                variableSetting.DisplayOnTimeline = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(variableNode, "displayOnTimeline"), false);
                variableSetting.PrimaryKey = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(variableNode, "primaryKey"), false);
                variableSetting.CustomEntityOpenDate = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(variableNode, "openDate"), false);
                variableSetting.CustomEntityCloseDate = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(variableNode, "closeDate"), false);
                variableSetting.DisplayOrder = XmlUtils.GetAttr<int>(variableNode, "displayOrder");
                variableSetting.Heading = variableNode.GetAttribute("heading");
                interval.AddVariableSetting(variableSetting);
            }
        }

        private void SetVariableGroups(Interval interval, XmlElement intervalNode)
        {
            var variableGroups = intervalNode["variableGroups"];
            if (variableGroups == null) return;
            var nodeList = variableGroups.SelectNodes("variableGroup");
            if (nodeList == null || nodeList.Count == 0) return;

            foreach (XmlElement variableGroupNode in nodeList)
            {
                var variableGroupId = GetVariableGroupId(variableGroupNode);
                var categoryText = variableGroupNode.GetAttribute("category");
                // A missing or empty category attribute falls back to the Interval category. Any
                // other text is converted by IdConverter.
                var category = string.IsNullOrEmpty(categoryText)
                    ? VariableGroupCategory.Interval // default to interval
                    : IdConverter.GetCategoryFromText(categoryText);
                var variableGroupRow = interval.AddVariableGroup(variableGroupId, (int)category);
                variableGroupRow.AllowSubjectsToEnterData = ImportExportUtils.GetBooleanFromText(
                    XmlUtils.GetAttr(variableGroupNode, "enteredBySubject"), false);
                // A missing rewardPoints attribute reads as null and is stored as 0.
                variableGroupRow.RewardPoints = XmlUtils.GetAttr<int?>(variableGroupNode, "rewardPoints").GetValueOrDefault();
            }
        }

        private int GetVariableId(XmlElement variableNode)
        {
            var exportId = variableNode.GetAttribute("id");
            return _getVariableId.Invoke(exportId);
        }

        private int GetVariableGroupId(XmlElement variableGroupNode)
        {
            var exportId = variableGroupNode.GetAttribute("id");
            return _getVariableGroupId.Invoke(exportId);
        }

        /// <summary>
        /// Throws when the reference has no "id", or when no interval saved in the first pass
        /// carries that export id.
        /// </summary>
        private int GetIntervalId(XmlElement reconciledIntervalNode)
        {
             var exportId = reconciledIntervalNode.GetAttribute("id");
            if (string.IsNullOrEmpty(exportId))
            {
                throw new Exception("The exportId on one of the Reconciliation intervals is null");
            }

            //We are going to get a reconciled interval exportId, which must match the exportId from the interval
            //element at the top of the xml file.  _exportIdToIntervalIdMapping is the mapping between element exportIds
            //and the id of the interval that was created and in the data base.

            if (_exportIdToIntervalIdMapping.TryGetValue(exportId, out var intervalId))
            {
                return intervalId;
            }
            throw new Exception("The exportId " + exportId + " on one of the Reconciliation intervals does not match the exportId on any imported interval");
        }
        

        /// <summary>
        /// Copies the interval's scalar attributes. Booleans default to false when absent, and text
        /// attributes such as name and time units become empty strings when missing.
        /// </summary>
        private static void SetAttributes(Interval interval, XmlElement intervalNode)
        {
            interval.IntervalName = intervalNode.GetAttribute("name");
            interval.IsActive = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(intervalNode, "active"), false);
            interval.IntervalType = IdConverter.GetIntervalTypeFromText(intervalNode.GetAttribute("type"));
            interval.IsBaseline = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(intervalNode, "baseline"), false);
            interval.Closable = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(intervalNode, "closable"), false);
            interval.DeterminesScreeningStatus = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(intervalNode, "determinesScreeningStatus"), false);
            interval.DisplayOrder = XmlUtils.GetAttr<int>(intervalNode, "displayOrder");
            interval.HistoryTrackingType = IdConverter.GetHistoryTrackingTypeFromText(intervalNode.GetAttribute("historyTrackingType"));
            interval.IntervalUsageType = IdConverter.GetIntervalUsageTypeFromText(intervalNode.GetAttribute("intervalUsageType"));
            interval.FromBaselineTimeUnit = intervalNode.GetAttribute("targetTimeUnit");
            interval.TimeUnitsFromBaseline = XmlUtils.GetAttr<int>(intervalNode, "target");
            interval.MaxBeforeAfterTimeUnit = intervalNode.GetAttribute("rangeTimeUnit");
            interval.MaxTimeUnitsAfterInterval = XmlUtils.GetAttr<int>(intervalNode, "rangeAfter");
            interval.MaxTimeUnitsBeforeInterval = XmlUtils.GetAttr<int>(intervalNode, "rangeBefore");
        }

        /// <summary>
        /// The three portal flags default to false, false and true, so
        /// sendEncounterDueNotifications stays on unless the XML turns it off. The six encounter
        /// settings are read as nullable values, so an absent attribute can be told apart from a
        /// real value.
        /// </summary>
        private void SetPortalOptionProperties(Interval interval, XmlElement intervalNode)
        {
            var portalOptions = intervalNode["portalOptions"];
            interval.IncludeInFollowupSchedule = ImportExportUtils.GetBooleanFromText(
                XmlUtils.GetAttr(portalOptions, "includeInFollowupSchedule"), false);
            interval.ForAnonymousDataEntry = ImportExportUtils.GetBooleanFromText(
                XmlUtils.GetAttr(portalOptions, "forAnonymousDataEntry"), false);
            interval.SendEncounterDueNotifications = ImportExportUtils.GetBooleanFromText(
                XmlUtils.GetAttr(portalOptions, "sendEncounterDueNotifications"), true);

            var encounterCreateDays = XmlUtils.GetAttr<int?>(portalOptions, "subjectCreateDays");
            var encounterCreateRule = XmlUtils.GetAttr<SubjectEncounterRule?>(portalOptions, "subjectCreateRule");
            var encounterEditHours = XmlUtils.GetAttr<int?>(portalOptions, "subjectEditHours");
            var encounterEditRule = XmlUtils.GetAttr<SubjectEncounterRule?>(portalOptions, "subjectEditRule");
            var encounterViewHours = XmlUtils.GetAttr<int?>(portalOptions, "subjectViewHours");
            var encounterViewRule = XmlUtils.GetAttr<SubjectEncounterRule?>(portalOptions, "subjectViewRule");

            // The six encounter settings are required only when the interval has a subject-entered
            // variable group. Each missing one adds a validation message rather than throwing, and
            // the interval is still saved.
            if (ImportExportUtils.DoesIntervalHaveSubjectEnteredVariableGroup(intervalNode))
            {
                CreateErrorIfPortalOptionNull(encounterCreateDays, interval.IntervalName, "subjectCreateDays");
                CreateErrorIfPortalOptionNull((int?)encounterCreateRule, interval.IntervalName, "subjectCreateRule");
                CreateErrorIfPortalOptionNull(encounterEditHours, interval.IntervalName, "subjectEditHours");
                CreateErrorIfPortalOptionNull((int?)encounterEditRule, interval.IntervalName, "subjectEditRule");
                CreateErrorIfPortalOptionNull(encounterViewHours, interval.IntervalName, "subjectViewHours");
                CreateErrorIfPortalOptionNull((int?)encounterViewRule, interval.IntervalName, "subjectViewRule");
            }

            // Only values that are present overwrite the interval's properties. An absent
            // attribute leaves whatever value the new Interval already holds.
            if (encounterCreateDays != null)
            {
                interval.EncounterSubjectCreateDays = (int)encounterCreateDays;
            }

            if (encounterCreateRule != null)
            {
                interval.EncounterSubjectCreateRule = encounterCreateRule;
            }

            if (encounterEditHours != null)
            {
                interval.EncounterSubjectEditHours = (int)encounterEditHours;
            }

            if (encounterEditRule != null)
            {
                interval.EncounterSubjectEditRule = encounterEditRule;
            }

            if (encounterViewHours != null)
            {
                interval.EncounterSubjectViewHours = (int)encounterViewHours;
            }

            if (encounterViewRule != null)
            {
                interval.EncounterSubjectViewRule = (SubjectEncounterRule) encounterViewRule;
            }

            interval.SubjectDataEntryInstructionTemplate = XmlUtils.GetXmlOrCdataText(portalOptions, "subjectDataEntryInstructionTemplate");
        }

        /// <summary>
        /// When there is no "intervalExpression" element, the interval's expression is left as it
        /// is. Otherwise the expression is built with the interval's own alias provider and the
        /// interval-expression prefix.
        /// </summary>
        private static void SetIntervalExpression(Interval interval, XmlElement intervalNode)
        {
            var intervalExpressionElement = intervalNode["intervalExpression"];
            if (intervalExpressionElement == null) return;
            var variableExpression = ImportExportUtils.CreateVariableExpressionFromXml(
                interval.VariableAliasProvider, Interval.IntervalExpressionPrefix, intervalExpressionElement);
            interval.IntervalExpression = variableExpression;
        }

        /// <summary>
        /// Same as SetIntervalExpression, but for the "screeningExpression" element with the
        /// screening prefix.
        /// </summary>
        private static void SetScreeningExpression(Interval interval, XmlElement intervalNode)
        {
            var screeningExpressionElement = intervalNode["screeningExpression"];
            if (screeningExpressionElement == null) return;
            var variableExpression = ImportExportUtils.CreateVariableExpressionFromXml(
                interval.VariableAliasProvider, Interval.ScreeningExpressionPrefix, screeningExpressionElement);
            interval.ScreeningExpression = variableExpression;
        }

        /// <summary>
        /// The rule enums are cast to int? by the caller, so this single helper checks both numbers
        /// and rules. The message key "ImportHasMissingPortalOption" carries the interval name and
        /// the field name.
        /// </summary>
        private void CreateErrorIfPortalOptionNull(int? value, string intervalName, string fieldName)
        {
            if (value == null)
            {
                var message = new ValidationMessage("ImportHasMissingPortalOption", intervalName, fieldName);
                Errors.Add(message);
            }
        }

        /// <summary>
        /// Throws when the interval node has no "id", because later reconciliations could not be
        /// matched to it.
        /// </summary>
        private void CaptureIntervalIdToExportId(int intervalId, XmlElement intervalNode)
        {
            var exportId = intervalNode.GetAttribute("id");
            if (string.IsNullOrEmpty(exportId))
            {
                throw new Exception("Export ID is required for an interval when doing a project import.");
            }
            _exportIdToIntervalIdMapping.Add(exportId, intervalId);
        }
        #endregion
    }
}
