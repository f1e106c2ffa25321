/*
 * Tests which intervals the encounter list offers for a new encounter, how it labels and styles
 * completion statuses, and how medication revisions become audit rows that the history page
 * highlights. Interval builds encounter-less intervals with a fixed-window rule, and Call reaches
 * non-public members. The first test replaces the static SubjectsDataLoaders.IntervalEncounters
 * delegate and restores it in finally, so that later tests keep the real loader. The control reads
 * its customer, project, subject and enrollment parameters from the session's data cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using Xunit;
using SubjectMedicationManager = CymeVik.Business.SubjectsNS.SubjectMedicationManager;

namespace CymeVik.Tests.Site
{
    public class EncounterListAndMedicationHistoryTests
    {
        private static object Call(object target, string method, params object[] arguments)
        {
            // Includes inherited non-public methods and passes the arguments unchanged; any
            // exception from the target arrives wrapped in TargetInvocationException.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
        }

        /// <summary>
        /// Interval 1 is the baseline. Fixed intervals get a 7-day window on each side (604800 s)
        /// and non-fixed ones get none. Days become seconds, so day 30 becomes 2,592,000.
        /// </summary>
        private static IntervalEncounter Interval(int intervalId, IntervalType type, IntervalUsageType usage, int daysFromBaseline, DateTime? encounterDate = null)
        {
            return new IntervalEncounter(intervalId, null)
            {
                IntervalName = "Interval " + intervalId,
                IntervalType = type,
                IntervalUsageType = usage,
                IsBaseline = intervalId == 1,
                IncludeInFollowupSchedule = true,
                DisplayOrder = intervalId,
                SecondsFromBaseline = daysFromBaseline * 86400L,
                MaxSecondsBeforeInterval = type == IntervalType.Fixed ? 7 * 86400L : 0,
                MaxSecondsAfterInterval = type == IntervalType.Fixed ? 7 * 86400L : 0,
                EncounterDate = encounterDate,
                EncounterCreateDate = encounterDate
            };
        }

        [Fact]
        public void EncounterListOffersTheIntervalsANewEncounterCanBeCreatedForUpToTheSubjectsDeath()
        {
            // Enrolled 60 days ago, died 10 days ago: day 30 was missed before the death, day 90 falls after it.
            var baseline = DateTime.Today.AddDays(-60);
            // The third argument, baseline plus 50 days, is the death date the list must respect.
            var intervals = new IntervalEncounterCollection(EnrollmentStatus.Enrolled, new List<IntervalEncounter>
            {
                Interval(1, IntervalType.Fixed, IntervalUsageType.FollowUpInterval, 0, baseline),
                Interval(2, IntervalType.Fixed, IntervalUsageType.FollowUpInterval, 30),
                Interval(3, IntervalType.Fixed, IntervalUsageType.FollowUpInterval, 90),
                Interval(4, IntervalType.NonFixed, IntervalUsageType.FollowUpInterval, 0),
                Interval(5, IntervalType.NonFixed, IntervalUsageType.Screening, -7)
            }, baseline.AddDays(50), null);
            // The control reads the data cache of its page, a BasePage (whose System.Web.Mvc base this project does not reference).
            var control = Markup.Parse(new Encounters_Controls_List());
            // Sets the Page property to a Subjects_Overview instance, which is the page type the
            // control expects to read its cache from.
            typeof(Control).GetProperty("Page").SetValue(control, Activator.CreateInstance(typeof(Subjects_Overview)));
            ContextManager.Current.SessionManager.DataCache.Parameters = new Hashtable
            {
                { "customerId", 1 }, { "projectId", 2 }, { "subjectId", 3 }, { "enrollmentStatus", EnrollmentStatus.Enrolled }
            };
            var load = SubjectsDataLoaders.IntervalEncounters;
            // Every call now returns the fixture whatever parameters are passed; the original
            // delegate is kept for the finally block.
            SubjectsDataLoaders.IntervalEncounters = (customerId, projectId, subjectId, enrollmentStatus) => intervals;
            try
            {
                var offered = control.Intervals;

                // Interval 1 already has an encounter, interval 3 at day 90 lies after the death,
                // and the screening interval 5 is not offered, which leaves 2 and 4.
                Assert.Equal(new[] { 2, 4 }, offered.Select(i => i.IntervalId).OrderBy(i => i));
                Assert.Equal(baseline, offered.Single(i => i.IntervalId == 2).BaselineEncounterDate);
                // Earliest date is the day-30 target minus the 7-day window: baseline plus 23
                // days.
                Assert.Equal(baseline.AddDays(23), offered.Single(i => i.IntervalId == 2).GetExpectedEarliestEncounterDate);
            }
            finally
            {
                SubjectsDataLoaders.IntervalEncounters = load;
            }
        }

        [Fact]
        public void EncounterListGroupsTheCompletionStatusesAsTheTableOfContentsDoes()
        {
            var control = Markup.Parse(new Encounters_Controls_List());
            // Complete and NoDataAndComplete share the same label and style, and both incomplete
            // variants share theirs.
            var expected = new Dictionary<DataCompletionStatus, string[]>
            {
                { DataCompletionStatus.Complete, new[] { "Yes", "" } },
                { DataCompletionStatus.NoDataAndComplete, new[] { "Yes", "" } },
                { DataCompletionStatus.Unknown, new[] { "Unknown", "urgentRow" } },
                { DataCompletionStatus.Incomplete, new[] { "No", "highlightRow" } },
                { DataCompletionStatus.NoDataAndIncomplete, new[] { "No", "highlightRow" } }
            };

            foreach (var status in expected)
            {
                Assert.Equal(status.Value[0], Call(control, "GetCompletionStatusLabel", status.Key));
                Assert.Equal(status.Value[1], Call(control, "GetRowCssClass", status.Key));
            }
            // NotCollected has no mapping and makes the method throw; reflection wraps the
            // exception, hence the InnerException check.
            var notCollected = Assert.Throws<TargetInvocationException>(() => Call(control, "GetRowCssClass", DataCompletionStatus.NotCollected));
            Assert.Equal("Data Completion Status is not set", notCollected.InnerException.Message);
        }

        [Fact]
        public void MedicationHistoryHasOneRowPerRevisionAndHighlightsWhatChanged()
        {
            // One insert revision ("I") and one update revision ("U") that raises the dose from 5
            // to 10.
            var revisions = new List<SubjectMedicationRevision>
            {
                new SubjectMedicationRevision { ActionTaken = "I", Username = "nurse", NewDose = 5, NewTimesPerDay = 2, NewAdministrationRouteId = 1 },
                new SubjectMedicationRevision { ActionTaken = "U", Username = "nurse", OldDose = 5, NewDose = 10, OldTimesPerDay = 2, NewTimesPerDay = 2, ChangeReason = "Dose raised" }
            };

            // The typed table is read as a DataTable (this project does not reference System.Data.DataSetExtensions).
            var selectAuditInfo = typeof(SubjectMedicationManager).GetMethod("SelectAuditInfo", new[] { typeof(IEnumerable<SubjectMedicationRevision>) });
            // The method is static, so it is invoked with a null target.
            var rows = ((DataTable)selectAuditInfo.Invoke(null, new object[] { revisions })).Rows;
            var page = Activator.CreateInstance(typeof(SubjectMedications_History));

            Assert.Equal(new[] { "Added", "Modified" }, rows.Cast<DataRow>().Select(r => r["ActionTaken"]));
            Assert.Equal(1, rows[0]["NewAdministrationRouteId"]);
            // The update revision never set a route id, so that cell holds DBNull rather than a
            // default value.
            Assert.Equal(DBNull.Value, rows[1]["NewAdministrationRouteId"]);
            Assert.Equal("Dose raised", rows[1]["ChangeReason"]);
            // The insert row has no old dose to compare with, so even a set dose is not
            // highlighted.
            Assert.Equal("", Call(page, "GetClass", "Dose", rows[0]));
            // The dose changed from 5 to 10 and is highlighted; times per day stayed at 2, and
            // Note is unset on both sides, so neither gets a class.
            Assert.Equal("Highlight", Call(page, "GetClass", "Dose", rows[1]));
            Assert.Equal("", Call(page, "GetClass", "TimesPerDay", rows[1]));
            Assert.Equal("", Call(page, "GetClass", "Note", rows[1]));
        }
    }
}
