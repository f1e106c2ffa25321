/*
 * Tests the subject dashboard loader, the timeline control and the signing control against one
 * shared fixture built by LoadSummary. LoadSummary passes interval encounters and subject-level
 * groups to SubjectsDataLoaders.CreateDataCollectionSummary. Each control receives that summary
 * through its GetData event handler. The tests then invoke the controls' non-public decision
 * methods by reflection and compare them with the summary's own queries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.DataLoaders;
using Xunit;

namespace CymeVik.Tests.Site
{
    public class DashboardAndSignTests
    {
        // What the two reads hand the loader: a visit with encounter 340 (group 12 complete and signed), a visit
        // without an encounter, and the subject's own groups 5 (complete) and 6 (incomplete).
        private static DataCollectionSummary LoadSummary()
        {
            // Interval 1 with encounter 340; its group 12 is the one expected as complete and
            // signed.
            var visit = new IntervalEncounter(1, 340) { EncounterCreateDate = DateTime.Today, EncounterDate = DateTime.Today, IntervalName = "Visit 1" };
            visit.AddIntervalVariableGroups(new[] { new SubjectIntervalVariableGroupSummary(1, 340, 12, 1) { VariableGroupName = "Vitals", DataCompletionStatus = DataCompletionStatus.Complete, IsSigned = true } });
            // A null encounter id makes this the visit without an encounter, so its group 13 must
            // not appear in the summary.
            var planned = new IntervalEncounter(2, null) { IntervalName = "Visit 2" };
            planned.AddIntervalVariableGroups(new[] { new SubjectIntervalVariableGroupSummary(2, null, 13, 1) { VariableGroupName = "Labs", DataCompletionStatus = DataCompletionStatus.Complete } });
            // Enrolled status plus the two visits; the two trailing nulls stay unset for this
            // fixture.
            var intervalEncounters = new IntervalEncounterCollection(EnrollmentStatus.Enrolled, new List<IntervalEncounter> { visit, planned }, null, null);
            var subjectGroups = new List<SubjectVariableGroupSummary>
            {
                new SubjectVariableGroupSummary(5, 1) { VariableGroupName = "Demographics", Category = VariableGroupCategory.ProjectSubject, DataCompletionStatus = DataCompletionStatus.Complete },
                new SubjectVariableGroupSummary(6, 1) { VariableGroupName = "History", Category = VariableGroupCategory.ProjectSubject, DataCompletionStatus = DataCompletionStatus.Incomplete },
            };
            return SubjectsDataLoaders.CreateDataCollectionSummary(intervalEncounters, subjectGroups);
        }

        [Fact]
        public void DashboardLoaderSummarisesSubjectGroupsAndTheGroupsOfVisitsWithAnEncounter()
        {
            DataCollectionSummary summary = LoadSummary();

            // Keys come out as subject groups 5 and 6, then encounter group 12; group 13 is absent
            // because Visit 2 has no encounter.
            Assert.Equal(new[] { 5, 6, 12 }, summary.AllVariableGroupIds.Keys.Cast<int>());
            // Project-subject groups are looked up by group id alone, while encounter groups need
            // the encounter id too.
            Assert.Equal(DataCompletionStatus.Complete, summary.GetProjectSubjectDataCompletionStatus(5));
            Assert.Equal(DataCompletionStatus.Complete, summary.GetEncounterDataCompletionStatus(340, 12));
            Assert.True(summary.IsEncounterVariableGroupSigned(340, 12));
            // Only Visit 1 is expected from GetIntervalEncounters(false); the encounterless visit
            // is left out.
            Assert.Equal(new[] { "Visit 1" }, summary.GetIntervalEncounters(false).Cast<IntervalEncounter>().Select(i => i.IntervalName));
        }

        [Fact]
        public void TimelineOpensExistingEncountersAndOffersNewOnesByTheBuiltIntervalRules()
        {
            var control = Markup.Parse(new Subjects_Controls_Timeline());
            DataCollectionSummary summary = LoadSummary();
            // The control pulls its data through this event, so it sees exactly the fixture built
            // above.
            control.GetData += () => summary;
            var canCreate = typeof(Subjects_Controls_Timeline).GetMethod("CanCreateEncounter", BindingFlags.Instance | BindingFlags.NonPublic);
            // Has encounter 341, so the expected true means an existing encounter can always be
            // opened.
            var visited = new IntervalEncounter(3, 341) { EncounterCreateDate = DateTime.Today, IntervalType = IntervalType.Fixed };
            // Due and without an encounter; as a follow-up interval it is expected to be offered
            // for creation.
            var due = new IntervalEncounter(4, null) { IntervalType = IntervalType.Fixed, IntervalUsageType = IntervalUsageType.FollowUpInterval, SubjectIntervalStatus = SubjectIntervalStatus.EncounterDue };
            // Identical to the due case except for the Screening usage type, which the test
            // expects to be refused.
            var screening = new IntervalEncounter(5, null) { IntervalType = IntervalType.Fixed, IntervalUsageType = IntervalUsageType.Screening, SubjectIntervalStatus = SubjectIntervalStatus.EncounterDue };

            Assert.True((bool)canCreate.Invoke(control, new object[] { visited }));
            Assert.True((bool)canCreate.Invoke(control, new object[] { due }));
            Assert.False((bool)canCreate.Invoke(control, new object[] { screening }));
        }

        [Fact]
        public void SignPageOffersOnlyCompleteGroupsForSigning()
        {
            var control = Markup.Parse(new Subjects_Controls_DataCollectionSummary());
            DataCollectionSummary summary = LoadSummary();
            control.GetData += () => summary;
            var canModify = typeof(Subjects_Controls_DataCollectionSummary).GetMethod("CanModifyIsSignedFlag", BindingFlags.Instance | BindingFlags.NonPublic);
            // The row of group 6 as the row list binds it (ListViewDataItem: System.Web.Extensions, which the tests do not reference).
            var incompleteRow = Activator.CreateInstance(canModify.GetParameters()[0].ParameterType, 1, 1);
            // The row item is a DictionaryEntry keyed by group id (6) with the group name as
            // value, matching how the row list binds its items.
            incompleteRow.GetType().GetProperty("DataItem").SetValue(incompleteRow, new DictionaryEntry(6, "History"));

            // Group 5 is complete and therefore signable; group 6 is incomplete and is not.
            Assert.True(summary.IsProjectSubjectVariableGroupSignable(5));
            Assert.False(summary.IsProjectSubjectVariableGroupSignable(6));
            // With the incomplete row and the flag argument true, the control is expected to
            // refuse changing the signed flag.
            Assert.False((bool)canModify.Invoke(control, new object[] { incompleteRow, true }));
            Assert.True(summary.IsEncounterVariableGroupSignable(340, 12));
            // Group 5 is a subject-level group, not one of encounter 340's groups, so it is not
            // signable there.
            Assert.False(summary.IsEncounterVariableGroupSignable(340, 5));
        }
    }
}
