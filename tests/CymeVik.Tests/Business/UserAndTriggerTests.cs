/*
 * Four separate business checks: the draw sequence of a seeded randomizer, a percent-change
 * trigger, how toggling a user role is recorded in the user's data set, and the end of an interval
 * window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Triggers.CompareMethods;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class UserAndTriggerTests
    {
        /// <summary>
        /// Exposes the protected Random of Randomizer through Draw; Randomize is never called by
        /// the test.
        /// </summary>
        private sealed class TwoDrawRandomizer : Randomizer
        {
            public TwoDrawRandomizer(SubjectRandomizationData data) : base(data, new List<ITreatmentGroup>()) { }

            public int Draw() { return Random.Next(); }

            public override ITreatmentGroup Randomize() { return null; }
        }

        [Fact]
        public void ASeededRandomizerSkipsTheEarlierSubjectsOnlyOnce()
        {
            var data = new SubjectRandomizationData(BlindingMethod.None, "", false, 3, RandomizationMethod.Simple, 7, null, null);
            var randomizer = new TwoDrawRandomizer(data);
            // The randomizer's generator is expected to have used up two values of the seed-7
            // sequence before the first Draw. The second Draw shows those values are skipped once,
            // not again on every call.
            var expected = new Random(7);
            expected.Next();
            expected.Next();

            Assert.Equal(expected.Next(), randomizer.Draw());
            Assert.Equal(expected.Next(), randomizer.Draw());
        }

        [Fact]
        public void APercentChangeTriggerFiresOnAChangeOfAtLeastThePercent()
        {
            var baseline = new VariableValue(VariableType.Numeric, "w", "80", false);
            // Baseline 80 with a 10 percent threshold: 70 is a 12.5 percent drop, so the trigger
            // fires; 84 is a 5 percent rise, so it does not.
            var method = new PercentChange(baseline, EncounterSelectionMethod.Baseline, null, 10);

            Assert.True(method.Evaluate(new VariableValue(VariableType.Numeric, "w", "70", false), null));
            Assert.False(method.Evaluate(new VariableValue(VariableType.Numeric, "w", "84", false), null));
        }

        [Fact]
        public void ARoleGrantedRevokedAndGrantedAgainIsSavedAsOneInsert()
        {
            var user = new User(1, 1, UserType.Normal) { UserId = 5 };
            // Accepting changes first leaves the role edits as the only pending changes.
            user.DataSet.AcceptChanges();

            user.SetGlobalOrSystemLevelRole(UserRole.ProjectCreation, true);
            user.SetGlobalOrSystemLevelRole(UserRole.ProjectCreation, false);
            // Granting and then revoking on the accepted set leaves no change at all. Granting
            // again gives exactly one added UserRole row.
            Assert.False(user.DataSet.HasChanges());

            user.SetGlobalOrSystemLevelRole(UserRole.ProjectCreation, true);
            Assert.Equal(1, user.DataSet.GetChanges(DataRowState.Added)?.Tables["UserRole"].Rows.Count);
        }

        [Fact]
        public void AVisitAtNoonOnTheLastDayOfTheWindowIsInsideIt()
        {
            var baseline = new DateTime(2020, 1, 1);
            // Day 7 with a one-day window spans days 6 to 8 after 1 January, up to the end of 9
            // January. Noon on 9 January compares as 0 (inside); midnight on 10 January compares
            // as 1 (after).
            var interval = new IntervalTimeRangeValue(7 * 86400, 86400, 86400);

            Assert.Equal(0, interval.CompareDateToRange(baseline, new DateTime(2020, 1, 9, 12, 0, 0)));
            Assert.Equal(1, interval.CompareDateToRange(baseline, new DateTime(2020, 1, 10)));
        }
    }
}
