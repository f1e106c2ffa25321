/*
 * Reads the interval elements under a project's XML node and saves each one as an interval of the
 * project given at construction. Missing subject portal settings are collected as validation
 * messages rather than stopping the import. Import builds one Interval per interval element and
 * fills it in a fixed order: plain attributes first, so the name is known for messages, then
 * portal options, variable groups and the two expressions. It then saves the interval and may
 * reset the project's subject report templates. Variable group ids in the XML become stored ids
 * through a function the caller supplies, so the caller owns that mapping.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Business.ImportExport.Projects {
    public class IntervalDataImport {
        /// <summary>
        /// Filled only by CreateErrorIfPortalOptionNull and never cleared, so a second Import on
        /// the same instance keeps the messages from the first.
        /// </summary>
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();
        private readonly int _customerId;
        private readonly int _projectId;
        private readonly int _userId;
        /// <summary>
        /// Turns the text of a variableGroup element's id attribute into a variable group id. It is
        /// called once per variableGroup element with whatever GetAttribute returns, which is an
        /// empty string when the attribute is absent.
        /// </summary>
        private readonly Func<string, int> _getVariableGroupId;

        public List<ValidationMessage> Errors {
            get { return _errors; }
        }

        public IntervalDataImport(int userId, int customerId, int projectId, Func<string, int> getVariableGroupId) {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
            _getVariableGroupId = getVariableGroupId;
        }

        /// <summary>
        /// This imports the intervals and their associated data (such as variable group links) and not the project as a whole.
        /// </summary>
        public void Import(XmlElement projectNode) {
            // A project with no intervals child, or with one that holds no interval elements,
            // imports nothing and adds no errors.
            var intervalsNode = projectNode["intervals"];
            if (intervalsNode == null) {
                return;
            }

            var intervalNodes = intervalsNode.SelectNodes("interval");
            if (intervalNodes == null || intervalNodes.Count == 0) {
                return;
            }

            foreach (XmlElement intervalNode in intervalNodes) {
                // Each interval element produces a new Interval bound to the user, customer and
                // project ids given at construction.
                var interval = new Interval(_userId, _customerId, _projectId);
                // SetAttributes must run before SetPortalOptionProperties, because the portal
                // option checks put IntervalName into their messages.
                SetAttributes(interval, intervalNode);

                SetPortalOptionProperties(interval, intervalNode);

                SetVariableGroups(interval, intervalNode);

                SetIntervalExpression(interval, intervalNode);
                SetScreeningExpression(interval, intervalNode);

                // Whether to reset report templates is decided before UpdateData is called, on the
                // interval as built from the XML.
                var updateReportTemplates = interval.ShouldUpdateReportTemplates();
                // The interval is saved even when its portal options produced errors; those errors
                // are only collected in Errors.
                IntervalManager.UpdateData(_userId, _customerId, interval, false);

                if (updateReportTemplates) {
                    // The reset applies to the whole project, so when several intervals need it,
                    // it runs once for each of them.
                    ServiceLocator<IReportTemplateServices>.Instance.ResetAllSubjectReportTemplates(_userId, _projectId);
                }
            }
        }

        /// <summary>
        /// Adds one variable group row per variableGroup element; an interval without a
        /// variableGroups child, or with an empty one, gets no rows.
        /// </summary>
        private void SetVariableGroups(Interval interval, XmlElement intervalNode) {
            var variableGroupNode = intervalNode["variableGroups"];
            if (variableGroupNode == null) {
                return;
            }

            var variableGroupNodes = variableGroupNode.SelectNodes("variableGroup");
            if (variableGroupNodes == null || variableGroupNodes.Count == 0) {
                return;
            }

            foreach (XmlElement groupNode in variableGroupNodes) {
                var variableGroupId = GetVariableGroupId(groupNode);

                var variableGroupRow = interval.AddVariableGroup(variableGroupId);
                // enteredBySubject is read with false as the fallback argument, so a group without
                // the attribute is not marked for subject data entry.
                variableGroupRow.AllowSubjectsToEnterData = ImportExportUtils.GetBooleanFromText(groupNode.GetAttr("enteredBySubject"), false);
            }
        }

        private int GetVariableGroupId(XmlElement variableGroupNode) {
            var id = variableGroupNode.GetAttribute("id");

            return _getVariableGroupId(id);
        }

        /// <summary>
        /// Flags are read with false as the fallback and the target and range numbers with
        /// GetAttr&lt;int&gt;. Time units are copied as raw attribute text, which is empty when
        /// absent.
        /// </summary>
        private void SetAttributes(Interval interval, XmlElement intervalNode) {
            interval.IntervalName = intervalNode.GetAttribute("name");
            interval.IsActive = ImportExportUtils.GetBooleanFromText(intervalNode.GetAttr("active"), false);
            interval.IsBaseline = ImportExportUtils.GetBooleanFromText(intervalNode.GetAttr("baseline"), false);
            interval.IsIntervalFixed = ImportExportUtils.GetBooleanFromText(intervalNode.GetAttr("fixed"), false);
            interval.DeterminesScreeningStatus = ImportExportUtils.GetBooleanFromText(intervalNode.GetAttr("determinesScreeningStatus"), false);

            interval.IntervalUsageType = IdConverter.GetIntervalUsageTypeFromText(intervalNode.GetAttribute("intervalType"));
            interval.FromBaselineTimeUnit = intervalNode.GetAttribute("targetTimeUnit");
            interval.TimeUnitsFromBaseline = intervalNode.GetAttr<int>("target");
            interval.MaxBeforeAfterTimeUnit = intervalNode.GetAttribute("rangeTimeUnit");
            interval.MaxTimeUnitsAfterInterval = intervalNode.GetAttr<int>("rangeAfter");
            interval.MaxTimeUnitsBeforeInterval = intervalNode.GetAttr<int>("rangeBefore");
        }

        /// <summary>
        /// The three flags fall back to false, except sendEncounterDueNotifications, which falls
        /// back to true.
        /// </summary>
        private void SetPortalOptionProperties(Interval interval, XmlElement intervalNode) {
            var portalOptionsNode = intervalNode["portalOptions"];

            interval.IncludeInFollowupSchedule = ImportExportUtils.GetBooleanFromText(portalOptionsNode.GetAttr("includeInFollowupSchedule"), false);
            interval.ForAnonymousDataEntry = ImportExportUtils.GetBooleanFromText(portalOptionsNode.GetAttr("forAnonymousDataEntry"), false);
            interval.SendEncounterDueNotifications = ImportExportUtils.GetBooleanFromText(portalOptionsNode.GetAttr("sendEncounterDueNotifications"), true);

            // The day, hour and rule settings are read as nullable, so an absent attribute can be
            // told apart from a supplied value such as zero.
            var subjectCreateDays = portalOptionsNode.GetAttr<int?>("subjectCreateDays");
            var subjectCreateRule = portalOptionsNode.GetAttr<SubjectEncounterRule?>("subjectCreateRule");
            var subjectEditHours = portalOptionsNode.GetAttr<int?>("subjectEditHours");
            var subjectEditRule = portalOptionsNode.GetAttr<SubjectEncounterRule?>("subjectEditRule");
            var subjectViewHours = portalOptionsNode.GetAttr<int?>("subjectViewHours");
            var subjectViewRule = portalOptionsNode.GetAttr<SubjectEncounterRule?>("subjectViewRule");

            // These settings are only required when the interval has a variable group entered by
            // subject; then each missing one adds its own message. For example, an interval
            // lacking subjectEditHours and subjectViewRule gets two messages.
            var hasSubjectEnteredVariableGroup = ImportExportUtils.DoesIntervalHaveSubjectEnteredVariableGroup(intervalNode);
            if (hasSubjectEnteredVariableGroup) {
                CreateErrorIfPortalOptionNull(subjectCreateDays, interval.IntervalName, "subjectCreateDays");
                // Rule enums are cast to int? so the same null check can serve them as well as the
                // numbers.
                CreateErrorIfPortalOptionNull(subjectCreateRule == null ? (int?)null : (int)subjectCreateRule, interval.IntervalName, "subjectCreateRule");
                CreateErrorIfPortalOptionNull(subjectEditHours, interval.IntervalName, "subjectEditHours");
                CreateErrorIfPortalOptionNull(subjectEditRule == null ? (int?)null : (int)subjectEditRule, interval.IntervalName, "subjectEditRule");
                CreateErrorIfPortalOptionNull(subjectViewHours, interval.IntervalName, "subjectViewHours");
                CreateErrorIfPortalOptionNull(subjectViewRule == null ? (int?)null : (int)subjectViewRule, interval.IntervalName, "subjectViewRule");
            }

            // We don't want to set in any null valued set so as not to override the defaults.
            if (subjectCreateDays != null) {
                interval.EncounterSubjectCreateDays = subjectCreateDays.Value;
            }

            if (subjectCreateRule != null) {
                interval.EncounterSubjectCreateRule = subjectCreateRule.Value;
            }

            if (subjectEditHours != null) {
                interval.EncounterSubjectEditHours = subjectEditHours.Value;
            }

            if (subjectEditRule != null) {
                interval.EncounterSubjectEditRule = subjectEditRule.Value;
            }

            if (subjectViewHours != null) {
                interval.EncounterSubjectViewHours = subjectViewHours.Value;
            }

            if (subjectViewRule != null) {
                interval.EncounterSubjectViewRule = subjectViewRule.Value;
            }

            interval.SubjectDataEntryInstructionTemplate = portalOptionsNode.GetXmlOrCdataText("subjectDataEntryInstructionTemplate");
        }

        /// <summary>
        /// Leaves IntervalExpression as it is when there is no intervalExpression element;
        /// otherwise the expression is built with the interval's alias provider and the interval
        /// expression prefix.
        /// </summary>
        private static void SetIntervalExpression(Interval interval, XmlElement intervalNode) {
            var node = intervalNode["intervalExpression"];
            if (node == null) {
                return;
            }

            var expression = ImportExportUtils.CreateVariableExpressionFromXml(interval.VariableAliasProvider, Interval.IntervalExpressionPrefix, node);

            interval.IntervalExpression = expression;
        }

        /// <summary>
        /// Works the same way as SetIntervalExpression, but with the screeningExpression element
        /// and the screening prefix.
        /// </summary>
        private static void SetScreeningExpression(Interval interval, XmlElement intervalNode) {
            var node = intervalNode["screeningExpression"];
            if (node == null) {
                return;
            }

            var expression = ImportExportUtils.CreateVariableExpressionFromXml(interval.VariableAliasProvider,
                Interval.ScreeningExpressionPrefix, node);

            interval.ScreeningExpression = expression;
        }

        /// <summary>
        /// Adds a message keyed ImportHasMissingPortalOption, carrying the interval name and
        /// attribute name, only for null. Zero counts as present.
        /// </summary>
        private void CreateErrorIfPortalOptionNull(int? value, string intervalName, string fieldName) {
            if (value == null) {
                var error = new ValidationMessage("ImportHasMissingPortalOption", intervalName, fieldName);
                _errors.Add(error);
            }
        }
    }
}
